/*
 * A number wheel with ten 36-degree positions, spun by dragging vertically. Mouse-down starts the
 * spin, Update turns it and clicks on each new position, and release snaps it to the nearest
 * position. checkIndex then wraps the index into 0–9 and calls myDelegate so the owning puzzle can
 * test its combination. canDown blocks a new grab while the snap tween runs.
 */
using UnityEngine;
using DG.Tweening;

public class NumItemLvl1 : MonoBehaviour
{
    public delegate void MyDelegate();
    bool roate = false;//是否可滚动
    int snap = 36;//每次步进36度
    float dis;
    public int index;//当前索引
    bool isfit = false;
    private float RoatedSpeed = 360;
    private int dir = 1;
    private bool canDown = true;

    private int per = 10;

    public MyDelegate myDelegate;

    void playSnd()
    {
        SoundManager.instance.PlayAudioEffect("trick0");
    }

    public void pass(int tarIndex)
    {
        if(index != tarIndex)
        {
            transform.DOLocalRotate(new Vector3(0, tarIndex*snap, -90), 0.5f);
        }

        setNotClick();
    }
    public void setNotClick()
    {
        GetComponent<BoxCollider>().enabled = false;
    }
    public void setFinish(int tarIndex)
    {
        setNotClick();
        transform.localEulerAngles = new Vector3(0, tarIndex * snap, -90);
    }

    void Update()
    {
        if (roate && Input.GetMouseButtonUp(0))
        {
            roate = false;
            if (snap != 0)
            {
                canDown = false;
                // The y angle lies in [0, 360), so this gives 0 to 10; for example, 355 / 36 =
                // 9.86 rounds to 10, which checkIndex turns into 0.
                index = Mathf.RoundToInt(transform.localEulerAngles.y / snap);
                transform.DOLocalRotate(new Vector3(0, index * snap, -90), 0.2f).OnComplete(checkIndex);
            }
            
        }
        if (roate)
        {
            float sub = MouseManager.instance.mousey * RoatedSpeed * Time.deltaTime * dir;
            if (roate)
            {
                // With z held at -90, turning about local x changes localEulerAngles.y, and index
                // is read from that angle.
                transform.Rotate(new Vector3(sub, 0, 0));
                int tmp = Mathf.RoundToInt(transform.localEulerAngles.y / snap);
                if(tmp != index)
                {
                    index = tmp;
                    playSnd();
                }
            }
        }
    }
    void OnMouseDown()
    {
        if (canDown)
        {
            roate = true;
            index = Mathf.RoundToInt(transform.localEulerAngles.y / snap);
        }
    }

    void checkIndex()
    {
        index = index % per;
        canDown = true;
        myDelegate();
    }
}
