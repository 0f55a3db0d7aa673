// Stands in for 2D Toolkit's tk2dSprite (and its sprite collection asset); it is not the plug-in. Nothing is drawn:
// the sprite keeps its collection, sprite name, colour, scale and sorting order.
using UnityEngine;

public class tk2dSpriteCollectionData : Object { }

public class tk2dSpriteDefinition
{
    public string name;
}

public class tk2dSprite : MonoBehaviour
{
    [SerializeField] tk2dSpriteCollectionData collection;
    [SerializeField] string spriteName;
    [SerializeField] Color _color = Color.white;
    [SerializeField] Vector3 _scale = Vector3.one;
    [SerializeField] int sortingOrder;

    public tk2dSpriteCollectionData Collection { get { return collection; } }
    public tk2dSpriteDefinition CurrentSprite { get { return spriteName == null ? null : new tk2dSpriteDefinition { name = spriteName }; } }
    public Color color { get { return _color; } set { _color = value; } }
    public Vector3 scale { get { return _scale; } set { _scale = value; } }
    public int SortingOrder { get { return sortingOrder; } set { sortingOrder = value; } }
    public bool FlipX { get { return _scale.x < 0; } set { _scale.x = Mathf.Abs(_scale.x) * (value ? -1 : 1); } }

    public void SetSprite(string spriteName) { this.spriteName = spriteName; }
    public void SetSprite(tk2dSpriteCollectionData newCollection, string spriteName)
    {
        collection = newCollection;
        this.spriteName = spriteName;
    }
}
