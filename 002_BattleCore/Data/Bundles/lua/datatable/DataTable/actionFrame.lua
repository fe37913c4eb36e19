return {
fields={"id","picName","tpPrefabPath","tpMaterialPath",},
{1000013,"march_enemy","Prefab/WorldMap/march","0",},
{1000014,"march_neutral","Prefab/WorldMap/march","0",},
{1000015,"march_mine","Prefab/WorldMap/march","0",},
{1000016,"march_ally","Prefab/WorldMap/march","0",},
index={[1000013]=1,[1000014]=2,[1000015]=3,[1000016]=4,},
}
