return {
fields={"skillId","name","type",},
{1,"Strike",1,},
index={[1]=1,},
childFields={"level","id","costMorale","castAnimation","HurtNeedTime","range","target","singNum","canStop","singTime","lastTime","skillEffs","actionId","beHitActionId","eventDmgTime","BulletTime",},
child={
{1,101,100,0,800,5,2,1,0,0,1000,{1},"skill1","onhit","0","0",},
{2,102,100,0,800,5,2,1,0,0,1000,{1},"skill1","onhit","0","0",},
},
childIndex={
{1,2,},
},
}
