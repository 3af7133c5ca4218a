/*
 * Reports its Id through call when clicked while the component is enabled.
 */
using UnityEngine;

public class HollItem : MonoBehaviour
{
	public int Id;
	public delegate void callBack(int id);
	public callBack call;

	void Start()
	{
	}

	private void OnMouseDown()
	{
		if (enabled == true)
			call(Id);
	}

}
