/*
 * Forwards clicks on a pillar to call with its Id. Awake caches the BoxCollider and hides it, so
 * the pillar takes no clicks until show.
 */
using UnityEngine;

public class ZhuItem : MonoBehaviour
{
	BoxCollider mycollider;
	public int Id;

	public callBack call;

	public bool isUp;

	void Awake()
	{
		mycollider = GetComponent<BoxCollider>();
		hide();
	}

	void OnMouseDown()
	{
		print("OnMouseDown:" + Id);
		call(Id);
	}

	public void hide()
	{
		if (mycollider != null)
		{
			enabled = false;
			mycollider.enabled = false;
		}

	}

	public void show()
	{
		enabled = true;
		mycollider.enabled = true;
	}

	#region callBack

	public delegate void callBack(int id);

	#endregion
}
