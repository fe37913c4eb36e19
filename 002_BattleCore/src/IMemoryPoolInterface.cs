/// <summary>
/// MemoryPool 内存池数据
/// </summary>
public interface IMemoryPoolInterface
{
    void Init();

    void Reset();

}
