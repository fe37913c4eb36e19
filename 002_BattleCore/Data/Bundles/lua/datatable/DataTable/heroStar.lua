return {
fields={"heroId",},
{1001,},
{1002,},
index={[1001]=1,[1002]=2,},
childFields={"star","grow","effectStar",},
child={
{1,{{40,120}},{1,5},},
{1,{{40,90}},{1,5},},
},
childIndex={
{1,},
{2,},
},
}
