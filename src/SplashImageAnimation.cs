/*
 * Slides the object from x = -1260 toward x = 0 when it starts.
 */
using UnityEngine;

public class SplashImageAnimation : MonoBehaviour
{
    void Start()
    {
        KJMath.SetX(transform, -1260);

        KJTween.MoveXTo(gameObject, 0,0.65f,null, PELVODEX.EaseType.Out);
    }
}
