using UnityEngine;

/// <summary>
/// Sprite helpers for the 2D Toolkit sprites of the combat views.
/// </summary>
public static class KJRender
{
    /// <summary>
    /// Shows the named sprite of the named sprite collection (loaded from Resources), as "Unit"
    /// holds the unit sprites and "Effect" the buff effects.
    /// </summary>
    public static void SetSprite(tk2dSprite sprite, string spriteName, string collection)
    {
        sprite.SetSprite(Resources.Load<tk2dSpriteCollectionData>(collection), spriteName);
    }
}
