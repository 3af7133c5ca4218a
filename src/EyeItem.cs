/*
 * A draggable eye solved in two phases. First, vertical mouse movement tilts it about X, and
 * releasing with the X angle between 0 and 30 snaps it to zero and starts phase two. Then
 * horizontal movement turns it about Z, and each release sets isFitX and calls callBack.
 */
using UnityEngine;
using DG.Tweening;

public class EyeItem : MonoBehaviour
{

	bool _mouseDown = false;
	bool isFitY = false;

	public bool isFitX;
	public int endX;

	float speed = 120f;
	public CallBack callBack;

	bool canDown = true;

	public void pass()
	{
		_mouseDown = false;
		canDown = false;
		isFitY = true;
		transform.DOLocalRotate(new Vector3(0, 0, endX), 0.9f);
	}

	public void passNow()
	{
		_mouseDown = false;
		canDown = false;
		isFitY = true;
		transform.localEulerAngles = new Vector3(0, 0, endX);
	}


	void Update()
	{
		if (_mouseDown && Input.GetMouseButtonUp(0))
		{

			if (!isFitY)
			{
				float angleX = transform.localEulerAngles.x;
				if ((angleX >= 0 && angleX < 30) || (angleX < -330))
				{
					setFit();
				}
			}
			else
			{
				// Fit means within 20 degrees: with endX 90, a Z of 105 gives 15 and passes, while
				// a Z of 115 fails.
				if (Mathf.Abs(transform.localEulerAngles.z - endX) < 20)
				{
					isFitX = true;
					callBack();
				}
				else
				{
					print("::" + transform.localEulerAngles.z + "::" + endX);
					isFitX = false;
					callBack();
				}
			}
			_mouseDown = false;
		}

		if (_mouseDown)
		{
			if (isFitY)
			{
				float z = MouseManager.instance.mousex;
				transform.Rotate(Vector3.forward, -z * speed * Time.deltaTime);
			}
			else
			{
				float x = MouseManager.instance.mousey;
				transform.Rotate(Vector3.left, x * speed * Time.deltaTime);
			}

		}
	}

	void setFit()
	{
		transform.localEulerAngles = Vector3.zero;
		isFitY = true;
		canDown = true;
	}

	void OnMouseDown()
	{
		if (canDown && enabled)
		{
			_mouseDown = true;
		}
	}

	#region callBack

	public delegate void CallBack();

	#endregion
}
