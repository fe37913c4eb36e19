/// <summary>
/// Contract for objects that expose a parameterless per-update AEUpdate callback.
/// </summary>
public interface IAEUpdate
{
    void AEUpdate();
}
