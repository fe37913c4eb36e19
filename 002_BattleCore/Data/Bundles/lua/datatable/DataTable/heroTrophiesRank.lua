return {
fields={"heroTrophiesId",},
{1,},
index={[1]=1,},
childFields={"rank","effect","otherEffect",},
child={
{1,{1,10},{10,50},},
},
childIndex={
{1,},
},
}
