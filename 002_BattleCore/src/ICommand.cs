/// <summary>
/// A unit of work; Execute runs it and returns its own time span as a float.
/// </summary>
public interface ICommand
{
    //自身的时间块
    float Execute();
}
