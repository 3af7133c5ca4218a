/*
 * On its first click, moves this object up to its grandparent, adopts obj1 and obj2, removes
 * obj1's BoxCollider, then destroys itself so it acts only once.
 */
using UnityEngine;

public class TeshuOnEnabled : MonoBehaviour
{

	public Transform obj1;
	public Transform obj2;
    void OnMouseDown()
    {
		if(enabled)
		{
			transform.parent = transform.parent.parent;
			obj1.parent = transform;
			Destroy(obj1.GetComponent<BoxCollider>());
			obj2.parent = transform;
			enabled = false;
			Destroy(this);
		}
    }
}
