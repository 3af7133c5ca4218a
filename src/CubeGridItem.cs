/*
 * A clickable grid tile that stores its row, column and home slot. While the component is enabled,
 * it passes each mouse-down to its owner through callBack.
 */
using UnityEngine;

public class CubeGridItem : MonoBehaviour
{
    public OnPush callBack;
    public int idx;
    public int idy;
    public int tarIndex;

    public void init(int _idy, int _idx, int tar)
    {
        idy = _idy;
        idx = _idx;
        tarIndex = tar;
    }

    private void OnMouseDown()
    {
        if (enabled)
        {
            callBack(this);
        }
    }

    public delegate void OnPush(CubeGridItem item);
}
