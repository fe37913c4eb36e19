return {
fields={"id","name","path","times","xOffset","yOffset","sortLayerName","sound",},
{10001,"cityMoveOut","Effect/World/tileEffect",3,0,0,"10",nil,},
{10002,"cityMoveIn","Effect/World/tileEffect",3,0,0,"10",nil,},
{10008,"landBelong","Effect/World/tileEffect",0,0,0,"10",nil,},
{10009,"cityCover","Effect/World/tileEffect",0,0,0,"10",nil,},
{10010,"finished","Effect/World/tileEffect",0,0,0,"10",nil,},
{10011,"locked","Effect/World/tileEffect",0,0,0,"10",nil,},
{10020,"fogAdd","Effect/World/tileEffect",0,0,0,"13",nil,},
{10021,"fogRemove","Effect/World/tileEffect",2,0,0,"13",nil,},
{10027,"wonderOpen","Effect/World/tileEffect",0,0,0,"10",nil,},
{10050,"tileClick","Effect/World/tileEffect",0,0,0,"10",nil,},
index={[10001]=1,[10002]=2,[10008]=3,[10009]=4,[10010]=5,[10011]=6,[10020]=7,[10021]=8,[10027]=9,[10050]=10,},
}
