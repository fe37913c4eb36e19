return {
fields={"id","sceneType","sceneName","scene","music","heroSceneCameraPos","heroMapOrigin","WallTrapRoleId",},
{1002,2,"siege","SlgBattle",0,{},{0,0,0},{0,0,0},},
{2001,1,"hero","HeroBattle",0,{{0,0,0}},{0,0,0},{0,0,0},},
index={[1002]=1,[2001]=2,},
}
