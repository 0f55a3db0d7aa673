using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Scene change behind a black screen: the black image fades in, the scene loads, the new scene's
/// pool loaders finish, then the image fades out. KJCore keeps it across scene loads.
/// </summary>
public class KJTransitioner : MonoBehaviour
{
    /// <summary>
    /// None: clear and idle. In: fading to black before the switch. Out: the scene has switched;
    /// the image waits for the loaders, then fades out.
    /// </summary>
    public enum FadeType
    {
        None, In, Out
    }

    public FadeType fadeState = FadeType.None;

    [SerializeField]
    Image fadeImage;

    [SerializeField]
    float fadeTime = 0.3f;

    List<KJLoader> loaders = new List<KJLoader>();
    string sceneName;
    int sceneIndex;
    float alpha;

    void Awake()
    {
        Apply();
        fadeImage.enabled = false;
    }

    public void FadeToScene(int sceneId)
    {
        sceneName = null;
        sceneIndex = sceneId;
        fadeState = FadeType.In;
        Begin();
    }

    public void FadeToScene(string sceneId)
    {
        sceneName = sceneId;
        fadeState = FadeType.In;
        Begin();
    }

    public void AddLoader(KJLoader loader)
    {
        loaders.Add(loader);
    }

    /// <summary>
    /// Covers the screen at once, as after a fade in.
    /// </summary>
    public void SetToOut()
    {
        alpha = 1f;
        fadeState = FadeType.Out;
        fadeImage.enabled = true;
        Apply();
    }

    /// <summary>
    /// Waits for the loaders, then fades out.
    /// </summary>
    public void OnSceneSwitched()
    {
        fadeState = FadeType.Out;
        Begin();
    }

    void Begin()
    {
        fadeImage.enabled = true;
        KJTime.Add(KJTime.TimeSpaceType.System, Run, 0f, 0);
    }

    void Run()
    {
        float step = KJTime.GetTimeSpaceOf(KJTime.TimeSpaceType.System).DeltaTime / fadeTime;
        if (fadeState == FadeType.In)
        {
            alpha = Mathf.Min(1f, alpha + step);
            if (alpha >= 1f)
            {
                SwitchScene();
            }
        }
        else if (loaders.TrueForAll(l => l.isDone))
        {
            alpha = Mathf.Max(0f, alpha - step);
            if (alpha <= 0f)
            {
                fadeState = FadeType.None;
                loaders.Clear();
                KJTime.Remove(Run);
                fadeImage.enabled = false;
            }
        }
        Apply();
    }

    void SwitchScene()
    {
        // The old scene's loaders are dropped; the new scene's KJAppStart adds its own, and this
        // same timer then waits for them.
        loaders.Clear();
        fadeState = FadeType.Out;
        if (sceneName != null)
        {
            SceneManager.LoadScene(sceneName);
        }
        else
        {
            SceneManager.LoadScene(sceneIndex);
        }
    }

    void Apply()
    {
        fadeImage.color = new Color(0f, 0f, 0f, alpha);
    }
}
