/*
 * Subclasses ActionItem and overrides init with an empty body; everything else is inherited.
 */
using UnityEngine;

public class AllDunGame : ActionItem
{
    public override void init()
    {
    }
}
