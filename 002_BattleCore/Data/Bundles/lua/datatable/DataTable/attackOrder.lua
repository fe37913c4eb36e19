return {
fields={"unitBaseId",},
{1001,},
index={[1001]=1,},
childFields={"unlocSkill","order",},
child={
{0,"1",},
},
childIndex={
{1,},
},
}
