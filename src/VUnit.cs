/*
 * Draws one combat Unit on screen and runs its attack animations, status text, health bar and
 * death effect in step with the combat sequencer. Initialilze runs once to build the tween
 * managers and a VCombatBar; Deploy then binds a Unit and can be called again to reuse the view.
 * Each animation keeps the KJSequenceCommand it was given and calls Unlock on it when its tween
 * chain ends. Buff text is queued as sequencer commands, and the matching entries in seqComList
 * are unlocked oldest first as each popup finishes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Sonny;

public class VUnit : KJCameraSubject
{
	[SerializeField] GameObject combatBarPrefab;
	[SerializeField] GameObject unitHolder;
	[SerializeField] tk2dSprite sprite;
	[SerializeField] tk2dSprite shadow;

	[SerializeField] public VUnitEffect unitEffect;

	/// <summary>
	/// Text commands waiting to be shown, oldest first. OnTextDisplayComplete unlocks and removes
	/// index 0.
	/// </summary>
	List<KJSequenceCommand> seqComList = new List<KJSequenceCommand>();

	public VCombatBar combatBar;
	public Unit unit;
	public KJButtonCore button;
	public bool isReadyToBeTerminated = false;

	Vector2 anchorPosition;
	public int dir = 1;
	
	KJTweenManager colorTM;
	KJTweenManager shakeTM;
	KJTweenManager moveTM;

	/// <summary>
	/// Command of the current attack or move animation; it is unlocked when that animation
	/// finishes.
	/// </summary>
	KJSequenceCommand seqCom;
	string icon;
	bool hasBeenInit = false;
	public float yUnitOffset;
	public float xUnitOffset;
	
	/// <summary>
	/// Guarded by hasBeenInit, so repeated calls do nothing. It must run before ModifyHP,
	/// TakeDamage, ShowBar or HideBar, which use combatBar without a null check.
	/// </summary>
	public void Initialilze()
	{	
		if(hasBeenInit)
			return;
		
		hasBeenInit = true;
	
		colorTM = new KJTweenManager();
		shakeTM = new KJTweenManager();
		moveTM = new KJTweenManager();		
	
		this.combatBar = Instantiate(this.combatBarPrefab).GetComponent<VCombatBar>();
		this.combatBar.transform.parent = CombatController.Singleton.combatScene.uiParent;
		this.combatBar.transform.localScale = Vector3.one;
		this.combatBar.vUnit = this;
		this.combatBar.SetFC(0, true);
	}

	public void Deploy(Unit unit)
	{
		// Clearing seqComList drops text commands left from a previous deployment, so index 0 in
		// OnTextDisplayComplete belongs to this unit.
		this.unitEffect.Reset();
		seqComList.Clear();
		this.unit = unit;
		this.Color = new Color(0,0,0,1);
		this.isReadyToBeTerminated = false;

		if(this.combatBar != null)
		{
			if(unit.team != CombatController.Singleton.playerTeam)
				this.combatBar.SetBarRed();

			this.combatBar.SetHP(unit.HP.Percent, true);
			this.combatBar.SetFC(unit.focus, true);
			
			// Units without evo hide that bar; units with it start at 0 EP.
			if(unit.canUseEvo)
			{
				this.combatBar.ShowEvoBar();
				this.combatBar.SetEP(0, true);
			}
			else
				this.combatBar.HideEvoBar();
		}
		
		SetGraphic(unit.icon);
	}

	
	void SetGraphic(string icon)
	{
		this.icon = icon;
		KJRender.SetSprite(sprite, icon, "Unit");

		// The offsets move the sprite child, not the unit's own x and y. They are kept so RunTrail
		// can place afterimages where the sprite is drawn.
		this.yUnitOffset = unit.GetOffsetY();
		this.xUnitOffset = unit.xGraphicOffset;

		KJMath.SetY(sprite.transform, this.yUnitOffset);
		KJMath.SetX(sprite.transform, this.xUnitOffset);
		
		KJRender.SetSprite(shadow, "Shadow", "Unit");
	}

	public void OnTap()
	{
		// Taps outside the player's turn are ignored.
		if( CombatController.Singleton.IsPlayerTurn )
		{
			KJCanary.PlaySoundEffect("NormalClick");
			CombatController.Singleton.playerUnit.CalibrateForTarget(this.unit);
			
			CombatController.Singleton.combatScene.ShowAbilityGrid(CombatController.Singleton.playerUnit, this.unit);
		}
	}

	public void OnHold()
	{
	}

	public void ShowBar()
	{
		if(!CombatController.Singleton.combatScene.IsUnitLocked)
			this.combatBar.Show();
	}
	
	public void HideBar(bool instant = false)
	{
		this.combatBar.Hide(instant);
	}
		
	public void ModifyHP(float power, Element element, bool critical = false)
	{
		// Zero power shows nothing. Negative power is a heal: the sign is flipped for display, so
		// -12.6 shows as a heal-coloured 13.
		if(power == 0)
			return;
		
		bool isHeal = false;
		if(power < 0)
		{
			isHeal = true;
			power = -power;
		}
		
		NumberPopper numberPopper = KJPool.GetNew<NumberPopper>();
		
		if(isHeal)
			numberPopper.SetHealColor();
		else
			numberPopper.SetColor(element);

		numberPopper.animateTime = 1.0f;
		numberPopper.transform.parent = CombatController.Singleton.combatScene.overlayParent;
		numberPopper.Deploy(Mathf.RoundToInt(power), RandomDeployPosition, critical);
		
		// Reads unit.HP.Percent, so the unit's HP must already hold the new value.
		this.combatBar.SetHP(unit.HP.Percent);
	}
	
	public void TakeDamage(float power, Element element)
	{

		KJCamera.Shake(30, KJCamera.ShakeAxis.Y, 0.95f, 0.85f);
				
		this.combatBar.SetHP(unit.HP.Percent);

		ShowText( Mathf.RoundToInt(power).ToString(), element );
	}
	
	public void Miss(Element element)
	{
		ShowText("Miss", element);
	}
	
	/// <summary>
	/// Picks a point from a circle of radius 30 with y halved, giving up to 30 units of horizontal
	/// and 15 units of vertical spread around the unit.
	/// </summary>
	Vector2 RandomDeployPosition { get { Vector2 v = UnityEngine.Random.insideUnitCircle * 30.0f; v.y *= 0.5f; return new Vector2(this.x, this.y) + v;} }
	Vector2 BottomDeployPosition { get { Vector2 v = new Vector2(this.x, this.y); v.y -= 80; return v;} }

	public void ShowText(string text, Element element)
	{
		NumberPopper numberPopper = KJPool.GetNew<NumberPopper>();
		numberPopper.SetColor(element);
		numberPopper.transform.parent = CombatController.Singleton.combatScene.overlayParent;
		numberPopper.Deploy(text, RandomDeployPosition);
	}
	
	/// <summary>
	/// Stored because the text is shown later, when the sequencer reaches its command. A later
	/// ShowBuffText call before then overwrites it.
	/// </summary>
	bool shouldMoveCamera = true;

	public void ShowBuffText(string text, string details, Element element, bool shouldMoveCamera = true)
	{
		if(!unit.isAlive)
			return;

		this.shouldMoveCamera = shouldMoveCamera;

		StatusTextCommand seqCom = new StatusTextCommand(text, details, element, DisplayTextActual);
		seqCom.delay = 0.05f;
		seqCom.lockSequence = true;
		seqCom.name = "showbufftext";
		CombatController.Singleton.sequencer.Add( seqCom );

		// Kept so OnTextDisplayComplete can call Unlock on this command once its popup ends.
		seqComList.Add( seqCom );
	}

	void DisplayTextActual(string text, string details, Element element)
	{
		// If the unit died after queuing, the command is still unlocked and removed from
		// seqComList.
		if(unit.isAlive)
			DisplayTextOrMoveCamera(text, details, element);
		else
			OnTextDisplayComplete();
	}



	void DisplayTextOrMoveCamera(string text, string details, Element element)
	{
		NumberPopper numberPopper = KJPool.GetNew<NumberPopper>();
		
		// If the camera is more than 300 units from the lock position, it pans over 1.2 s and the
		// popup lives 1.7 s, so it outlasts the pan. Otherwise the popup lives 0.7 s.
		if( this.shouldMoveCamera && Vector2.Distance( KJCamera.Singleton.cameraPosition, this.CameraLockPosition) > 300 )
		{
			KJCamera.MoveCameraTo( this.CameraLockPosition, -1f, PELVODEX.EaseType.InOut, 1.2f);
			numberPopper.animateTime = 1.7f;
		}
		else
		{
			numberPopper.animateTime = 0.7f;
		}
		
		numberPopper.SetColor(element);
		numberPopper.transform.parent = CombatController.Singleton.combatScene.overlayParent;
		numberPopper.DeployBottomText(text, details, BottomDeployPosition, OnTextDisplayComplete);
	}

	void OnTextDisplayComplete()
	{
		// Unlocks the oldest queued command, so popups must finish in the order ShowBuffText
		// queued them.
		seqComList[0].Unlock();
		seqComList.RemoveAt(0);
	}

	public void ShowResist(Element element)
	{
		ShowBuffText("Resist!", string.Empty, element);
	}

	public void SetAnchor(Vector2 anchor, int direction)
	{
		this.anchorPosition = anchor;
		this.dir = direction;
		// Only -1 sets isFlipped; a direction of 1 leaves any earlier flip unchanged.
		if(this.dir == -1)
			this.isFlipped = true;
	}
	
	public void SetPosition(float x, float y)
	{
		this.x = x;
		this.y = y;
		Project();
		// Repositioning hides the bar instantly. MoveToAnchor shows it again after its tween.
		HideBar(true);
	}

	public override void Project ()
	{
		base.Project ();
		// Lower y draws in front: y 200 gives order 80, and y 350 gives 65.
		this.sprite.SortingOrder = Mathf.FloorToInt((1000 - y) * 0.1f);
	}
	
	public void MoveToAnchor()
	{
		// If the unit is already at the anchor, there is no tween and ShowBar is not called.
		if(!(this.x == anchorPosition.x && this.y == anchorPosition.y))
		{
			float tweenTime = 1f;
			this.moveTM.Run(
			        KJTween.MoveTo(this, this.anchorPosition, tweenTime)
			);
			KJTime.Add(OnMoveToAnchor, tweenTime);
		}
	}
	
	void OnMoveToAnchor()
	{
		this.ShowBar();
	}
	
	Ability animateAbility;
	Unit animateTarget;
	
	public void ExecuteAnimation(Ability ability, Unit target, KJSequenceCommand seqCom)
	{
		SetSequenceVars(ability, target, seqCom);
		
		// A unit targeting itself always uses the shock animation, whatever the ability's type.
		if(target == this.unit)
		{
			AnimateShock();
			return;
		}
	
		switch(ability.animationType)
		{
			case AbilityData.AnimationType.Melee: 		AnimateMelee(); break;
			case AbilityData.AnimationType.Projectile: 	AnimateProjectile(ability.projectileSound); break;
			case AbilityData.AnimationType.Shock: 		AnimateShock(); break;
				
		}
	}
	
	float swingSize;

	void AnimateShock()
	{
		this.swingSize = 60;
		Ani_BackSwing();
	}
	
	void AnimateProjectile(AbilityData.ProjectileSoundType sound)
	{
		KJCanary.PlaySoundEffect(sound.ToString());

		Projectile p = KJPool.GetNew<Projectile>();
		// The projectile receives seqCom; this method does not unlock it.
		p.Deploy(this, animateTarget.vUnit, animateAbility, seqCom);
	}

	void AnimateMelee()
	{
		this.swingSize = 140f;
		Ani_BackSwing();
	}
	
	void SetSequenceVars(Ability ability, Unit target, KJSequenceCommand seqCom)
	{
		this.seqCom = seqCom;
		this.animateAbility = ability;
		this.animateTarget = target;
	}
	
	public void AnimateMoveIn(Ability ability, Unit target, KJSequenceCommand seqCom)
	{
		SetSequenceVars(ability, target, seqCom);
		// Stops 70% of the way toward the target, and the tween's end callback unlocks seqCom.
		Vector3 point = Vector3.Lerp(this.Position, target.vUnit.Position, 0.7f);
		moveTM.Run( KJTween.MoveTo(this, point, 0.35f, seqCom.Unlock, PELVODEX.EaseType.Out) );
		
		if(unit.ability.isSuper)
			StartTrail();
		
	}
	
	public void AnimateMoveOut(Ability ability, Unit target, KJSequenceCommand seqCom)
	{
		SetSequenceVars(ability, target, seqCom);
		moveTM.Run( KJTween.MoveTo(this, this.anchorPosition, 0.35f, OnMoveDone, PELVODEX.EaseType.Out) );
		
		CombatController.Singleton.ResetCamera();
	}
	
	void Ani_BackSwing()
	{
		if(unit.isAlive)
		{
			// Moves back by half of swingSize against dir. Ani_FrontSwing then jumps forward by
			// the full size and tweens back by half, ending where the unit started. For melee with
			// dir 1 from x 0: 0 to -70, jump to 70, back to 0.
			moveTM.Run( KJTween.MoveXBy(this, this.swingSize * 0.5f * -this.dir, 0.15f, Ani_FrontSwing, PELVODEX.EaseType.Out) );
		}
		else
		{
			// If the unit died before swinging, the ability is skipped and the command is simply
			// unlocked.
			Ani_Done();
		}
	}	// end of Ani_BackSwing()
	
	void Ani_FrontSwing()
	{
		// The ability takes effect at the forward jump, between the two tweens.
		this.animateAbility.Execute(animateTarget);
		this.x += this.swingSize * this.dir;
		moveTM.Run( KJTween.MoveXBy(this, this.swingSize * 0.5f * -this.dir, 0.35f, Ani_Done, PELVODEX.EaseType.Out) );
	}
	
	void Ani_Done()
	{
		seqCom.Unlock();
	}

	void OnMoveDone()
	{
		if(unit.ability.isSuper)
			EndTrail();
		
		seqCom.Unlock();
	}

	void StartTrail()
	{
		KJTime.Add( RunTrail, 0f, 0 );
	}
	
	void EndTrail()
	{
		KJTime.Remove( RunTrail );
	}

	Vector2 previousTrailLocation;
	void RunTrail()
	{
		Vector2 v = new Vector2(this.x, this.y);
		
		// Spawns an afterimage only when the unit has moved since the last call. The x offset is
		// mirrored by dir to match the flipped sprite.
		if(previousTrailLocation != v)
		{
			CombatController.Singleton.combatScene.DeployUnitTrail(this.x + this.xUnitOffset * this.dir, this.y + this.yUnitOffset, this.icon, this.isFlipped, unit.ability.element);
			previousTrailLocation = v;
		}
			
	}

	KJSequenceCommand deathSeqCom;
	
	public void Die(KJSequenceCommand seqCom)
	{
		KJCanary.PlaySoundEffect(this.unit.soundDeath.ToString());
		KJCanary.PlaySoundEffect("Death");
		
		CombatController.Singleton.ResetCamera();
		this.Color = new Color(1, 0, 0, 1);
		
		// The bar shrinks in 0.25 s while the unit fades to transparent red over 1 s. OnDie is
		// scheduled at the same 1 s.
		KJTween.ScaleTo(this.combatBar.gameObject, 0, 0.25f);
		this.unitEffect.SetEffect(EffectPool.BuffEffectType.None);
		colorTM.Run( KJTween.ColorTo(this, new Color(1, 0, 0, 0), 1f) );
		shakeTM.Run( KJTween.Shake(this, 80, 50, 0.90f, PELVODEX.Axis.X) );
		
		KJTime.Add( OnDie, 1f );
		this.deathSeqCom = seqCom;
	}
	
	void OnDie()
	{
		// Null when Die got no command; the view is still marked for termination.
		if(this.deathSeqCom != null)
		{
			this.deathSeqCom.Unlock();
		}
		
		this.isReadyToBeTerminated = true;
	}
	
	public void TakeHit()
	{
		KJCanary.PlaySoundEffect(unit.soundHit.ToString());
		this.unitEffect.FlashHit(this.hit_color);
		shakeTM.Run( KJTween.Shake(this, 40, 40, 0.8f, PELVODEX.Axis.X) );
	}

	Color hit_color = new Color(0.4f, 0.15f, 0.05f, 1f);
	Color heal_color = new Color(0.1f, 0.4f, 0f, 1f);
	Color shadowColor = new Color(0,0,0,1);

	public void TakeHeal()
	{
		this.unitEffect.FlashHit(this.heal_color);
	}
	
	protected override void SetColor()
	{
		// Shadow alpha is a quarter of the unit's alpha, so the shadow fades along with the unit
		// during Die.
		this.shadowColor.a = this._Color.a * 0.25f;
		this.sprite.color = this._Color;
		this.shadow.color = this.shadowColor;
	}
	
	public Vector2 CameraLockPosition
	{ 
		get
		{
			// Halves x and scales y by 0.65, so position (400, 200) locks the camera at (200,
			// 130).
			Vector2 v = Position;
			v.x *= 0.5f;
			v.y *= 0.65f;
			return v;
		} 
	}
	
	public override void Terminate ()
	{
		this.Deactivate();
	}
	
	#region Overrides

	protected override void OnActivate()
	{
		// Shows the bar again on reactivation, provided Initialilze has created it.
		if(combatBar != null)
		this.combatBar.gameObject.SetActive(true);
	}
	
	protected override void OnDeactivate()
	{
		this.combatBar.gameObject.SetActive(false);
	}
	
	#endregion
}
