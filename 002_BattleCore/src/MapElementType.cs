/// <summary>
/// Kinds of map element: City is a land's cell type for a castle, PlayerMainCity the city type of
/// the player's own main city in the login reply.
/// </summary>
public enum MapElementType
{
    City = MapDefine.MapTypeCity,
    PlayerMainCity = MapDefine.CELL_MAIN_CITY,
}
