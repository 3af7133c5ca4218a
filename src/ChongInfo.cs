/*
 * Holds a piece's current and target grid cells; checkFit reports whether the two match.
 */
using UnityEngine;

public class ChongInfo : MonoBehaviour
{
    public int index;
    public int tary;
    public int tarx;
    public int idx = 2;
    public int idy = 2;

    public bool checkFit()
    {
        return tary == idy && tarx == idx;
    }
}
