/// <summary>
/// Holds string constants, each value spelled exactly like its own field name.
/// </summary>
public class PoolDefine
{
    public const string Monster = "Monster";      
    public const string MapTile = "MapTile";
    public const string LineBox = "LineBox";
    public const string TroopFlag = "TroopFlag";
    public const string NewTroop = "NewTroop";

}
