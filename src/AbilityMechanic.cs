/// <summary>
/// What an ability or an item does when it lands: its reaction, and the condition under which an
/// ability's reaction is stronger or an item's reaction happens at all (none = always).
/// </summary>
public class AbilityMechanic
{
    public AbilityReaction reaction;
    public AbilityCondition condition;

    public bool IsMet(Unit caster, Unit target)
    {
        return condition == null || condition.IsMet(caster, target);
    }
}
