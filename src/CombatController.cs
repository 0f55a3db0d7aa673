using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Controller of the Combat scene ("Combat Controller"): puts the active party against the current
/// fight's waves, one VUnit per unit. On the player's turn each living party unit in turn acts on
/// the unit the player taps, with the ability picked from the grid; then each living enemy answers
/// with one of its abilities. Every action runs through the sequencer. When one side is down the
/// result goes to Profile.Global.wonFight and "Victory" loads.
/// </summary>
public class CombatController : MonoBehaviour
{
	public static CombatController Singleton;

	[SerializeField] public CombatScene combatScene;

	public Team playerTeam;
	public Team enemyTeam;
	public Unit playerUnit;
	public Sequencer sequencer = new Sequencer();

	bool isPlayerTurn;
	int actorIndex;
	int waveIndex;
	Fight fight;
	List<Unit> deadList = new List<Unit>();

	const float WaveEnterTime = 1f;
	const float OffscreenX = 900f;

	public bool IsPlayerTurn
	{
		get { return isPlayerTurn; }
	}

	void Awake()
	{
		Singleton = this;
	}

	void Start()
	{
		fight = Profile.Singleton.Fight;
		KJCanary.Singleton.SwitchToCombat();

		playerTeam = new Team(true);
		enemyTeam = new Team(false);
		playerTeam.SetEnemy(enemyTeam);

		foreach(UnitData data in Profile.Singleton.CombatUnitDataArray)
			AddUnit(playerTeam, data);
		DeployTeam(playerTeam);

		// Spellbreaker fails if the party holds more than the player.
		KJSingleton<AchievementManager>.Singleton.EventSoloForUnit();

		StartWave(0);
	}

	void Update()
	{
		sequencer.Run(Time.deltaTime);
	}

	#region Units

	/// <summary>
	/// A unit of the team, shown by a new VUnit from the "VUnit" prefab whose button taps it.
	/// </summary>
	Unit AddUnit(Team team, UnitData data)
	{
		Unit unit = new Unit();
		unit.CopyFrom(data);
		unit.Initialize(data.UDID == Profile.PlayerUnitProfile.UID);
		team.Add(unit);

		VUnit vUnit = (Instantiate(Resources.Load("VUnit")) as GameObject).GetComponent<VUnit>();
		vUnit.transform.SetParent(combatScene.unitParent, false);
		vUnit.Initialilze();
		unit.vUnit = vUnit;
		vUnit.Deploy(unit);
		vUnit.button.SetActionDelegate(vUnit.OnTap);
		return unit;
	}

	/// <summary>
	/// The party stands on the left facing right, enemies on the right facing left; each unit walks
	/// in from off screen to its place.
	/// </summary>
	void DeployTeam(Team team)
	{
		int side = team == playerTeam ? -1 : 1;
		for(int i = 0; i < team.unitList.Count; i++)
		{
			VUnit vUnit = team.unitList[i].vUnit;
			Vector2 anchor = new Vector2(side * (200 + 70 * i), 100 - 110 * i);
			vUnit.SetAnchor(anchor, -side);
			vUnit.SetPosition(side * OffscreenX, anchor.y);
			vUnit.MoveToAnchor();
		}
	}

	/// <summary>
	/// Enemies of a wave are at the fight's level.
	/// </summary>
	void StartWave(int index)
	{
		waveIndex = index;
		enemyTeam.unitList.Clear();
		foreach(string id in fight.waveList[index].unitIdList)
			AddUnit(enemyTeam, KJSingleton<UnitPool>.Singleton.DataFor(id, fight.Level));
		DeployTeam(enemyTeam);

		Queue("playerturn", WaveEnterTime, false, c => BeginPlayerTurn());
	}

	#endregion

	#region Turns

	void BeginPlayerTurn()
	{
		actorIndex = -1;
		NextPlayerUnit();
	}

	/// <summary>
	/// The next living party unit acts; after the last one the enemies answer.
	/// </summary>
	void NextPlayerUnit()
	{
		do actorIndex++;
		while(actorIndex < playerTeam.unitList.Count && !playerTeam.unitList[actorIndex].isAlive);

		if(actorIndex >= playerTeam.unitList.Count)
		{
			actorIndex = -1;
			NextEnemy();
			return;
		}

		playerUnit = playerTeam.unitList[actorIndex];
		isPlayerTurn = true;
	}

	/// <summary>
	/// What a button of the ability grid does: the acting unit uses its ability at that index on the
	/// unit tapped, if the ability is ready. A self ability, or one aimed at the other side than the
	/// unit tapped (a heal on an enemy), goes where the unit itself would aim it.
	/// </summary>
	public void OnPickAbility(int index)
	{
		Unit target = combatScene.target;
		if(!isPlayerTurn || target == null || !playerUnit.abilityList[index].IsReady)
			return;

		Ability ability = playerUnit.abilityList[index];
		if(ability.targetType == AbilityData.Target.Self || (ability.targetType == AbilityData.Target.Ally) != (target.team == playerTeam))
			target = playerUnit.PickTarget(ability);

		isPlayerTurn = false;
		combatScene.HideAbilityGrid();
		QueueAbility(playerUnit, ability, target, NextPlayerUnit);
	}

