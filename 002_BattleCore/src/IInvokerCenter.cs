/// <summary>
/// Holds ICommand objects, which can be added, run directly, run next in turn, or cleared.
/// </summary>
public interface IInvokerCenter
{
    void ExecuteCommand(ICommand command);

    void AddCommand(ICommand command);

    void ExecuteNextCommand();

    void ClearCommand();
}
