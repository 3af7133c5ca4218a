/*
 * Draws two beams that meet: init spawns a beam at left and at right and keeps those start points,
 * turnOn tweens both transforms onto end in 1 s while the beams stretch after them, and endCall
 * removes the beams. init must run first, since turnOn and endCall use the beams it creates.
 */
using UnityEngine;
using DG.Tweening;

public class EndLight : ActionItem
{

    public GameObject beamLineRendererPrefab;
    public Transform left;
    public Transform right;
    public Transform end;

    Vector3 pos0;
    Vector3 pos1;

    GameObject passbeam0;
    GameObject passbeam1;

    LineRenderer line0;
    LineRenderer line1;

    public Transform endPos;

    public override void init()
    {
        pos0 = left.position;
        pos1 = right.position;
        passbeam0 = Instantiate(beamLineRendererPrefab, left.position, Quaternion.identity);
        line0 = passbeam0.GetComponent<LineRenderer>();
        passbeam1 = Instantiate(beamLineRendererPrefab, right.position, Quaternion.identity);
        line1 = passbeam1.GetComponent<LineRenderer>();

        

    }

    public override void turnOn()
    {
        left.DOMove(end.position, 1f)
            .OnUpdate(updateLight)
            .OnComplete(showEnd);

        right.DOMove(end.position, 1f);

        print("ffffffffffffffffffff");


    }

    void showEnd()
    {
        setFinish();
    }

    /// <summary>
    /// Called only from the left tween's OnUpdate; both tweens last 1 s, so redrawing both beams
    /// here keeps the right one in step.
    /// </summary>
    void updateLight()
    {
        line0.positionCount = 2;
        line0.SetPosition(0, pos0);
        line0.SetPosition(1, left.position);
        line1.positionCount = 2;
        line1.SetPosition(0, pos1);
        line1.SetPosition(1, right.position);
    }

    public void endCall()
    {
        line0.positionCount = 0;
        line1.positionCount = 0;
        Destroy(line0.gameObject);
        Destroy(line1.gameObject);
    }

    public override void doSaveFinish()
    {
        endCall();
       GameManager.instance.updateInitCameraPos(endPos);

        setSaveFinish(true);
    }
}
