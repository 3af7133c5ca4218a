/*
 * Base for simple animations: subclasses override doPlay and call playOver at the end, which
 * invokes callBackFun if one is set.
 */
using UnityEngine;

public class BaseAnItem : MonoBehaviour {

	public delegate void AnPlayOver();

	public AnPlayOver callBackFun;

	public float time = 1;

	public virtual void doPlay(){

	}

	public virtual void init(){

	}

	public virtual void doEnd(){

	}

	public void playOver(){
		if (callBackFun != null) {

			callBackFun ();
		}
	}
}
