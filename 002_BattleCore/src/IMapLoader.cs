/*
 * Answers per-position map queries: tile image and map type by layer, plus flip and mark codes.
 */
using UnityEngine;

/// <summary>
/// Map 容器
/// </summary>
public interface IMapLoader
{
    string GetTileImgName(string layer, Vector2 pos);

    int GetFlipType(Vector2 pos);

    int GetMarkType(Vector2 pos);

    int GetMapType(string layer, Vector2 pos);
}
