/*
 * Runs the title screen: a black overlay fades out, music and a particle emitter start, and the
 * resolution is applied from stored settings or a 1024x576 windowed default. Presses are ignored
 * for the first 0.2 seconds. A press then flashes the background, darkens it each frame, and moves
 * on after 0.65 seconds. The next scene is the load screen if any of three save slots holds data;
 * otherwise the profile loads straight into the next fight.
 */
using UnityEngine;

using UnityEngine.UI;


public class SplashScene : KJObject
{
	[SerializeField]
	private Text tabtostart;

	[SerializeField]
	private Text version;

	[SerializeField]
	private Image bgImage;

	[SerializeField]
	private Image blacker;

	[SerializeField]
	private Color splashColor;

	[SerializeField]
	private GameObject particleHolder;

	private bool readyToPress;

	private float animateColor;

	private const int maxWidth = 1024;

	private const int maxHeight = 576;

	private const int appID = 586750;

	private float direction = 1f;

	private float bAlpha = 1f;

	private static bool isRunForFirstTime = true;

	private void Start ()
	{
		blacker.color = new Color (0f, 0f, 0f, bAlpha);
		KJCanary.PlayRenderedMusic ("Overworld2");

		version.text = Profile.version;
		KJTime.Add (this.SetReady, 0.2f, 1);

		this.StartEmitter ();

		DataController.LoadAchievementsFromCloud ();
		// Only a stored width and height that are both positive count as a custom resolution.
		if (KJSingleton<AchievementManager>.Singleton.screenWidth > 0 && KJSingleton<AchievementManager>.Singleton.screenHeight > 0)
		{
			Screen.SetResolution (KJSingleton<AchievementManager>.Singleton.screenWidth, KJSingleton<AchievementManager>.Singleton.screenHeight, KJSingleton<AchievementManager>.Singleton.fullScreen);
			Debug.Log ("Set custom " + KJSingleton<AchievementManager>.Singleton.screenWidth);
		}
		else
		{
			Screen.SetResolution (SplashScene.maxWidth, SplashScene.maxHeight, false);
		}

		Debug.Log ("current is " + Screen.width + "    " +  KJSingleton<AchievementManager>.Singleton.screenWidth);
	}

	private void Update ()
	{
		if (this.bAlpha > 0f)
		{
			// At 0.5 per second, the overlay goes from fully black to clear in about two seconds.
			this.bAlpha = this.bAlpha - Time.deltaTime * 0.5f;
			blacker.color = new Color (0f, 0f, 0f, this.bAlpha);
		}
	}

	private void StartEmitter ()
	{
		KJEmitter newEmitter = KJUIParticleSystem.Singleton.GetNewEmitter ();
		if (this.particleHolder.transform != null)
		{
			KJUIParticleSystem.Singleton.SetParent (this.particleHolder.transform);
			int emissionRate = 30;
			float maxPower = 500f;
			float radius = 400f;
			float minLife = 1.5f;
			float maxLife = 6f;
			float size = 0.35f;
			KJEmitterData data = new KJEmitterData ();
			data.SetEmissionRate (emissionRate);
			data.SetRadius (radius);
			data.SetPower (50f, maxPower);
			data.SetDecay (minLife, maxLife);
			data.SetSize (size, 0f);
			data.SetDirection (4.3982296f, -1f);
			newEmitter.SetEmitterData (data);
			newEmitter.Start ();
		}
	}

	private void SetReady ()
	{
		this.readyToPress = true;
	}


    public void GoToStoryTest()
    {
        KJSingleton<KJCore>.Singleton.FadeToScene("StoryTest");
    }

	public void OnPress ()
	{

		if (this.readyToPress)
		{
			KJCanary.PlaySoundEffect ("startgameclick", false);
			this.bgImage.color = this.splashColor;
			// Reapplies the flash colour after 0.1 seconds, because RunSplashDown starts darkening
			// it on the very next frame.
			KJTime.Add (this.SecondSplash, 0.1f, 1);
			KJTime.Add (this.RunSplashDown, 0f, 0);
			KJTime.Add (this.GoToNextScene, 0.65f, 1);
			// Cleared so repeated taps cannot schedule a second transition.
			this.readyToPress = false;
		}
	}

	private void SecondSplash ()
	{
		this.bgImage.color = this.splashColor;
	}

	private void RunSplashDown ()
	{
		// Each frame moves 12.5% of the remaining way toward black, so the colour approaches black
		// geometrically rather than reaching it at a fixed time.
		this.bgImage.color = Color.Lerp(this.bgImage.color, Color.black, 0.125f);
	}

	public void GoToNextScene ()
	{
		if (this.hasData())
		{
			KJSingleton<KJCore>.Singleton.FadeToScene("Load");
		}
		else
		{
			Profile.Singleton.LoadToNextFight();
		}
	}

	private bool hasData ()
	{
		// Checks the slots with UDIDs SN1_, SN2_ and SN3_ in order, stopping at the first whose
		// preview reports hasData equal to 1.
		Profile[] profiles = new Profile[3];
		for (int i = 0; i < profiles.Length; i++)
		{
			profiles[i] = new Profile();
			profiles[i].Initialize();
			profiles[i].UDID = "SN" + (i + 1) + "_";
			DataController.LoadPreview(profiles[i]);
			if (profiles[i].hasData == 1)
			{
				return true;
			}
		}
		return false;
	}

	public void Exit ()
	{
		Application.Quit ();
	}

	public void VideoSettings ()
	{
		ScreenPopup.Deploy();
	}
}
