/*
 * One ring piece. It passes clicks to the game while canDown is true, owns a beam line whose
 * positionCount of 0 means unlit, and moves between raised and resting heights when selected.
 * init, called once by the game, measures the distance to the centre, creates the beam objects at
 * ballPos, and records the holder's pose that pass later returns to.
 */
using UnityEngine;
using DG.Tweening;

public class WuShiItem : MonoBehaviour
{
    public delegate void OnDown(WuShiItem item);
    public OnDown callBack;
    private bool isSet;
    public int[] info;
    public int Id;
    public Transform ballPos;
    public GameObject beamStart;
    public GameObject beam;
    public LineRenderer line;
    public bool canDown = true;
    public float dis;
    private Vector3 passPos, passRot;

    public void init(GameObject beamStartPrefab, GameObject beamLineRendererPrefab, Transform center)
    {
        dis = Vector3.Distance(ballPos.position, center.position);
        beamStart = Instantiate(beamStartPrefab, ballPos.position, Quaternion.identity);
        beamStart.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
        beam = Instantiate(beamLineRendererPrefab, ballPos.position, Quaternion.identity);
        line = beam.GetComponent<LineRenderer>();
        line.positionCount = 0;

        passPos = transform.parent.position;
        passRot = transform.parent.eulerAngles;
    }

    public void pass()
    {
        transform.parent.DOMove(passPos, 1f);
        transform.parent.DOLocalRotate(passRot, 1f);
        canDown = false;
        removeLine();
    }

    public void removeLine()
    {
        line.positionCount = 0;
    }

    private void OnMouseDown()
    {
        if (canDown)
        {
            callBack(this);
        }
    }

    public void setSelect()
    {
        // Each call toggles: an unselected piece's holder rises to local y -0.007, and a selected
        // one returns to -0.014.
        if (isSet)
        {
            transform.parent.DOLocalMoveY(-0.014f, 0.5f);
        }
        else
        {
            transform.parent.DOLocalMoveY(-0.007f, 0.5f);
        }
        isSet = !isSet;
    }
}
