/*
 * Pairs a sprite with a material and decides from the sprite's name whether it draws in the upper
 * group.
 */
using UnityEngine;

public class SpriteAtlasInfo
{
    public string SpriteName;
    public Texture2D MainTex;
    public Material SpriteMatrial;
    public bool IsUp;
    private Vector2 _pivot;
    private Sprite _sprite;

    /// <summary>
    /// Leaves _sprite null, so GetSprite returns null for objects built this way.
    /// </summary>
    public SpriteAtlasInfo()
    {
    }

    public SpriteAtlasInfo(Sprite sprite, Material mat)
    {
        _sprite = sprite;
        SpriteMatrial = mat;
        // Matching is case-sensitive: "big_tree_01" sets IsUp, "Tree01" does not.
        IsUp = sprite.name.Contains("tree") ||
               sprite.name.Contains("land") ||
               sprite.name.Contains("hill") ||
               sprite.name.Contains("lake") ||
               sprite.name.Contains("luzhan") ||
               sprite.name.Contains("deng") ||
               sprite.name.StartsWith("up_");  // 显示在士兵上层
    }

    public Sprite GetSprite()
    {
        return _sprite;
    }
}
