public enum ChatPos
{
	/// <summary>
	/// Starts at 1, so None is 4 and 0 matches nothing.
	/// </summary>
	Left = 1,			//左
	Center,				//中
	Right,              //右
    None                //无
}
