namespace ElsaNo
{
    /// <summary>
    /// What a holder can be registered with, so that the resource stays loaded while the holder
    /// lives.
    /// </summary>
    public interface IAddLifeRef
    {
        void AddLifeRef(object lifeRef);
    }
}
