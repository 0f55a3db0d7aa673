/// <summary>
/// The effect of a mechanic. On an ability, power multiplies the caster's power (Damage, Drain and
/// Heal); on an item, power is the share of each hit's damage added (Damage) or healed back to the
/// wearer (Heal, Drain).
/// </summary>
public class AbilityReaction
{
    public enum Type { Damage, Heal, Drain }

    public Type type;
    public float power = 1f;

    public static AbilityReaction GetNew(Type type)
    {
        AbilityReaction reaction = new AbilityReaction();
        reaction.type = type;
        return reaction;
    }
}
