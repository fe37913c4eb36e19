return {
fields={"id","path","sound","deadChild","pos","angle","delay","duration","binding","upDown","des","bingBone","bingActionRoleNode","bCameraFx",},
{9001,"Effect/Prefabs/fx_hit",{{3002,0,100},},9002,{0,1,0},{0,0,0},0,1,1,0,"hit","0","0",0,},
{9002,"Effect/Prefabs/fx_hit_end",{},0,{0,0,0},{0,0,0},0,0.5,0,0,"hit end","0","0",0,},
{101,"Effect/Prefabs/fx_buff",{},0,{0,0,0},{0,0,0},0,1,0,0,"buff","0","0",0,},
{114,"Effect/Prefabs/fx_charge",{},0,{0,0,0},{0,0,0},0,1,0,0,"charge line","0","0",0,},
index={[9001]=1,[9002]=2,[101]=3,[114]=4,},
}
