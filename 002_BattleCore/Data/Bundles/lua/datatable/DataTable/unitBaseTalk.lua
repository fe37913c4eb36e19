return {
fields={"id","name","atkTalk1","atkTalk2","atkTalk3","atkTalk4","defTalk1","defTalk2","defTalk3","defTalk4","defTalk5",},
{1,"Lord 1","For the crown!","Charge!","Hold the line!","Victory is ours!","The walls will hold!","Stand fast!","Push them back!","Archers, loose!","Not one step back!",},
{2,"Lord 2","For the crown!","Charge!","Hold the line!","Victory is ours!","The walls will hold!","Stand fast!","Push them back!","Archers, loose!","Not one step back!",},
{3,"Lord 3","For the crown!","Charge!","Hold the line!","Victory is ours!","The walls will hold!","Stand fast!","Push them back!","Archers, loose!","Not one step back!",},
{4,"Lord 4","For the crown!","Charge!","Hold the line!","Victory is ours!","The walls will hold!","Stand fast!","Push them back!","Archers, loose!","Not one step back!",},
{5,"Lord 5","For the crown!","Charge!","Hold the line!","Victory is ours!","The walls will hold!","Stand fast!","Push them back!","Archers, loose!","Not one step back!",},
index={[1]=1,[2]=2,[3]=3,[4]=4,[5]=5,},
}
