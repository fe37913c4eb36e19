return {
fields={"id","address","type","sort","func","limit",},
{1003,"Music/login.mp3",1,0,0,0,},
{1001,"Music/world.mp3",1,0,0,0,},
{100003,"Music/city.mp3",1,0,0,0,},
{3002,"Music/click.mp3",2,0,0,3,},
{100004,"Music/unlock.mp3",2,0,2,0,},
index={[1003]=1,[1001]=2,[100003]=3,[3002]=4,[100004]=5,},
}
