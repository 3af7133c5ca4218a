/*
 * Turns a two-finger pinch-in into a back action. While two or more touches are down, each frame
 * in which either of the first two fingers moved and their gap did not grow adds one to a counter.
 * The fifth such frame calls GameManager.instance.onBackClick. needCheck marks the start of a
 * touch session, so the counter resets once per session, and dropping below two touches re-arms
 * it.
 */
using UnityEngine;

/// <summary>
/// Pinch-in detector: a two-finger pinch in goes back.
/// </summary>
public class FingersManager : MonoBehaviour
{
    private float pinchInFrames;
    private Vector2 oldPosition1 = new Vector2(0f, 0f);
    private Vector2 oldPosition2 = new Vector2(0f, 0f);
    bool needCheck = true;

    void Start()
    {
        print("sdfsdf:" + gameObject.transform.name);
    }

    void Update()
    {
        if (Input.touchCount > 1)
        {
            if(needCheck)
            {
                needCheck = false;
                pinchInFrames = 0;
            }
            if (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved)
            {
                Vector2 newPosition1 = Input.GetTouch(0).position;
                Vector2 newPosition2 = Input.GetTouch(1).position;
                if (isEnlarge(oldPosition1, oldPosition2, newPosition1, newPosition2))
                {
                    //放大手势
                }
                else
                {
                    pinchInFrames++;
                    // Exact equality makes the back call fire once per session; frames six and
                    // later keep counting but do nothing.
                    if (pinchInFrames == 5)
                    {
                        GameManager.instance.onBackClick();
                    }
                }

                oldPosition1 = newPosition1;
                oldPosition2 = newPosition2;
            }
        }
        else if(!needCheck)
        {
            needCheck = true;
        }
    }

    private bool isEnlarge(Vector2 oP1, Vector2 oP2, Vector2 nP1, Vector2 nP2)
    {
        //函数传入上一次触摸两指的位置与本次触摸两指的位置计算出用户的手势  
        float leng1 = Mathf.Sqrt((oP1.x - oP2.x) * (oP1.x - oP2.x) + (oP1.y - oP2.y) * (oP1.y - oP2.y));
        float leng2 = Mathf.Sqrt((nP1.x - nP2.x) * (nP1.x - nP2.x) + (nP1.y - nP2.y) * (nP1.y - nP2.y));
        // Equal distances return false, so a moved frame with unchanged spread still counts toward
        // the pinch.
        if (leng1 < leng2)
        {
            //放大手势  
            return true;
        }
        else
        {
            //缩小手势  
            return false;
        }
    }


    /// <summary>
    /// Wraps by only one turn before clamping: -400 becomes -40 and 400 becomes 40, and the result
    /// is then held inside min..max.
    /// </summary>
    static float ClampAngle(float angle, float min, float max)
    {
        if (angle < -360)
        {
            angle += 360;
        }
        if (angle > 360)
        {
            angle -= 360;
        }
        return Mathf.Clamp(angle, min, max);
    }
}
