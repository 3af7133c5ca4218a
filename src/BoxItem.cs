/*
 * One box in a grid of boxes. A click hands its Id to whatever callback the owner assigned, and
 * the owner decides what moves. pass opens the box in stages: four flaps turn for one second, the
 * left flap's finish lifts getItem, and that lift's finish gives clicks back and sets the pickup
 * condition. passNow jumps straight to the same end pose. hide and show gate clicks by switching
 * the component and its collider.
 */
using UnityEngine;
using DG.Tweening;


public class BoxItem : MonoBehaviour
{
    public delegate void callBack(int id);
    private BoxCollider mycollider;
    public int Id;
    public callBack call;
    public bool isUp;
    public Transform up, down, left, right;
    public Transform getItem;
    public ActionItem pickUpItem;

    void Awake()
    {
        mycollider = gameObject.GetComponent<BoxCollider>();
    }

    private void OnMouseDown()
    {
        call(Id);
    }

    public void pass()
    {
        SoundManager.instance.PlayAudioEffect("unlock");
        // Only the left flap's tween chains onward. All four flaps share the one-second duration,
        // so its finish marks the end of the whole opening.
        left.DOLocalRotate(new Vector3(90f, 0f, 0f), 1f).OnComplete(upToGetItem);
        right.DOLocalRotate(new Vector3(-90f, 0f, 180f), 1f);
        up.DOLocalRotate(new Vector3(0f, 90f, 90f), 1f);
        down.DOLocalRotate(new Vector3(0f, -90f, -90f), 1f);
    }

    public void passNow()
    {
        left.localEulerAngles = new Vector3(90f, 0f, 0f);
        right.localEulerAngles = new Vector3(-90f, 0f, 180f);
        up.localEulerAngles = new Vector3(0f, 90f, 90f);
        down.localEulerAngles = new Vector3(0f, -90f, -90f);

        Vector3 theTarPos = getItem.localPosition;
        theTarPos.z = 0.059f;
        getItem.localPosition = theTarPos;
        pickUpItem.fixedCondition(true);
    }

    private void upToGetItem()
    {
        getItem.DOLocalMoveZ(0.059f, 1f).OnComplete(toUpOver);
    }

    private void toUpOver()
    {
        GameManager.instance.setCanClick();
        pickUpItem.fixedCondition(true);
    }

    public void hide()
    {
        enabled = false;
        // OnMouseDown fires only through the collider, so switching it off stops clicks on this
        // box.
        if (mycollider != null)
        {
            mycollider.enabled = false;
        }
    }

    public void show()
    {
        enabled = true;
        mycollider.enabled = true;
    }
}
