using UnityEngine;
using System.Collections.Generic;
using Sonny;

/// <summary>
/// The Combat scene's layout: where units, their bars and the floating texts go, the ability grid
/// the player picks from and the fading trail of a unit's super move.
/// </summary>
public class CombatScene : MonoBehaviour
{
	public Transform unitParent;
	public Transform uiParent;
	public Transform overlayParent;

	[SerializeField] GameObject abilityGrid;
	[SerializeField] KJMenuButton abilityButton;

	/// <summary>The unit the grid's abilities go to; null while the grid is closed.</summary>
	public Unit target;

	List<KJMenuButton> abilityButtons = new List<KJMenuButton>();
	List<tk2dSprite> trails = new List<tk2dSprite>();

	const float TrailFadeSpeed = 2f;

	void Awake()
	{
		abilityButton.gameObject.SetActive(false);
		abilityGrid.SetActive(false);
	}

	/// <summary>
	/// Bars stay hidden while the player is choosing from the grid.
	/// </summary>
	public bool IsUnitLocked
	{
		get { return abilityGrid.activeSelf; }
	}

	/// <summary>
	/// One button per ability of the caster, three to a row, locked while the ability is not ready;
	/// a button picks its ability through CombatController.OnPickAbility.
	/// </summary>
	public void ShowAbilityGrid(Unit caster, Unit target)
	{
		this.target = target;

		foreach(KJMenuButton b in abilityButtons)
		{
			Destroy(b.gameObject);
		}
		abilityButtons.Clear();

		for(int i = 0; i < caster.abilityList.Count; i++)
		{
			int index = i;
			KJMenuButton button = Instantiate(abilityButton.gameObject).GetComponent<KJMenuButton>();
			button.transform.SetParent(abilityGrid.transform, false);
			button.gameObject.SetActive(true);
			button.transform.localPosition = new Vector3((i % 3 - 1) * 170, -(i / 3) * 60, 0);
			button.label = caster.abilityList[i].data.name;
			button.Calibrate();
			button.ButtonCore.isLocked = !caster.abilityList[i].IsReady;
			button.ButtonCore.SetActionDelegate(() => CombatController.Singleton.OnPickAbility(index));
			abilityButtons.Add(button);
		}

		abilityGrid.SetActive(true);
	}

	public void HideAbilityGrid()
	{
		this.target = null;
		abilityGrid.SetActive(false);
	}

	/// <summary>
	/// Leaves a half-transparent copy of the unit's image, tinted with the element, that fades out.
	/// </summary>
	public void DeployUnitTrail(float x, float y, string icon, bool isFlipped, Element element)
	{
		GameObject trail = new GameObject("Trail");
		trail.transform.SetParent(unitParent, false);
		trail.transform.localPosition = new Vector3(x, y, 0);
		trail.transform.localScale = new Vector3(isFlipped ? -1 : 1, 1, 1);

		tk2dSprite sprite = trail.AddComponent<tk2dSprite>();
		KJRender.SetSprite(sprite, icon, "Unit");
		Color color = NumberPopper.ElementColor(element);
		color.a = 0.5f;
		sprite.color = color;
		trails.Add(sprite);
	}

	void Update()
	{
		for(int i = trails.Count - 1; i >= 0; i--)
		{
			Color color = trails[i].color;
			color.a -= Time.deltaTime * TrailFadeSpeed;
			if(color.a > 0)
			{
				trails[i].color = color;
			}
			else
			{
				Destroy(trails[i].gameObject);
				trails.RemoveAt(i);
			}
		}
	}
}
