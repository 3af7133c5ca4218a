/*
 * A clickable slot that reports its ID to callBack until hide disables its collider.
 */
using UnityEngine;

public class QubeItem : MonoBehaviour
{
	public int ID;

	public delegate void CallBack(int id);

	public CallBack callBack;

	void OnMouseDown()
	{
		callBack(ID);
	}
	public void hide()
	{
		GetComponent<BoxCollider>().enabled = false;
	}
}
