/*
 * When canPickUp is set, a click hands Item to the inventory, resets the local position to a fixed
 * spot, hides the object and invokes callBack. canPickUp is cleared first, so later clicks do
 * nothing until it is set again.
 */
using UnityEngine;
using DG.Tweening;

public class RotKeyPickUp : MonoBehaviour
{
    public Sprite Item;
    public CallBack callBack;
    public bool canPickUp;
    private void OnMouseDown()
    {
        if(canPickUp)
        {
            canPickUp = false;
            
            Inventory.instance.pickUpItem(Item, gameObject.transform.position, 0, null, 1, 1, false);
            transform.localPosition = new Vector3(-0.0001136744f, -0.0957f, -0.0003f);
            gameObject.SetActive(false);

            callBack();
        }
    }

    public delegate void CallBack();
}
