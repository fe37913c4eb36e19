return {
fields={"id","name","unit","level",},
{1001,"2001",3001,10,},
index={[1001]=1,},
}
