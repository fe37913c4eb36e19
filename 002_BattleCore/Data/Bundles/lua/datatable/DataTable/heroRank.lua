return {
fields={"heroId",},
{1001,},
index={[1001]=1,},
childFields={"rank","effect",},
child={
{1,{{1,10}},},
},
childIndex={
{1,},
},
}
