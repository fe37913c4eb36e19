/*
 * Holds inspector-tuned values for battle layout, unit spacing and speed, death delay and camera
 * framing; other code can reach the last instance whose Awake ran through the static field.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 。战斗参数
/// 
/// </summary>
public class SlgArgs : MonoBehaviour {
	/// <summary>
	/// Stays null until an Awake has run, and each later Awake replaces it.
	/// </summary>
	public static SlgArgs instance;

	[Header("跑到左边多远之后停止")]
	public float LeftStop=-50f;
    [Header("跑到右边多远之后停止")]
	public float RightStop=50f;
	[Header("某一遍距离零点X距离之后开始排布坐标")]
	public float x=40f;
	[Header("有城墙的时候某一边距离零点X之后开始排布")]
	public float wallX=26f;
	[Header("有城墙时候 英雄距离零点X的排布")]
	public float wallHeroX=20f;
	[Header("陷阱距离零点X开始排布")]
	public float wallTrapX=26f;


    [Header("部队位置 = troopPos + x")]
    public List<Vector3> troopPos=new List<Vector3>{
		new Vector3(0,0,-5),
		new Vector3(0,0,0),
		new Vector3(0,0,5),
		new Vector3(0,0,10),

		new Vector3(4,0,-5),
		new Vector3(4,0,0),
		new Vector3(4,0,5),
		new Vector3(4,0,10),

        new Vector3(8,0,-5),
		new Vector3(8,0,0),
		new Vector3(8,0,5),
		new Vector3(8,0,10),

        new Vector3(12,0,-5),
		new Vector3(12,0,0),
		new Vector3(12,0,5),
		new Vector3(12,0,10),
	};
    [Header("英雄位置 = heroPos + x")]
    public List<Vector3> heroPos = new List<Vector3> {
		new Vector3(16,0,3),
		new Vector3(16,0,6),
		new Vector3(16,0,0),
		new Vector3(16,0,9),
		new Vector3(16,0,-3),
	};
    [Header("英雄在城墙上的位置 = heroWallPos + x")]
    public List<Vector3> heroWallPos = new List<Vector3> {
		new Vector3(16,0,3),
		new Vector3(16,0,6),
		new Vector3(16,0,0),
		new Vector3(16,0,9),
		new Vector3(16,0,-3),
	};

	[Tooltip("步兵方阵内X方向间距")]
	public float bubingX=3;
	[Tooltip("步兵方阵内Y方向间距")]
	public float bubingY=3;

	//骑兵
	[Tooltip("骑兵方阵内X方向间距")]
	public float qibingX=3;
	[Tooltip("骑兵方阵内Y方向间距")]
	public float qibingY=3;

	//弓箭手
	[Tooltip("弓箭手方阵内X方向间距")]
	public float gongjianshouX=3;
	[Tooltip("弓箭手方阵内Y方向间距")]
	public float gongjianshouY=3;

	//坦克手
	[Tooltip("坦克手方阵内X方向间距")]
	public float tankeX=3;
	[Tooltip("坦克手方阵内Y方向间距")]
	public float tankeY=3;


	[Tooltip("推石头的人方阵内X方向间距")]
	public float trapX=1;
	[Tooltip("推石头的人方阵内Y方向间距")]
	public float trapY=1;


	[Tooltip("弩车陷阱内 X方向间距")]
	public float NuCheX=1;
	[Tooltip("弩车陷阱内 Y方向间距")]
	public float NuCheY=3;

	//----------------------------------
	[Tooltip("步兵最大移动速度")]
	public float bubingMaxSpeed=5;
	[Tooltip("骑兵最大移动速度")]
	public float qibingMaxSpeed=5;
	[Tooltip("弓箭手最大移动速度")]
	public float gongjianshouMaxSpeed=5;
	[Tooltip("坦克最大移动速度")]
	public float tankeMaxSpeed=5;


	[Header("小兵死亡动画播放结束之后X秒后消失")]
	public float deadDelay=2;
	//---------------------------------

	[Header("摄像机的 YZ 值 X不用")]
	public Vector3 CameraPosYZ = new Vector3(0, 12, -18);
	[Header("摄像机的角度")]
	public Vector3 CameraAnlge = new Vector3(32, 0, 0);
	[Header("跟随骑兵移动的时候摄像机的X轴偏移")]
	public float CameraKnightOffset =0;

	[Header("观察2军相撞时候的摄像机X的位置")]
	public float CameraWaitTroop = -8;
	[Header("有城墙时候观察2军相撞时候的摄像机X的位置")]
	public float CameraWaitTroopHaveWall = 52;


	[Header("骑兵开始冲刺后 X 秒开始缓动摄像机")]
    public float KnightStarFovDelay = 1f;
	[Header("骑兵开始冲锋 摄像机FOV")]
	public float CloseFov = 50;
	[Header("骑兵开始冲锋 摄像机缓动需要时间")]
	public float KnightStarFovT = 1f;

	[Header("骑兵结束冲锋 摄像机FOV")]
	public float NormalFov = 60;
	[Header("骑兵结束冲锋 摄像机缓动需要时间")]
	public float KnightEndFovT = 3f;
	[Header("胜利方部队冲撞完之后最大速度提升倍数")]
	public float WinMaxSpeed = 3f;
	[Header("英雄停在城墙面前多远")]
	public float HeroStopWallFront = 10f;


    public void Awake()
    {
		// Assigning here means the static field is only set once the component is active in a
		// scene.
		instance = this;
    }
    /// <summary>
    /// A static default of true, shared by every instance and not shown in the inspector.
    /// </summary>
    public static bool useArgs = true;
}
