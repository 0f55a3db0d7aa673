// Stands in for 2D Toolkit's tk2dSprite (and its sprite collection asset); it is not the plug-in. Nothing is drawn:
// the sprite keeps its collection, sprite name, colour and sorting order.
using UnityEngine;

public class tk2dSpriteCollectionData : Object { }

public class tk2dSprite : MonoBehaviour
{
    [SerializeField] tk2dSpriteCollectionData collection;
    [SerializeField] string spriteName;
    [SerializeField] Color _color = Color.white;
    [SerializeField] int sortingOrder;

    public Color color { get { return _color; } set { _color = value; } }
    public int SortingOrder { get { return sortingOrder; } set { sortingOrder = value; } }

    public void SetSprite(tk2dSpriteCollectionData newCollection, string spriteName)
    {
        collection = newCollection;
        this.spriteName = spriteName;
    }
}
