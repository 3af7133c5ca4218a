using UnityEngine;

public class QiziInfo : MonoBehaviour
{
	/// <summary>
	/// 所属层级，0为底层
	/// </summary>
	public int level;

	//背后的墙,上0右1下2左3
	public int[] wallArr = new int[] { 1, 1, 1, 1 };

	/// <summary>
	/// 当前格子中y上的位置，0到2
	/// </summary>
	public int idy;
	/// <summary>
	/// 当前格子中X上的位置，0到5
	/// </summary>
	public int idx;

	/// <summary>
	/// Links to the cell stacked inside and outside this one.
	/// </summary>
	public QiziInfo inWall;
	public QiziInfo outWall;

	void Start()
	{
	}

}
