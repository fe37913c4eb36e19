namespace ElsaNo
{
    /// <summary>
    /// One line of a version file: the bundle's name, the MD5 of its file (also the file's name
    /// under the local bundle folder) and its size in bytes.
    /// </summary>
    public struct AssetInfo
    {
        public string AssetBundleName;
        public string MD5;
        public int Size;
    }
}
