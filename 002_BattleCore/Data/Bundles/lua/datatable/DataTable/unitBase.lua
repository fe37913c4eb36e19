return {
fields={"id","name","attackType","attack","defence","magic","magicDef","crit","critMult","dodge","speed","hp","hpRecover","moraleRecover","attackAddHp","attackAddMorale","hpGrowth","attackGrowth","defenceGrowth","magicGrowth","magicDefGrowth","basicPosition","positionType","attackTime","range","touchVolume","atkVolume","actionRole","fastSpeed","npcType","skillShowTime","attackAnimation","starAttribute",},
{1001,"Knight",1,120,20,0,0,1000,5000,500,1,1200,0,0,0,50,100,10,2,0,0,1,1,1000,1,1,1,1,2,0,1500,{300},{},},
{1002,"Archer",1,90,10,0,0,1500,5000,500,1,800,0,0,0,50,80,8,1,0,0,1,3,1200,5,1,1,1,2,0,1500,{300},{},},
{2001,"Bandit",1,80,10,0,0,500,5000,0,1,900,0,0,0,50,60,6,1,0,0,1,1,1000,1,1,1,2,2,1,1500,{300},{},},
{2002,"Bandit chief",1,100,20,0,0,500,5000,0,1,1400,0,0,0,50,80,8,2,0,0,1,1,1000,1,1,1,2,2,1,1500,{300},{},},
{3001,"2001",nil,nil,nil,nil,nil,nil,nil,nil,nil,10000,nil,nil,nil,nil,nil,nil,nil,nil,nil,nil,nil,nil,nil,nil,nil,nil,nil,nil,nil,nil,nil,},
index={[1001]=1,[1002]=2,[2001]=3,[2002]=4,[3001]=5,},
}
