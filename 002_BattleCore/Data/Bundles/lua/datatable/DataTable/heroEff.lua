return {
fields={"id","path","sound","deadChild","pos","angle","delay","duration","binding","upDown","des","bingBone","bingActionRoleNode","bCameraFx",},
{1001,"Effect/Prefabs/fx_hit",{{3002,0,100},},1002,{0,1,0},{0,0,0},0,1,1,0,"hit","0","0",0,},
{1002,"Effect/Prefabs/fx_hit_end",{},0,{0,0,0},{0,0,0},0,0.5,0,0,"hit end","0","0",0,},
index={[1001]=1,[1002]=2,},
}
