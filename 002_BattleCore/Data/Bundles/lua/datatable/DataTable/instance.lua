return {
fields={"unitId",},
{1,},
index={[1]=1,},
childFields={"pointId","id","basicMorale",},
child={
{1,1,50,},
},
childIndex={
{1,},
},
}
