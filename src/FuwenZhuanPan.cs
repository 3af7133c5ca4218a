/*
 * Turns a disc about its local y axis while the cursor is dragged around the disc's screen-space
 * center, then snaps it to the nearest multiple of snap degrees. Each frame the cursor moves, the
 * change in cursor angle is added to curValue, and index takes the rounded step of the current
 * angle, with a tick sound when the step changes. startRun fires when a drag starts. A release
 * locks the disc until the snap tween ends and then calls endRun, so both delegates must be set
 * before use.
 */
using UnityEngine;
using DG.Tweening;

public class FuwenZhuanPan : MonoBehaviour
{ // 插转盘
    private bool isDrag;
    public delegate void MyDelegate();
    private int selfRx;
    private int selfRz = -90;
    private Vector3 screenCenterPos;
    private float startx;
    private float starty;
    private float deg;
    private float curValue;
    private float off;
    private int snap = 30; // 每次转动的角度
    public int index = 3; // 当前处于的格数
    public MyDelegate startRun;
    public MyDelegate endRun;
    public bool canDown = true; // 是否可拿起转盘

    private void Update(){
        RaycastHit hit;
        if (canDown && Input.GetMouseButtonDown (0) && ! isDrag) {
            if (Physics.Raycast (Camera.main.ScreenPointToRay (Input.mousePosition), out hit, 40)) {
                Debug.Log (hit.collider.transform.name);
                if (hit.collider.gameObject == gameObject) {
                    //屏幕空间的坐标
                    screenCenterPos = Camera.main.WorldToScreenPoint(transform.position);
                    isDrag = true;
                    startRun ();
                    // curValue starts from the current y angle and then accumulates freely; only
                    // the read-back localEulerAngles.y, in 0 to 360, decides steps.
                    curValue = transform.localEulerAngles.y;
                    startx = Input.mousePosition.x;
                    starty = Input.mousePosition.y;
                    deg = Mathf.Rad2Deg * Mathf.Atan2 (starty - screenCenterPos.y , startx - screenCenterPos.x );
                }
            }
        }

        if (isDrag) { // 拿起时
            if (startx != Input.mousePosition.x || starty != Input.mousePosition.y) {
                float temp = Mathf.Rad2Deg * Mathf.Atan2 (Input.mousePosition.y - screenCenterPos.y, Input.mousePosition.x - screenCenterPos.x);
                off = temp - deg;
                // When the cursor crosses the ±180° seam, the raw difference jumps by about 360.
                // For example, going from 170 to -170 gives off = -340, which is corrected to 20.
                if (temp * deg < 0) {
                    if (off > 200) {
                        off -= 360;
                    } else if (off < -200) {
                        off += 360;
                    }
                }
                startx = Input.mousePosition.x;
                starty = Input.mousePosition.y;
                curValue += off;
                deg = temp;
                transform.localRotation = Quaternion.Euler (selfRx, curValue, selfRz); // 设置转盘转动
                // Example: 100 degrees gives 3.33, which is step 3; 350 gives 11.67, which is step
                // 12, the same pose as step 0.
                int tempValue = Mathf.RoundToInt (transform.localEulerAngles.y / snap);
                if (index != tempValue) {
                    SoundManager.instance.PlayAudioEffect ("trick0");
                    index = tempValue;
                }
            }
        }

        if (isDrag && Input.GetMouseButtonUp (0)) { // 松开点击时
            isDrag = false;
            // Blocks new drags until zhuanRunOver, so the owner reads a settled index in endRun.
            canDown = false; // 设置转盘不可拿起
            index = Mathf.RoundToInt (transform.localEulerAngles.y / snap);
            transform.DOLocalRotate (new Vector3 (selfRx, index * snap, selfRz), 0.2f).OnComplete (zhuanRunOver); // 转动到最近的格数位置
        }
    }

    private void zhuanRunOver(){ // 转动转盘结束后
        canDown = true; // 拿起转盘
        endRun ();
    }
}
