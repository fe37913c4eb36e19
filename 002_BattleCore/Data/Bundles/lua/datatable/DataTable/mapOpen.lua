return {
fields={"unitId","unitName","unitPos","unitRange","preconditionLv","preconditionUnit","unitModel",},
{1,"Fog1",{610,600},5,1,"0","Prefab/Fog/fog1",},
index={[1]=1,},
}
