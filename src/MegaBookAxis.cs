/*
 * Names the three coordinate axes; serializable so Unity can store it.
 */
using System;

[Serializable]
public enum MegaBookAxis
{
    X, Y, Z
}
