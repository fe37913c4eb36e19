return {
fields={"skillId","name","type",},
{1,"Strike",1,},
index={[1]=1,},
childFields={"level","id",},
child={
{1,101,},
{2,102,},
},
childIndex={
{1,2,},
},
}
