return {
fields={"id","heroRes","bubbleCoo",},
{1,"hero_1001",{0,2.5},},
index={[1]=1,},
}
