/*
 * Runs one delayed callback at a time through a coroutine, with the pending callback shared by
 * every instance.
 */
using UnityEngine;
using System.Collections;

public class DelayCallItem : MonoBehaviour
{
    public delegate void MyDelegate();
    
    /// <summary>
    /// Because this field is static, Call is ignored while any callback is pending, and the field
    /// is cleared after the callback runs.
    /// </summary>
    static MyDelegate myCall;

    public void Call(MyDelegate call,float time)
    {
        if (myCall == null)
        {
            myCall = call;
            StartCoroutine(waitAndCall(time));
        }
    }

    IEnumerator waitAndCall(float time)
    {
        yield return new WaitForSeconds(time);
        myCall();
        myCall = null;

    }
}
