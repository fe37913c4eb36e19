return {
fields={"id","type","incidenceBig","incidenceBigLv","incidenceMid","incidenceMidLv","incidenceSmall","protectTime","occupyTime",},
{1,"1",{12,12},5,{8,8},3,{6,6},3600,nil,},
index={[1]=1,},
}
