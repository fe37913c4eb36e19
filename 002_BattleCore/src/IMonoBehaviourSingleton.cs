/// <summary>
/// Extends IAEUpdate with a call that destroys the singleton instance.
/// </summary>
internal interface IMonoBehaviourSingleton : IAEUpdate
{
    void DestroyInstance();
}
