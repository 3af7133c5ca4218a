/*
 * A cube turned about its local z axis: a click sets roate, each frame then turns it by
 * MouseManager.instance.mousex times 120 times the frame time, negated, with a tick sound whenever
 * the nearest 90° step changes, and release snaps it to that step and reports through callBack.
 * Start picks a random step 0 to 3 from baseRot.
 */
using DG.Tweening;
using UnityEngine;

public class RotCubeItem : MonoBehaviour
{
    public delegate void OnRot(RotCubeItem item);

    public OnRot callBack;
    bool roate;
    public float baseRot;
    float dis;
    /// <summary>
    /// Never assigned, so it stays 0: isFit is true only for step 0, the baseRot pose.
    /// </summary>
    int tarIndex;
    int index;

    int snap = 90;
    float RoatedSpeed = 120f;

    bool canDown = true;

    string snd = "stoneMoveVeryFast";


    // Use this for initialization
    void Start()
    {
        init();  
    }

    void init()
    {
        baseRot = transform.localEulerAngles.z;
        index = Mathf.FloorToInt( Random.Range(0, 4));
        transform.localEulerAngles = new Vector3(0, 0, baseRot + index * snap);
    }

    public void showTip()
    {
        canDown = false;
        transform.DOLocalRotate(new Vector3(0, 0, baseRot), 0.5f);
    }

    public void showTipNow()
    {
        transform.localEulerAngles = new Vector3(0, 0, baseRot);
    }

    public bool isFit()
    {
        return index == tarIndex;
    }
    // Update is called once per frame
    void Update()
    {
        // Release is handled before the turning block and clears roate, so the release frame does
        // not turn the cube further.
        if (roate && Input.GetMouseButtonUp(0))
        {
            roate = false;

            canDown = false;

            // Example: baseRot 90 and z 10 give (10 - 90) / 90 = -0.89, rounded -1, folded to 3; a
            // pose just under a full turn rounds to 4 and folds to 0.
            index = Mathf.RoundToInt((transform.localEulerAngles.z - baseRot) / snap);

            if (index < 0)
            {
                index += 4;
            }else if(index == 4)
            {
                index = 0;
            }
           

            transform.DOLocalRotate(new Vector3(0, 0, baseRot +  index * snap), 0.2f)
                .OnComplete(moveOver);
        }

        if (roate)
        {
            float off = MouseManager.instance.mousex * RoatedSpeed * Time.deltaTime * -1;
            transform.Rotate(new Vector3(0, 0, off));

            int tempIndex = Mathf.RoundToInt((transform.localEulerAngles.z - baseRot) / snap);

            if (tempIndex != index)
            {

                SoundManager.instance.PlayAudioEffect(snd);


                index = tempIndex;
            }
        }
    }

    void moveOver()
    {
        canDown = true;
        callBack(this);
    }

    public void hide()
    {
        canDown = false;
        this.enabled = false;
    }

    public void show()
    {
        canDown = true;
        this.enabled = true;
    }

    private void OnMouseDown()
    {
        if (this.enabled && canDown)
        {
            roate = true;
        }
    }
}
