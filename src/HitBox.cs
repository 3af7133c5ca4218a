/*
 * Calls callBack on any trigger entry while canCheck is true and the component is enabled.
 */
using UnityEngine;

public class HitBox : MonoBehaviour
{
	public delegate void CallBack();
	public CallBack callBack;
	public bool canCheck;

	void Start()
	{

	}

	void OnTriggerEnter(Collider other)
	{
		if (canCheck && enabled)
		{
			callBack();
		}
	}
}
