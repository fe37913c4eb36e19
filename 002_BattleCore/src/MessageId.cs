/// <summary>
/// Const values get inlined at each use, so changing one requires recompiling callers.
/// </summary>
public class MessageId
{
	/// <summary>
	/// 子弹飞到目标
	/// </summary>
	public const string BulletArrive = "bullet_arrival";

	public const string ShootOver = "shoot_over";

	/// <summary>
	/// 命中
	/// </summary>
	public const string OnHit = "MgsOnHit";

	/// <summary>
	/// 箭矢飞向目标
	/// </summary>
	public const string SBA = "soldier_bullet_arrival";
}
