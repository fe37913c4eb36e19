return {
fields={"id","name","snowCoordinate","snowSize","forbiddenCoordinate","forbiddenSize","baseCoordinate","baseSize","pictureMap",},
{1,"2003",{320,220},{10,10},{323,223},{4,4},{324,224},{2,2},"boss_zone",},
index={[1]=1,},
}
