namespace Client2server
{
    /// <summary>
    /// Cell types of a map land as the server sends them.
    /// </summary>
    public enum CellType
    {
        RELICS = MapDefine.MapTypeRelic,
        WORLD_BOSS = MapDefine.MapTypeWorldBoss,
        // The body a killed boss leaves, gathered as a resource.
        WORLD_MAP_RES_BOSS = MapDefine.MapTypeDeadBody,
    }
}
