namespace ElsaNo
{
    /// <summary>
    /// A UI package to read: its package name and the bundle that holds it.
    /// </summary>
    public class UICfg
    {
        public string pkg;
        public string path;
    }
}
