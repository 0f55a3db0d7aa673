/*
 * Core singleton that sets a 60 fps target, keeps the screen awake and owns the persistent
 * transitioner that scene changes go through.
 */
using UnityEngine;
using System;

public class KJCore: KJSingleton<KJCore>
{
    protected override void OnInitialize()
    {
        Application.targetFrameRate = 60;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        KJSingleton<KJCore>.Initialize();      
    }

    /// <summary>
    /// Transitioner.
    /// </summary>
    KJTransitioner _Transitioner;
    public KJTransitioner Transitioner
	{
		get
		{
            return _Transitioner;
		}
		set
		{
            // Assigning renames the transitioner object and keeps it alive across scene loads.
            _Transitioner = value;
            _Transitioner.gameObject.name = "Transitioner";
			UnityEngine.Object.DontDestroyOnLoad(_Transitioner.gameObject);
		}
	}
    
    public void FadeToScene(int sceneId)
    {
		// Only the numeric overload unloads unused assets and resets the cursor before fading.
		Resources.UnloadUnusedAssets();
		Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
        Transitioner.FadeToScene(sceneId);
    }
    public void FadeToScene(string sceneId)
    {
        Transitioner.FadeToScene(sceneId);
    }
    public void FadeFromToScene(string fromScene, string toScene)
    {
        Profile.Singleton.globalManager.previousScene = fromScene;
        FadeToScene(toScene);
    }
}
