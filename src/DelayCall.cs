/*
 * Runs a callback after a delay in seconds, using a coroutine on a lazily created singleton kept
 * across scene loads, so calls outlive the scene that scheduled them. A null callback is skipped.
 */
using UnityEngine;
using System.Collections;

public class DelayCall : MonoBehaviour
{
    public delegate void MyDelegate();
    private static DelayCall _instance;
    public static DelayCall GetInstance()
    {
        return instance;
    }

    public static DelayCall instance
    {
        get
        {
            //如果_instance为空则创建_instance  
            if (_instance == null)
            {
                GameObject emptyObj = new GameObject("DelayCall");
                _instance = emptyObj.AddComponent<DelayCall>();
                print("DontDestroyOnLoad DelayCall");
                DontDestroyOnLoad(emptyObj);
            }
            return _instance;
        }
    }

   /// <summary>
   /// Each call starts its own coroutine, so several pending calls can run side by side.
   /// </summary>
   public void Call(MyDelegate call ,float time) 
    {
        StartCoroutine(waitAndCall(call, time));
    }

    IEnumerator waitAndCall(MyDelegate call, float time)
    {
        yield return new WaitForSeconds(time);
        if (call != null)
        {
            call();
        }

    }
}
