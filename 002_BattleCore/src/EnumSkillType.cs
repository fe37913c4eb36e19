/// <summary>
/// Integer codes 1 to 4 for skill kinds, kept as constants rather than an enum.
/// </summary>
public class EnumSkillType
{
	public const int SuperSkill = 1;

	public const int DoSkill = 2;

	public const int BeSkill = 3;

	public const int BeDoSkill = 4;
}
