/*
 * Lazily created singleton that survives scene loads. It turns mouse motion, or single-touch
 * motion, into per-frame deltas in mousex and mousey, and through canuse it reports whether a
 * press is free of UI and not blocked by GameManager flags. Awake picks the input path once,
 * Update refreshes the deltas every frame, and drag handlers elsewhere read instance.mousex or
 * instance.mousey.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class MouseManager : MonoBehaviour
{
    bool ismove;
    Vector3 downPos;
    bool isPc;
    public float mousex;
    public float mousey;
    public Text info;

    static MouseManager _instance = null;
    public static MouseManager GetInstance()
    {
        return MouseManager.instance;
    }
    /// <summary>
    /// First access creates a GameObject carrying this component and marks it DontDestroyOnLoad, so
    /// later scenes reuse the same instance.
    /// </summary>
    public static MouseManager instance
    {
        get
        {
            if (_instance == null)
            {

                GameObject go = new GameObject("MouseManager");
                _instance = go.AddComponent<MouseManager>();
                print("DontDestroyOnLoad MouseManager");
                DontDestroyOnLoad(go);
            }
            return _instance;
        }
    }

    void Awake()
    {
        // A desktop reads the mouse, a phone its touches.
        isPc = !Application.isMobilePlatform;
    }

    void Update()
    {
        if (isPc)
        {
            mousex = Input.GetAxis("Mouse X");
            mousey = Input.GetAxis("Mouse Y");
        }
        else
        {
            // With zero or several touches, or a stationary touch, the deltas keep their last
            // values.
            if (Input.touchCount == 1)
            {
                // Zeroing when a touch begins and ends keeps a stale delta from an earlier gesture
                // from moving things on the next press.
                if (Input.touches[0].phase == TouchPhase.Began)
                {
                    mousex = 0;
                    mousey = 0;
                }
                else if (Input.touches[0].phase == TouchPhase.Moved)
                {
                    mousex = Input.GetAxis("Mouse X");
                    mousey = Input.GetAxis("Mouse Y");
                }
                else if (Input.touches[0].phase == TouchPhase.Ended || Input.touches[0].phase == TouchPhase.Canceled)
                {
                    mousex = 0;
                    mousey = 0;
                }
            }
        }
    }

    public bool canuse()
    {
        if(GameManager.instance.allCanNotTouch || GameManager.instance.canNotGameTouch)
        {
            return false;
        }
        // On desktop, a press counts on every frame the left button is held, unless the pointer is
        // over UI.
        if (isPc && Input.GetMouseButton(0))
        {
            if (EventSystem.current.IsPointerOverGameObject())
            {
                return false;
            }
            return true;
        }
        // On touch, only the frame in which the single touch begins counts. Any EventSystem
        // raycast hit at that point blocks it.
        if (Input.touchCount == 1)
        {
            if(Input.GetTouch(0).phase ==  TouchPhase.Began)
            {
                PointerEventData pointerEventData = new PointerEventData(EventSystem.current);
                pointerEventData.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                List<RaycastResult> result = new List<RaycastResult>();
                EventSystem.current.RaycastAll(pointerEventData, result);
                if (result.Count > 0)
                {
                    return false;
                }
                return true;
            }
        }
        return false;
    }
}
