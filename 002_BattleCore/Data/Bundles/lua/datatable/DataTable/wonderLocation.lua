return {
fields={"id","name","wondersType","coordinateX","coordinateY","warTime","buff","picture","pictureMap",},
{101,"2002",1,255,249,nil,nil,"wonder_1","wonder_1",},
index={[101]=1,},
}
