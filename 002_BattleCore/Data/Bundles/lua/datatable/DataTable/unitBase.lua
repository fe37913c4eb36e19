return {
fields={"id","name","hp",},
{3001,"2001",10000,},
index={[3001]=1,},
}
