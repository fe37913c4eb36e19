return {
fields={"id","scale","slgScale","path","actionType","slgMoveSpeed","slgShootRange","slgMeleetRange","atkFlyEff","atkBombEff","atkEff","bulletOffSet","bulletAngle",},
{1,1,1,"Role/Knight",2,2,8,1,{},{},{},{},{},},
{2,1,1,"Role/Bandit",2,2,8,1,{},{},{},{},{},},
index={[1]=1,[2]=2,},
}
