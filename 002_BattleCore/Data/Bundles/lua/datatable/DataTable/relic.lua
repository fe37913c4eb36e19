return {
fields={"id","level","relicName",},
{1,1,"2004",},
index={[1]=1,},
}
