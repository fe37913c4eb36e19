return {
fields={"unitId","unitName","unitPos","unitRange","preconditionLv","preconditionUnit","unitModel",},
{1,"2005",{245,258},5,1,"0","fog_1",},
{2,"2006",{296,288},8,10,"1","fog_2",},
index={[1]=1,[2]=2,},
}
