/*
 * Dial puzzle turned by dragging around local Z. A click that hits this object starts the drag,
 * and pointer movement adds the change in screen angle, reversed when dir is -1. Release snaps to
 * the nearest of twelve 30-degree slots. Slot 6, at 180 degrees, solves it: an unlock sound plays,
 * clicks return and upItem slides along Z before setFinish. Any other slot allows dragging again.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class RotPanGame : ActionItem
{


	public bool isDrag;
	public Transform upItem;
	private Vector3 screenCenterPos;
	private float startx;
	private float starty;
	private float deg;
	private float curValue;

	private float off;
	private int snap = 30;//总共12个位置
	private int per = 12;//总共12个位置
	public int index;
	public int dir = 1;//方向
	public bool canDown = true;
	int selfRx = 0, selfRy = 0;
	float upPos = 0.0016f;

	public override void init()
	{
	}

	/// <summary>
	/// canDown blocks new drags during a snap, and after the solving slot it is never set back to
	/// true.
	/// </summary>
	void Update()
	{
		if (canDown == true && Input.GetMouseButtonDown(0))
		{
			RaycastHit hit;

			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

			if (Physics.Raycast(ray, out hit, 40))
			{
				if (hit.collider.gameObject == gameObject)
				{
					screenCenterPos = Camera.main.WorldToScreenPoint(this.transform.position);
					isDrag = true;
					curValue = transform.localEulerAngles.z;
					startx = Input.mousePosition.x;
					starty = Input.mousePosition.y;
					deg = Mathf.Atan2(starty - screenCenterPos.y, startx - screenCenterPos.x) * Mathf.Rad2Deg;
				}
			}

		}

		if (isDrag)
		{
			if (startx != Input.mousePosition.x || starty != Input.mousePosition.y)
			{
				float myDeg = Mathf.Atan2(Input.mousePosition.y - screenCenterPos.y, Input.mousePosition.x - screenCenterPos.x) * Mathf.Rad2Deg;
				// dir reverses the turning sense; a jump across the ±180 seam is wrapped back by 360.
				off = (myDeg - deg) * dir;
				if (myDeg * deg < 0)
				{
					if (off > 200)
					{
						off -= 360;
					}
					else if (off < -200)
					{
						off += 360;
					}
				}

				startx = Input.mousePosition.x;
				starty = Input.mousePosition.y;
				// curValue accumulates without wrapping, and Quaternion.Euler accepts any angle.
				curValue += off;

				deg = myDeg;
				transform.localRotation = Quaternion.Euler(selfRx, selfRy, curValue);


			}
		}

		if (isDrag && Input.GetMouseButtonUp(0))
		{
			isDrag = false;
			canDown = false;

			// Index comes from localEulerAngles.z in 0 to 360. For example, 350 degrees gives
			// 11.67, rounded to 12, which is wrapped to 0 after the snap.
			index = Mathf.RoundToInt(transform.localEulerAngles.z / snap);
			transform.DOLocalRotate(new Vector3(selfRx, selfRy, index * snap), 0.2f).OnComplete(zhuanRunOver);

			// Releasing on the solving slot 6 blocks clicks until zhuanRunOver enables them again.
			if (index == 6)
			{
				GameManager.instance.setCanNotClick();
			}
		}

	}

	public override void showTip()
	{
		GameManager.instance.setCanNotClick();
		canDown = false;
		// index is set to 6, so zhuanRunOver takes the solving branch when the tween ends.
		index = 6;
		transform.DOLocalRotate(new Vector3(selfRx, selfRy, 180), 0.5f).OnComplete(zhuanRunOver);
	}
	public override void doSaveFinish()
	{
		canDown = false;
		transform.localEulerAngles = new Vector3(selfRx, selfRy, 180);
		upItem.localPosition = new Vector3(upItem.localPosition.x, upItem.localPosition.y, upPos);
		setSaveFinish();
	}

	void zhuanRunOver()
	{
		// Wrap index into 0-11 before comparing it with the solving slot.
		if (index >= per)
		{
			index -= per;
		}
		else if (index < 0)
		{
			index += per;
		}

		if (index == 6)
		{
			SoundManager.instance.PlayAudioEffect("unlock", true);
			GameManager.instance.setCanClick();
			upItem.DOLocalMoveZ(upPos, 1).OnComplete(setFinish);
			//完成
		}
		else
		{
			canDown = true;
		}
	}

}
