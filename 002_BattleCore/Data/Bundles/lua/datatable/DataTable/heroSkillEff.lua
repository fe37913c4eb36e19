return {
fields={"id","putRange","aoeRadius","lineLength","aoeNum","repeat","faction","unitType","skillType","isConduce","skillEffBaseType","skillEffBasePoint","skillEffExtraPoint","successRate","callUnit","triggerTime","sift","bulletSpeedClient","FromCreatToHitTime","eventDmgTime",},
{1,2,0,{0,0},1,1,2,0,1,1,1,30000,0,10000,"0",{0,0,0},{},0,200,"0",},
index={[1]=1,},
}
