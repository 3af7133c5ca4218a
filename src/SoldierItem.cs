/*
 * Component with an empty Start and Update, adding no behaviour of its own.
 */
using UnityEngine;

public class SoldierItem : MonoBehaviour
{
	
	void Start()
	{
		
	}

	void Update()
	{
		
	}
}
