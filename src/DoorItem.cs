/*
 * Forwards mouse clicks on this object's collider to callBack, which must be assigned first.
 */
using UnityEngine;

public class DoorItem : MonoBehaviour {

    public delegate void CallBack();
    public CallBack callBack;

	void Start () {

	}

    private void OnMouseDown() {
        callBack();
    }
}
