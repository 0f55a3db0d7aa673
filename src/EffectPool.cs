/// <summary>
/// The looping effects a unit can show for its buffs; VUnitEffect shows the one set, named after
/// the type.
/// </summary>
public class EffectPool
{
	public enum BuffEffectType
	{
		None
	}
}
