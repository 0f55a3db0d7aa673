/*
 * Sets up shared services when a scene starts: on the first run only, it initializes the core,
 * pop-ups and debug settings and creates the persistent transitioner. In every scene it then sets
 * the UI particle parent, refills the object pool and initializes StoryPool. On quit it saves the
 * profile unless the loaded scene is Splash or Load.
 */
using UnityEngine;


public class KJAppStart : MonoBehaviour {
    [SerializeField]
    bool debugMode;

    [SerializeField]
    KJDebug.DebugProfile debugProfile;

    [SerializeField]
    KJTransitioner transitionerPrefab;

    public KJPool.PoolEntry[] poolObjects;

    [SerializeField]
    Transform uiParticleParent;

    void Start()
    {
        if (!KJCore.HasBeenInitialized)
        {
            // Initialize Core Instance..
            KJCore.Initialize(); 
            // well, some necessaries to start up..
            KJPopUp.Singleton.Initialize();
            // Debug
            KJDebug.IsActive = debugMode;
            KJDebug.Singleton.debugProfile = debugProfile;
            KJDebug.Initialize();
            // Transitioner
            GameObject transitionGO = transitionerPrefab != null ? transitionerPrefab.gameObject : Resources.Load("KJTransitioner") as GameObject;
            KJCore.Singleton.Transitioner = Instantiate(transitionGO).GetComponent<KJTransitioner>();
        }

        SetParticleParent();
        InitializePool();
        StoryPool.Initialize();
    }

    void InitializePool()
    {
        KJPool.Singleton.Clear();
        int countPool = 0;
        for (int i = 0; i < poolObjects.Length; i++)
        {
            KJPool.PoolEntry entry = poolObjects[i];
            // Only entries that return a loader are registered with the transitioner, started and
            // counted.
            KJLoader loader = KJPool.Singleton.AddPoolList(entry);
            if (loader != null)
            {
                KJCore.Singleton.Transitioner.AddLoader(loader);
                loader.Start();
                countPool++;
            }
        }

        if (countPool > 0)
        {
            // Once any loader has started, the transitioner is put into its Out state unless it is
            // already there, then told the scene switched.
            if (KJCore.Singleton.Transitioner.fadeState != KJTransitioner.FadeType.Out)
            {
                KJCore.Singleton.Transitioner.SetToOut();
                KJCore.Singleton.Transitioner.OnSceneSwitched();
            }
        }
    }

    void SetParticleParent()
    {
        if (uiParticleParent != null)
        {
            KJUIParticleSystem.Singleton.SetParent(uiParticleParent);
        }
    }

    void OnApplicationQuit()
    {
        if (Application.loadedLevelName == "Splash" || Application.loadedLevelName == "Load")
        {
            return;
        }

        Profile.Singleton.Save();
    }
}
