/*
 * Passes its index to the assigned callBack when the button is clicked.
 */
using UnityEngine;

public class ColorBtn : MonoBehaviour
{
    public delegate void OnDown(int index);
    public OnDown callBack;
    public int index;

    private void OnMouseDown()
    {
        callBack(index);
    }
}
