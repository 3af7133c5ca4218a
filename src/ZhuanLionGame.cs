/*
 * Action item with no behaviour of its own beyond the ActionItem base.
 */
using UnityEngine;
using DG.Tweening;

public class ZhuanLionGame : ActionItem {




}
