/// <summary>
/// Flip of a tile as the map's flip layer stores it.
/// </summary>
public enum UpsideDownType
{
    UpsideDownTypeX = MapDefine.MapFlipX,
    UpsideDownTypeY = MapDefine.MapFlipY,
    UpsideDownTypeXY = MapDefine.MapFlipXY,
}
