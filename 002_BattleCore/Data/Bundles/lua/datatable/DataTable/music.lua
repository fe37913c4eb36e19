return {
fields={"id","address","type","sort","func","limit",},
{1003,"Music/login.mp3",1,0,0,0,},
index={[1003]=1,},
}
