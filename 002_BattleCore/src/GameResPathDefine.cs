/*
 * Resource path constants: the folder paths end with a slash so asset names can be appended
 * directly, while the AB-prefixed values are bare names with no slash.
 */
using UnityEngine;

public class GameResPathDefine
{
    //角色资源
    public const string Character = "map/Character/";
    public const string Monster = "map/Monster/";

    public const string WorldMapPrefab = "map/world/Prefab/";

    public const string ABShader = "shader";
    public const string ABConfigFiles = "configfiles";
    public const string ABConfigOtherFiles = "configotherfiles";
    public const string ABWorldMapAtlas = "worldmapatlas";

    public const string ScriptableObjRoot = "ScriptableObj/";

    public const string MaterialWorldTroopRoot = "Material/WorldTroop/";
    public const string MaterialWorldCharacterRoot = "Prefab/WorldCharacter/Material/";

    public const string PrefabWorldMapRoot = "Prefab/WorldMap/";

}
