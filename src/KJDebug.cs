using UnityEngine;

/// <summary>
/// Debug switch of the run: when the start scene's KJAppStart is in debug mode, its debug profile
/// is handed to DebugProfile.
/// </summary>
public class KJDebug : KJSingleton<KJDebug>
{
    [System.Serializable]
    public class DebugProfile
    {
        public bool isEnable;
        public int zone;
        public int fight;
        public bool disableTutorial;
    }

    public static bool IsActive;

    public DebugProfile debugProfile;

    public static new void Initialize()
    {
        DebugProfile d = Singleton.debugProfile;
        if (!IsActive || d == null)
        {
            return;
        }

        global::DebugProfile.isEnable = d.isEnable;
        global::DebugProfile.zone = d.zone;
        global::DebugProfile.fight = d.fight;
        global::DebugProfile.disableTutorial = d.disableTutorial;
    }
}
