/*
 * Builds the zone map screen from the shared profile when the scene starts. It records this scene
 * as the save point and fills in the zone name, background layers and progress bar. It starts the
 * zone's music, then locks menu buttons and shows notification badges according to how far the
 * player has progressed. The story tag fades in through KJTime callbacks: SetStoryTag arms a
 * delayed start, StartTagProcess registers a repeating fade, and RunStoryTag raises the shared
 * alpha until it reaches 1 and then unregisters itself.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MapScene : MonoBehaviour
{
	[SerializeField]
	private Text zoneText;

	[SerializeField]
	private KJBar zoneBar;

	[SerializeField]
	private Image zoneBG;

	[SerializeField]
	private Image zoneSky;

	[SerializeField]
	private Image zoneMid;

	[SerializeField]
	private KJButtonCore itemButton;

	[SerializeField]
	private KJButtonCore partyButton;

	[SerializeField]
	private KJButtonCore shopButton;

	[SerializeField]
	private KJButtonCore mapButton;

	[SerializeField]
	private KJButtonCore trainingButton;

	[SerializeField]
	private KJButtonCore skillButton;

	[SerializeField]
	private Text skillNotif;

	[SerializeField]
	private Text itemNotif;

	[SerializeField]
	private GameObject skillNotifHolder;

	[SerializeField]
	private GameObject trainNotifHolder;

	[SerializeField]
	private GameObject itemNotifHolder;

	[SerializeField]
	private GameObject shopNotifHolder;

	[SerializeField]
	private Text storyTag;

	[SerializeField]
	private Image storyPlate;

	/// <summary>
	/// Alpha gained per second during the story-tag fade; at 0.35, going from 0 to fully opaque
	/// takes about 2.9 seconds.
	/// </summary>
	private const float ALPHA_SPEED = 0.35f;

	/// <summary>
	/// Starts at 0 and is only ever increased, by RunStoryTag.
	/// </summary>
	private float alpha;

	private bool isNotShowingTag = true;

	[SerializeField]
	private Sprite _lockGraphic;

	[SerializeField]
	private GameObject cheater;

	private bool isCheaterShowing;

	private void Start()
	{
		Profile.Singleton.saveScene = "Map";
		Profile.Singleton.Save();
		Resources.UnloadUnusedAssets();
		zoneText.text = Profile.Singleton.Zone.name;
		zoneBar.SetValue(0f, true);
		// One bar segment per fight in the zone.
		zoneBar.SetSegments(Profile.Singleton.Zone.fightList.Count);
		zoneBG.sprite = Resources.Load<Sprite>("Environment/" + Profile.Singleton.Zone.GroundIcon);
		zoneSky.sprite = Resources.Load<Sprite>("Environment/" + Profile.Singleton.Zone.SkyIcon);
		// An empty MidIcon means the zone has no middle layer, so the image is hidden rather than
		// left showing whatever sprite it already had.
		if (Profile.Singleton.Zone.MidIcon != string.Empty)
		{
			zoneMid.sprite = Resources.Load<Sprite>("Environment/" + Profile.Singleton.Zone.MidIcon);
		}
		else
		{
			zoneMid.gameObject.SetActive(false);
		}
		if (Profile.Singleton.HasClearedZone)
		{
			this.zoneBar.SetValue(1f, false);
		}
		else
		{
			// Progress is the highest reached fight over the zone's fight count, e.g. fightMaxId 3
			// of 6 fights gives 0.5; the float cast keeps this from becoming integer division,
			// which would give 0.
			this.zoneBar.SetValue((float)Profile.Singleton.fightMaxId / Profile.Singleton.Zone.fightList.Count, false);
		}
		this.storyTag.gameObject.SetActive(false);
		this.storyPlate.gameObject.SetActive(false);
		KJCanary.Singleton.PlayMapMusic();
		KJCanary.Singleton.StopBGMusic();
		// Music track numbers are offset by one from the zone index, so zone 0 plays track 1.
		KJCanary.Singleton.PlayBGMusic(1 + Profile.Singleton.zoneId);
		SetMenuButtons();
	}

	public void ShowStoryTag()
	{
	}

	private void SetStoryTag(string tag)
	{
		this.storyTag.gameObject.SetActive(true);
		this.storyPlate.gameObject.SetActive(true);
		this.storyTag.color = new Color(1f, 1f, 1f, 0f);
		this.storyPlate.color = new Color(0f, 0f, 0f, 0f);
		this.storyTag.text = tag;
		// StartTagProcess runs once after 2 seconds; until then the tag and plate are active but
		// fully transparent.
		KJTime.Add(this.StartTagProcess, 2f, 1);
	}

	private void StartTagProcess()
	{
		this.isNotShowingTag = false;
		// Registered with no delay and no count, so RunStoryTag keeps being called until it
		// removes itself.
		KJTime.Add(this.RunStoryTag, 0f, 0);
	}

	private void RunStoryTag()
	{
		this.alpha = this.alpha + Time.deltaTime * ALPHA_SPEED;
		this.storyTag.color = new Color(1f, 1f, 1f, this.alpha);
		// The plate tops out at 0.45 alpha when the tag becomes fully opaque.
		this.storyPlate.color = new Color(0f, 0f, 0f, this.alpha * 0.45f);
		if (alpha >= 1f)
		{
			KJTime.Remove(RunStoryTag);
		}
	}

	private Sprite LockGraphic
	{
		get
		{
			// Falls back to loading the sprite from Resources when none was assigned in the
			// inspector; the result is cached in the field.
			if (this._lockGraphic == null)
			{
				this._lockGraphic = Resources.Load<Sprite>("bLock");
			}
			return this._lockGraphic;
		}
	}

	private void SetMenuButtons()
	{
		// Item and shop stay locked only in the first zone, before fight 3 is reached.
		if (Profile.Singleton.zoneMaxId == 0 && Profile.Singleton.fightMaxId < 3)
		{
			LockButton(this.itemButton);
			LockButton(this.shopButton);
		}
		if (Profile.Singleton.zoneMaxId < 1)
		{
			LockButton(this.mapButton);
			LockButton(this.trainingButton);
		}

		// The training badge appears only after the first zone, with at least one star and a
		// losing streak of 3 or more.
		this.trainNotifHolder.SetActive(Profile.Singleton.zoneMaxId > 0 && Profile.Singleton.Star > 0 && Profile.Singleton.losingStreak > 2);

		if (Profile.Singleton.zoneMaxId <= 1)
		{
			// Party is locked while zoneMaxId is 0, and in zone 1 until fightMaxId reaches 2; it
			// unlocks once zoneMaxId exceeds 1.
			if (Profile.Singleton.zoneMaxId != 1 || Profile.Singleton.fightMaxId <= 1)
			{
				LockButton(this.partyButton);
			}
		}
		if (Profile.Singleton.unitManager.Player.level == 1)
		{
			LockButton(this.skillButton);
		}
		if (Profile.Singleton.abilityPoints == 0)
		{
			this.skillNotifHolder.SetActive(false);
		}
		else
		{
			this.skillNotif.text = Profile.Singleton.abilityPoints.ToString();
		}
		int newItems = Profile.Singleton.itemManager.NewItems;
		if (newItems > 0)
		{
			this.itemNotif.text = newItems.ToString();
		}
		else
		{
			this.itemNotifHolder.SetActive(false);
		}
		this.shopNotifHolder.SetActive(NewShop);
	}

	private bool NewShop
	{
		get
		{
			// The shop badge shows only when viewing the furthest zone reached, beyond the first,
			// while newShop is set; MenuScene repeats this condition, so the two must stay in
			// step.
			return Profile.Singleton.zoneMaxId > 0 && Profile.Singleton.zoneId == Profile.Singleton.zoneMaxId && Profile.Singleton.newShop;
		}
	}

	private void LockButton(KJButtonCore button)
	{
		button.enabled = false;
		// Index 1 is the second active Image found on the button object or its children, so this
		// depends on the prefab's hierarchy order; a button with fewer than two active Images
		// throws here.
		button.gameObject.GetComponentsInChildren<Image>(false)[1].sprite = this.LockGraphic;
	}

	public void OnToogleCheat()
	{
	}
}
