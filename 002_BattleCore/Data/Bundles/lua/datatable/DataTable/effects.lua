return {
fields={"id","name","path","times","xOffset","yOffset","sortLayerName","sound",},
{1,"levelup","Effect/Prefabs/fx_levelup",2,0,0,"Default",{},},
index={[1]=1,},
}
