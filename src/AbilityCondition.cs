using UnityEngine;

/// <summary>
/// A test on the caster and target when a mechanic lands. value is a percent: the chance, or the
/// HP threshold. While it holds, an ability's reaction is multiplied by bonus.
/// </summary>
public class AbilityCondition
{
    public enum Type { Chance, TargetHPBelow, CasterHPBelow }

    public Type type;
    public float value;
    public float bonus;

    public AbilityCondition(Type type, float value, float bonus = 1.5f)
    {
        this.type = type;
        this.value = value;
        this.bonus = bonus;
    }

    public bool IsMet(Unit caster, Unit target)
    {
        switch (type)
        {
            case Type.TargetHPBelow: return target.HP.Percent * 100 < value;
            case Type.CasterHPBelow: return caster.HP.Percent * 100 < value;
            default: return Random.Range(0f, 100f) < value;
        }
    }
}
