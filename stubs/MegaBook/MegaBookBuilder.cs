// Small replacement for MegaBookBuilder, the page-turning book: it keeps the page number and turns
// one page at a time between 0 and the last page; nothing is drawn.
using UnityEngine;

public class MegaBookBuilder : MonoBehaviour
{
    public int NumPages = 10;
    public float page;

    public int MaxPageVal() { return NumPages; }

    public void NextPage() { page = Mathf.Min(page + 1, MaxPageVal()); }

    public void PrevPage() { page = Mathf.Max(page - 1, 0); }
}
