/// <summary>
/// Abstract base for caches that set themselves up in OnInit.
/// </summary>
public abstract class BaseCache
{
    public abstract void OnInit();
}
