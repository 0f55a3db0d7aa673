/*
 * Plain component holding a comic panel's inspector settings and their defaults; nothing in this
 * class reads them.
 */
using UnityEngine;

public class ComicPanel : MonoBehaviour 
{
    public bool checkForFightStart;
    public string endScene = "Map";
    public string nextComicId = "NULL";
    public float terminateTime = 10f;
    public string audioName = string.Empty;
    public string ambientName = string.Empty;
}
