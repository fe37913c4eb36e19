return {
fields={"id","scale","slgScale","path","actionType","slgMoveSpeed","slgShootRange","slgMeleetRange","atkFlyEff","atkBombEff","atkEff","bulletOffSet","bulletAngle","idle","idle2","run1","run2","atk1","atk2","atk3","hit","die","win","skill1","skill2","skill3","buff","ready",},
{1,1,1,"Role/Knight",2,2,8,1,{},{},{},{},{},1,1,2,2,3,3,3,4,5,7,6,6,6,8,9,},
{2,1,1,"Role/Bandit",2,2,8,1,{},{},{},{},{},1,1,2,2,3,3,3,4,5,7,6,6,6,8,9,},
index={[1]=1,[2]=2,},
}
