using XLua;

[LuaCallCSharp(XLua.GenFlag.No)]
public enum GameStageType
{
    None,
    City,       //主地图
    World,      //小地图
    Battle,     //战斗
    /// <summary>
    /// Value 4 is skipped and Emperor jumps to 100; keep these explicit.
    /// </summary>
    Newbie=5,       //新手教学
    Emperor =100,      //帝主
}
