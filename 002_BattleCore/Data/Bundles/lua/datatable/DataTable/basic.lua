return {
fields={"id","value",},
{"alignLeftPicture","",},
{"cityLand","",},
{"cityFlagOffset","",},
{"mapGridx","20",},
{"mapGridy","6",},
{"goLimitAlive","20",},
index={["alignLeftPicture"]=1,["cityLand"]=2,["cityFlagOffset"]=3,["mapGridx"]=4,["mapGridy"]=5,["goLimitAlive"]=6,},
}
