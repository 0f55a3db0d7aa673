using UnityEngine;

/// <summary>
/// Pooled shot of a ranged ability: flies from the caster to the target, applies the ability on
/// impact, unlocks the sequencer command it was handed and goes back to the pool.
/// </summary>
public class Projectile : MonoBehaviour
{
	[SerializeField] tk2dSprite sprite;

	VUnit target;
	Ability ability;
	KJSequenceCommand seqCom;
	Vector3 start;
	Vector3 end;
	float time;

	const float FlightTime = 0.4f;

	public void Deploy(VUnit caster, VUnit target, Ability ability, KJSequenceCommand seqCom)
	{
		this.target = target;
		this.ability = ability;
		this.seqCom = seqCom;

		// Flies between the bodies of the two units, in the space the units stand in.
		transform.parent = caster.transform.parent;
		transform.localScale = new Vector3(caster.dir, 1, 1);
		start = new Vector3(caster.x + caster.xUnitOffset * caster.dir, caster.y + caster.yUnitOffset, 0);
		end = new Vector3(target.x + target.xUnitOffset * target.dir, target.y + target.yUnitOffset, 0);
		sprite.color = NumberPopper.ElementColor(ability.element);
		time = 0;
		transform.localPosition = start;
	}

	void Update()
	{
		time += Time.deltaTime;
		transform.localPosition = Vector3.Lerp(start, end, Mathf.Clamp01(time / FlightTime));

		if(time >= FlightTime)
		{
			gameObject.SetActive(false);
			ability.Execute(target.unit);
			seqCom.Unlock();
		}
	}
}
