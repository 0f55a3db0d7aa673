/*
 * Holds one fight side's units and its link to the opposing team, and answers target queries from
 * the living units only, rebuilding that list on each access.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One side of a fight: its units and the side it fights.
/// </summary>
public class Team
{
    public List<Unit> unitList = new List<Unit>();
    public Team enemyTeam;
    public bool isPlayerTeam;

    public Team(bool isPlayerTeam)
    {
        this.isPlayerTeam = isPlayerTeam;
    }

    public void Add(Unit unit)
    {
        unit.team = this;
        unitList.Add(unit);
    }

    /// <summary>
    /// Makes the two teams each other's enemy.
    /// </summary>
    public void SetEnemy(Team team)
    {
        enemyTeam = team;
        // Both links are set here, so one call pairs the teams; PickTarget then reads enemyTeam
        // from either side.
        team.enemyTeam = this;
    }

    public List<Unit> AliveUnits
    {
        get { return unitList.FindAll(u => u.isAlive); }
    }

    public bool IsDefeated
    {
        get { return AliveUnits.Count == 0; }
    }

    public Unit RandomAlive
    {
        get
        {
            List<Unit> alive = AliveUnits;
            // The int overload of Random.Range excludes its upper bound, so every living unit has
            // an equal chance.
            return alive[Random.Range(0, alive.Count)];
        }
    }

    public Unit MostHurt
    {
        get
        {
            Unit hurt = null;
            foreach (Unit u in AliveUnits)
            {
                // Strict less-than keeps the first unit found on a tie; with no living unit the
                // result stays null.
                if (hurt == null || u.HP.Percent < hurt.HP.Percent) hurt = u;
            }
            return hurt;
        }
    }
}
