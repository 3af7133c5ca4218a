/*
 * Passes every object entering this trigger to the phone's checkNumObject.
 */
using UnityEngine;

public class CheckBoxHit : MonoBehaviour {
	public DragPhone phone;

	void OnTriggerEnter(Collider collider) {
		phone.checkNumObject(collider.gameObject);
	}
}
