/*
 * One cylinder of the RotZhuLvl1Game puzzle, with five 72-degree positions measured from the z
 * angle it had in Awake. A horizontal drag turns it, release snaps it to a position in 0–4, and
 * moveOver reports through callBack. hide and show turn the script and its BoxCollider off and on
 * together, and the cylinder starts hidden.
 */
using UnityEngine;
using DG.Tweening;

public class RotZhuLvl1Item : MonoBehaviour
{

    public OnRot callBack;
    bool roate = false;//是否可滚动
    int snap = 72;//每次滚动角度
    float baseRot;
    float dis;
    string snd = "woodTrick";

    public int index;//当前索引
    private BoxCollider box;

    private float RoatedSpeed = 120;
    private bool canDown = true;

    void Awake()
    {
        baseRot = transform.localEulerAngles.z;

        box = gameObject.GetComponent<BoxCollider>();
        hide();
    }

    public void hide()
    {
        if (box != null)
        {
            // Disabling the script also stops Update, so the cylinder no longer turns while
            // hidden.
            enabled = false;
            box.enabled = false;
        }
    }
    public void show()
    {
        enabled = true;
        box.enabled = true;
    }

    public void showTip(int tarIndex)
    {
        // canDown is not set back here, because this tween has no completion callback, so the
        // cylinder cannot be grabbed again afterwards.
        canDown = false;
        if (index != tarIndex)
        {
            index = tarIndex;
            transform.DOLocalRotate(new Vector3(0,0,baseRot+index*snap),0.5f);
        }
    }
    public void doEnd(int tarIndex)
    {
        index = tarIndex;
        transform.localEulerAngles = new Vector3(0, 0, baseRot + index * snap);
    }

    void Update()
    {
        if (roate && Input.GetMouseButtonUp(0))
        {
            roate = false;
            canDown = false;
            // Rounding can give -5 to 5. Negatives wrap by adding 5, and 5 becomes 0. For example,
            // with baseRot 90 and z at 20, (20 - 90) / 72 = -0.97 rounds to -1, which becomes 4,
            // and the snap target 90 + 288 = 378 is the same pose as 18.
            index = Mathf.RoundToInt((transform.localEulerAngles.z - baseRot) / snap);
            if(index < 0)
            {
                index += 5;
            }
            else if(index==5)
            {
                index = 0;
            }
            transform.DOLocalRotate(new Vector3(0, 0, baseRot + index * snap), 0.2f).OnComplete(moveOver);
        }
        if (roate)
        {
            float sub = MouseManager.instance.mousex * RoatedSpeed * Time.deltaTime * -1;
            transform.Rotate(new Vector3(0, 0, sub));
            int tmp = Mathf.RoundToInt((transform.localEulerAngles.z - baseRot) / snap);
            if (tmp != index)
            {
                SoundManager.instance.PlayAudioEffect(snd);
                index = tmp;
            }
        }
    }
    void moveOver()
    {
        canDown = true;
        callBack();
    }

    void OnMouseDown()
    {
        if (enabled && canDown && !roate && !GameManager.instance.allCanNotTouch)
        {
            roate = true;
        }
    }

    public delegate void OnRot();
}