	/// <summary>
	/// Each living enemy uses a ready ability of its choice on the target it picks.
	/// </summary>
	void NextEnemy()
	{
		do actorIndex++;
		while(actorIndex < enemyTeam.unitList.Count && !enemyTeam.unitList[actorIndex].isAlive);

		if(actorIndex >= enemyTeam.unitList.Count)
		{
			BeginPlayerTurn();
			return;
		}

		Unit enemy = enemyTeam.unitList[actorIndex];
		Ability ability = enemy.PickAbility();
		QueueAbility(enemy, ability, enemy.PickTarget(ability), NextEnemy);
	}

	/// <summary>
	/// A melee ability moves in, swings and moves back; the others play where the caster stands.
	/// The ability takes effect during the animation (Ability.Execute from VUnit or the projectile);
	/// afterwards the bars take the new focus, the dead fall and then, unless the fight or the wave
	/// is over, next runs.
	/// </summary>
	void QueueAbility(Unit caster, Ability ability, Unit target, KJ.VoidDelegate next)
	{
		bool isMelee = ability.animationType == AbilityData.AnimationType.Melee && target != caster;
		caster.UseAbility(ability);

		if(isMelee)
			Queue("movein", 0, true, c => caster.vUnit.AnimateMoveIn(ability, target, c));

		Queue("ability", 0, true, c => caster.vUnit.ExecuteAnimation(ability, target, c));

		if(isMelee)
			Queue("moveout", 0, true, c => caster.vUnit.AnimateMoveOut(ability, target, c));

		Queue("resolve", 0, false, c =>
		{
			foreach(Unit unit in AllUnits)
				if(unit.isAlive)
					unit.vUnit.combatBar.SetFC(unit.focus);
			QueueDeaths();
			Queue("next", 0, false, d => { if(!CheckEnd()) next(); });
		});
	}

	List<Unit> AllUnits
	{
		get
		{
			List<Unit> all = new List<Unit>(playerTeam.unitList);
			all.AddRange(enemyTeam.unitList);
			return all;
		}
	}

	/// <summary>
	/// Queues the death of every unit that fell since the last check.
	/// </summary>
	void QueueDeaths()
	{
		foreach(Unit unit in AllUnits)
		{
			if(unit.isAlive || deadList.Contains(unit))
				continue;
			deadList.Add(unit);
			Queue("die", 0, true, c => unit.vUnit.Die(c));
		}
	}

	/// <summary>
	/// Removes the fallen views; with the party down the fight is lost, with the wave down the next
	/// wave comes or the fight is won. False while both sides stand.
	/// </summary>
	bool CheckEnd()
	{
		foreach(Unit unit in deadList)
			if(unit.vUnit.isReadyToBeTerminated && unit.vUnit.gameObject.activeSelf)
				unit.vUnit.Terminate();

		if(playerTeam.IsDefeated)
		{
			EndFight(false);
			return true;
		}
		if(enemyTeam.IsDefeated)
		{
			if(waveIndex + 1 < fight.waveList.Count)
				StartWave(waveIndex + 1);
			else
				EndFight(true);
			return true;
		}
		return false;
	}

	void EndFight(bool won)
	{
		isPlayerTurn = false;
		Profile.Global.wonFight = won;
		KJCore.Singleton.FadeToScene("Victory");
	}

	#endregion

	/// <summary>
	/// Glides the camera back to frame the whole field.
	/// </summary>
	public void ResetCamera()
	{
		KJCamera.MoveCameraTo(Vector2.zero, -1f, PELVODEX.EaseType.InOut, 0.5f);
	}

	void Queue(string name, float delay, bool lockSequence, Action<KJSequenceCommand> action)
	{
		sequencer.Add(new ActionCommand(name, delay, lockSequence, action));
	}

	class ActionCommand : KJSequenceCommand
	{
		Action<KJSequenceCommand> action;

		public ActionCommand(string name, float delay, bool lockSequence, Action<KJSequenceCommand> action)
		{
			this.name = name;
			this.delay = delay;
			this.lockSequence = lockSequence;
			this.action = action;
		}

		public override void Execute()
		{
			action(this);
		}
	}

	/// <summary>
	/// Runs queued commands one at a time: each waits its delay, runs, and holds the queue for as
	/// long as it stays locked.
	/// </summary>
	public class Sequencer
	{
		List<KJSequenceCommand> queue = new List<KJSequenceCommand>();
		KJSequenceCommand current;
		float wait;

		public void Add(KJSequenceCommand command)
		{
			queue.Add(command);
		}

		public void Run(float deltaTime)
		{
			while(true)
			{
				if(current != null)
				{
					if(current.lockSequence)
						return;
					current = null;
				}
				if(queue.Count == 0)
					return;

				wait += deltaTime;
				deltaTime = 0;
				if(wait < queue[0].delay)
					return;

				wait = 0;
				current = queue[0];
				queue.RemoveAt(0);
				current.Execute();
			}
		}
	}
}
