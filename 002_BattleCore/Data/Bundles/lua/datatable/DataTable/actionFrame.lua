return {
fields={"id","picName","tpPrefabPath","tpMaterialPath","tpsheetPath","tpsheetClipName","time",},
{1000013,"march_enemy","Prefab/WorldMap/march","0","Text/WorldMap/march","march_enemy",1,},
{1000014,"march_neutral","Prefab/WorldMap/march","0","Text/WorldMap/march","march_neutral",1,},
{1000015,"march_mine","Prefab/WorldMap/march","0","Text/WorldMap/march","march_mine",1,},
{1000016,"march_ally","Prefab/WorldMap/march","0","Text/WorldMap/march","march_ally",1,},
{1001001,nil,nil,"0","Text/WorldMap/monster_1001","idle",1,},
{1001002,nil,nil,"0","Text/WorldMap/monster_1001","atk",1,},
{1001003,nil,nil,"0","Text/WorldMap/monster_1001","die",1,},
index={[1000013]=1,[1000014]=2,[1000015]=3,[1000016]=4,[1001001]=5,[1001002]=6,[1001003]=7,},
}
