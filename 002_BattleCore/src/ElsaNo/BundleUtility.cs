/*
 * Manages a local patch folder of asset bundle files and the version file that lists them. The
 * version text, optionally DES-encrypted, has a version ID on its first line and then
 * tab-separated name, MD5 and size lines, which are parsed into a dictionary keyed by name.
 * CheckZipFile and CheckLocalAssetBundles read the "version" file from the patch folder, pick the
 * encrypted or plain parser by ResMgr.Encrypt, and look for each listed file under its MD5 name.
 * Storage roots are probed on Android internal and external locations and cached once; the first
 * root is the base of LocalAssetBundlePath and the first choice for SaveData.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace ElsaNo
{
    /// <summary>
    /// AssetBundle utility.
    /// </summary>
    public class BundleUtility
    {
        /// <summary>
        /// Local asset bundle path.
        /// </summary>
        public static string LocalAssetBundlePath = persistentDataPath + "/Patches";

        /// <summary>
        /// Assets root folder name.
        /// </summary>
        public static string AssetsRoot = "Assets/ResourcesAssets";

        /// <summary>
        /// Resources folder name.
        /// </summary>
        public static string ResourcesFolderName = "Resources";

        /// <summary>
        /// Version file name.
        /// </summary>
        public static string VersionFileName = "version";

        /// <summary>
        /// Version file name.
        /// </summary>
        public static string versions = "versions.txt";

        /// <summary>
        /// Zip file name.
        /// </summary>
        public static string ZipFileName = "Resources.zip";
        /// <summary>
        /// Patch list file name.
        /// </summary>
        public static string PatchListFileName = "PatchesList.txt";

        /// <summary>
        /// Secret key.
        /// </summary>
        public static string SecretKey = "12345678";

        public static string abExtension = ".ab";

        /// <summary>
        /// Cache for persistentDataPaths, filled on first read and never reset here. It is first
        /// read during type initialization, because LocalAssetBundlePath's initializer reads
        /// persistentDataPath. If no root qualifies, null + "/Patches" gives just "/Patches".
        /// </summary>
        private static string[] _persistentDataPaths;


        /// <summary>
        /// Prints the asset bundle infos to console.
        /// </summary>
        /// <param name="assetBundleInfos">Asset bundle infos.</param>
        public static void PrintAssetBundleInfos(Dictionary<string, AssetInfo> assetBundleInfos)
        {
            // A null dictionary logs nothing at all.
            if (assetBundleInfos != null)
            {
                // The header has no trailing newline, so the first entry is printed on the same
                // line as the header.
                StringBuilder logBuilder = new StringBuilder("PrintAssetBundleInfos");

                foreach (KeyValuePair<string, AssetInfo> kvp in assetBundleInfos)
                {
                    logBuilder.AppendFormat("name: {0}, MD5: {1}, size: {2}\n", kvp.Value.AssetBundleName, kvp.Value.MD5, kvp.Value.Size);
                }

                Debugger.Log(logBuilder.ToString());
            }
        }

        /// <summary>
        /// Resolve encrypted version data.
        /// </summary>
        /// <returns>The encrypted version data.</returns>
        /// <param name="bytes">Bytes.</param>
        /// <param name="assetBundleInfos">Asset bundle infos.</param>
        /// <param name="versionID">Version I.</param>
        /// <param name="error">Error.</param>
        public static bool ResolveEncryptedVersionData(byte[] bytes, ref Dictionary<string, AssetInfo> assetBundleInfos, out string versionID, out string error)
        {
            // Decrypt runs here, before the parser's try block, so a decryption error such as a
            // wrong key or bad padding throws to the caller instead of returning false.
            return ResolveDecryptedVersionData(Decrypt(bytes, SecretKey), ref assetBundleInfos, out versionID, out error);
        }

        /// <summary>
        /// Resolves the encrypted version data.
        /// </summary>
        /// <returns>The encrypted version data.</returns>
        /// <param name="bytes">Bytes.</param>
        /// <param name="versionID">Version I.</param>
        /// <param name="error">Error.</param>
        public static bool ResolveEncryptedVersionData(byte[] bytes, out string versionID, out string error)
        {
            // Same order as the overload above: a decryption exception escapes, and only the
            // first-line parse is guarded.
            return ResolveDecryptedVersionData(Decrypt(bytes, SecretKey), out versionID, out error);
        }

        /// <summary>
        /// Resolve decrypted version data.
        /// </summary>
        /// <returns>The decrypted version data.</returns>
        /// <param name="bytes">Bytes.</param>
        /// <param name="assetBundleInfos">Asset bundle infos.</param>
        /// <param name="versionID">Version I.</param>
        /// <param name="error">Error.</param>
        public static bool ResolveDecryptedVersionData(byte[] bytes, ref Dictionary<string, AssetInfo> assetBundleInfos, out string versionID, out string error)
        {
            try
            {
                // The caller's dictionary is reused and emptied, so entries never carry over
                // between calls; a null reference is replaced through ref.
                if (assetBundleInfos == null)
                {
                    assetBundleInfos = new Dictionary<string, AssetInfo>();
                }
                else
                {
                    assetBundleInfos.Clear();
                }

                string s = Encoding.UTF8.GetString(bytes);
                // The text is split on '\n' only, so CRLF text keeps a trailing '\r' on each line,
                // including on versionID.
                string[] tmpAssetBundleInfos = s.Split('\n');
                // Example: "1.0.2\nui/main.ab\tab12\t2048\n" gives versionID "1.0.2" and one entry
                // with Size 2048. The empty string after the final '\n' has one field and is
                // skipped.
                versionID = tmpAssetBundleInfos[0];

                foreach (var assetInfo in tmpAssetBundleInfos)
                {
                    string[] arr = assetInfo.ToString().Split('\t');

                    // Only lines with exactly three tab-separated fields count. The version line
                    // is tested like any other line and is skipped when it lacks that shape.
                    if ((arr != null) && arr.Length == 3)
                    {
                        // Declaring AssetInfo without new and then assigning its fields compiles
                        // only for a struct, so each dictionary entry holds its own copy.
                        AssetInfo info;
                        info.AssetBundleName = arr[0];
                        info.MD5 = arr[1];
                        // A non-numeric size throws and sends control to the catch. The dictionary
                        // then stays partly filled. Trailing whitespace such as '\r' is accepted
                        // by the integer parse.
                        info.Size = Convert.ToInt32(arr[2]);

                        // When a name is duplicated, the first line wins and later lines with that
                        // name are ignored.
                        if (!assetBundleInfos.ContainsKey(arr[0]))
                        {
                            assetBundleInfos.Add(arr[0], info);
                        }
                    }
                }

                error = null;
                return true;
            }
            catch (Exception e)
            {
                error = string.Format("Failed resolving version data: {0}", e.ToString());
                versionID = "0.0.0.0";
                return false;
            }
        }

        /// <summary>
        /// Resolve decrypted version data.
        /// </summary>
        /// <returns>The decrypted version data.</returns>
        /// <param name="bytes">Bytes.</param>
        /// <param name="versionID">Version I.</param>
        /// <param name="error">Error.</param>
        public static bool ResolveDecryptedVersionData(byte[] bytes, out string versionID, out string error)
        {
            try
            {
                // Only the version ID is read; asset lines are ignored, so this overload cannot
                // fail on malformed sizes.
                string s = Encoding.UTF8.GetString(bytes);
                string[] tmpAssetBundleInfos = s.Split('\n');
                versionID = tmpAssetBundleInfos[0];
                error = null;
                return true;
            }
            catch (Exception e)
            {
                error = string.Format("Failed resolving version data: {0}", e.ToString());
                versionID = "0.0.0.0";
                return false;
            }
        }

        /// <summary>
        /// Resolves the version infos.
        /// </summary>
        /// <returns><c>true</c>, if version infos was resolved, <c>false</c> otherwise.</returns>
        /// <param name="text">Text.</param>
        /// <param name="versionInfos">Version infos.</param>
        /// <param name="error">Error.</param>
        public static bool ResolveVersionInfos(string text, ref List<string> versionInfos, out string error)
        {
            try
            {
                // The list is reused through ref, like the dictionary in
                // ResolveDecryptedVersionData.
                if (versionInfos == null)
                {
                    versionInfos = new List<string>();
                }
                else
                {
                    versionInfos.Clear();
                }

                string[] tmpVersionIDList = text.Split('\n');

                foreach (var versionID in tmpVersionIDList)
                {
                    // The duplicate test compares the untrimmed line, but the stored value is
                    // trimmed. A line of only spaces is not empty, so it is stored as an empty
                    // string.
                    if (!string.IsNullOrEmpty(versionID.ToString()) && !versionInfos.Contains(versionID.ToString()))
                    {
                        versionInfos.Add(versionID.ToString().Trim());
                    }
                }

                error = null;
                return true;
            }
            catch (Exception e)
            {
                error = string.Format("Failed resolving version data: {0}", e.ToString());
                return false;
            }
        }

        /// <summary>
        /// 检查Zip文件是否全部已经解压
        /// </summary>
        /// <returns><c>true</c>, if all asset bundles are ckecked, <c>false</c> otherwise.</returns>
        /// <param name="zipAssetInfos">Zip asset infos.</param>
        public static bool CheckZipFile(out Dictionary<string, AssetInfo> zipAssetInfos)
        {
            // The out dictionary is always created, so callers get an empty dictionary, not null,
            // on every false path.
            zipAssetInfos=new Dictionary<string, AssetInfo>();
            string versionFilePath = Path.Combine(LocalAssetBundlePath, VersionFileName);

            if (!File.Exists(versionFilePath))
            {
                Debugger.LogError(string.Format("File dosen't exist: {0}", VersionFileName));
                // A missing version file and a failed parse both return false with an empty
                // dictionary. Callers can tell these cases apart from pending zips only by the
                // dictionary count.
                return false;
            }

            string error;
            string _tmpVersionID;
            Dictionary<string, AssetInfo> _assetBundleInfos = new Dictionary<string, AssetInfo>();

            if (!(ResMgr.Encrypt
                ? BundleUtility.ResolveEncryptedVersionData(File.ReadAllBytes(versionFilePath), ref _assetBundleInfos, out _tmpVersionID, out error)
                : BundleUtility.ResolveDecryptedVersionData(File.ReadAllBytes(versionFilePath), ref _assetBundleInfos, out _tmpVersionID, out error)))
            {
                Debugger.Log(string.Format("resolve local version file failed: {0}", error));
                return false;
            }
            var assets = _assetBundleInfos.GetEnumerator();
            while (assets.MoveNext())
            {
                // Only entries whose name ends in ".zip" are examined. Their files live in the
                // patch folder under the MD5 value, not under the name.
                if (Path.GetExtension(assets.Current.Value.AssetBundleName) == ".zip")
                {
                    string path = string.Format("{0}/{1}", BundleUtility.LocalAssetBundlePath, assets.Current.Value.MD5);
                    if (File.Exists(path))
                    {
                        zipAssetInfos.Add(assets.Current.Key,assets.Current.Value);
                    }
                }
            }
            // True means no listed zip is still present on disk. False with entries means those
            // zip files remain in the folder.
            return zipAssetInfos.Count==0;
        }

        /// <summary>
        /// Checks all asset bundles.
        /// </summary>
        /// <returns><c>true</c>, if all asset bundles are ckecked, <c>false</c> otherwise.</returns>
        /// <param name="progress">Progress.</param>
        public static bool CheckLocalAssetBundles(bool checkMD5, ref Dictionary<string, AssetInfo> errorAssetInfos, Action<float, float> progress)
        {
            // The caller must pass a non-null dictionary, because it is cleared in place rather
            // than created.
            errorAssetInfos.Clear();

            string versionFilePath = Path.Combine(LocalAssetBundlePath, VersionFileName);
            
            if (!File.Exists(versionFilePath))
            {
                Debugger.LogError(string.Format("File dosen't exist: {0}", VersionFileName));
                return false;
            }

            string error;
            string _tmpVersionID;

            Dictionary<string, AssetInfo> _assetBundleInfos = new Dictionary<string, AssetInfo>();

            bool result;

            if (ResMgr.Encrypt)
            {
                result = BundleUtility.ResolveEncryptedVersionData(File.ReadAllBytes(versionFilePath), ref _assetBundleInfos, out _tmpVersionID, out error);
            }
            else {
                result= BundleUtility.ResolveDecryptedVersionData(File.ReadAllBytes(versionFilePath), ref _assetBundleInfos, out _tmpVersionID, out error);
            }
            if (!result)
            {
                Debugger.Log(string.Format("resolve local version file failed: {0}", error));
                return false;
            }
            // Total counts every entry, but only non-skipped entries advance ac, so progress stops
            // short of 1 when zips or name==MD5 entries exist. Example: 10 entries with 2 zips
            // tops out at 0.8.
            float total = _assetBundleInfos.Count;
            float ac = 0;
            DirectoryInfo dir = new DirectoryInfo(LocalAssetBundlePath);
            // GetFiles lists only top-level files, so subdirectories are never inspected or
            // deleted. Every file starts as deletable and is removed from this set only when a
            // listed entry claims it.
            FileInfo[] files = dir.GetFiles();
            Dictionary<string, FileInfo> fileInfos=new Dictionary<string, FileInfo>();
            var fileEnumerator= files.GetEnumerator();
            FileInfo f;
            while (fileEnumerator.MoveNext())
            {
                f = (FileInfo) fileEnumerator.Current;
                fileInfos.Add(f.Name, f);
            }
            f = null;
            // The version file itself is never swept.
            fileInfos.Remove(VersionFileName);

            var assets = _assetBundleInfos.GetEnumerator();
            while (assets.MoveNext())
            {
                // Zip entries and entries whose name equals their MD5 skip the existence and hash
                // check.
                if (Path.GetExtension(assets.Current.Value.AssetBundleName) == ".zip"
                    || assets.Current.Value.AssetBundleName.Equals(assets.Current.Value.MD5))
                {
                    // Only the name==MD5 case keeps its file. A zip whose name differs from its
                    // MD5 leaves its MD5-named file in the set, so the final sweep deletes that
                    // file.
                    if (assets.Current.Value.AssetBundleName.Equals(assets.Current.Value.MD5))
                    {
                        fileInfos.Remove(assets.Current.Value.MD5);
                    }
                }
                else
                {

                    FileInfo file;
                    // Files are stored under their MD5 string, so the lookup key is the MD5 rather
                    // than the bundle name.
                    if (fileInfos.TryGetValue(assets.Current.Value.MD5,out file))
                    { 
                        if (checkMD5)
                        {
                           
                            // GetMD5HashFromFile returns lowercase hex, so an uppercase MD5 in the
                            // version file never matches. On a mismatch the file stays in the set
                            // and is deleted at the end.
                            if (GetMD5HashFromFile(file.FullName) != assets.Current.Value.MD5)
                            {
                                Debugger.LogWarning("不匹配 "+file.FullName+"---------"+assets.Current.Value.AssetBundleName);
                                errorAssetInfos.Add(assets.Current.Key, assets.Current.Value);
                            }
                            else
                            {
                                fileInfos.Remove(assets.Current.Value.MD5);
                            }
                        }
                        else {
                            fileInfos.Remove(assets.Current.Value.MD5);
                        }
                    }
                    else
                    {
                        
                            // The listed file is missing entirely and is reported as an error
                            // entry.
                            Debugger.LogWarning("不匹配---------"+assets.Current.Value.MD5+"--"+assets.Current.Value.AssetBundleName);
                        
                        errorAssetInfos.Add(assets.Current.Key, assets.Current.Value);
                    }
                    ac ++;
                    float percent = ac / total;
                    // Rounds progress down to whole percent. Example: ac=1, total=3 gives 0.333,
                    // then 33, then 0.33.
                    int value = (int)(percent * 100);
                    percent = value * 1.0f / 100;
                    if (progress != null)
                    {
                        progress(percent, _assetBundleInfos.Count);
                    }
                }

            }

            // Every remaining file, whether unlisted or hash-mismatched, is deleted. The caller
            // therefore has to re-fetch error entries rather than expect them on disk.
            var temp = fileInfos.GetEnumerator();
            while (temp.MoveNext())
            {
                File.Delete(temp.Current.Value.FullName);
            }
            return errorAssetInfos.Count == 0;
        }

        /// <summary>
        /// Hashes the whole file with MD5 and returns 32 lowercase hex characters. FileStream(path,
        /// FileMode.Open) requests read/write access, so a read-only file fails. Any failure is
        /// rethrown as a plain Exception carrying only the original message.
        /// </summary>
        public static string GetMD5HashFromFile(string filePath)
        {
            try
            {
                FileStream file = new FileStream(filePath, FileMode.Open);
                MD5 md5 = new MD5CryptoServiceProvider();
                byte[] retVal = md5.ComputeHash(file);
                file.Close();

                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < retVal.Length; i++)
                {
                    sb.Append(retVal[i].ToString("x2"));
                }
                return sb.ToString();
            }
            catch (Exception ex)
            {
                throw new Exception("GetMD5HashFromFile() fail,error:" + ex.Message);
            }
        }

        /// <summary>
        /// Hashes from the stream's current position to its end. The stream is not rewound or
        /// closed, so the caller keeps ownership.
        /// </summary>
        public static string GetMD5HashFromFileStream(FileStream fs)
        {
            try
            {
                MD5 md5 = new MD5CryptoServiceProvider();
                byte[] retVal = md5.ComputeHash(fs);
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < retVal.Length; i++)
                {
                    sb.Append(retVal[i].ToString("x2"));
                }
                return sb.ToString();
            }
            catch (Exception ex)
            {
                throw new Exception("GetMD5HashFromFile() fail,error:" + ex.Message);
            }
        }

        /// <summary>
        /// Encrypt string using DES.
        /// </summary>
        /// <returns>The encrypt.</returns>
        /// <param name="bytes">String.</param>
        /// <param name="key">Key.</param>
        public static byte[] Encrypt(byte[] bytes, string key)
        {
            // The ASCII bytes of key serve as both key and IV. DES needs exactly 8 bytes, so a key
            // of any other length throws when assigned. Non-ASCII characters become '?'.
            DESCryptoServiceProvider DES = new DESCryptoServiceProvider();
            DES.Key = ASCIIEncoding.ASCII.GetBytes(key);
            DES.IV = ASCIIEncoding.ASCII.GetBytes(key);
            MemoryStream memoryStream = new MemoryStream();
            CryptoStream cryptyStream = new CryptoStream(memoryStream, DES.CreateEncryptor(), CryptoStreamMode.Write);
            cryptyStream.Write(bytes, 0, bytes.Length);
            // The provider's default CBC mode with PKCS7 padding pads the output to a multiple of
            // 8. Example: 13 input bytes give 16, and 16 give 24. Without FlushFinalBlock, the
            // last padded block would be missing.
            cryptyStream.FlushFinalBlock();

            return memoryStream.ToArray();
        }

        /// <summary>
        /// Uses DES to decrypt the given string.
        /// </summary>
        /// <returns>The string.</returns>
        /// <param name="bytes">String.</param>
        /// <param name="key">Key.</param>
        public static byte[] Decrypt(byte[] bytes, string key)
        {
            // This must use the same 8-character key that Encrypt used, since key and IV are both
            // derived from it.
            DESCryptoServiceProvider DES = new DESCryptoServiceProvider();
            DES.Key = ASCIIEncoding.ASCII.GetBytes(key);
            DES.IV = ASCIIEncoding.ASCII.GetBytes(key);
            MemoryStream memoryStream = new MemoryStream();
            CryptoStream cryptyStream = new CryptoStream(memoryStream, DES.CreateDecryptor(), CryptoStreamMode.Write);
            cryptyStream.Write(bytes, 0, bytes.Length);
            // The padding is checked and stripped here. A wrong key or an input length that is not
            // a multiple of 8 raises CryptographicException.
            cryptyStream.FlushFinalBlock();

            return memoryStream.ToArray();
        }

        /// <summary>
        /// 获取平台名称
        /// </summary>
        /// <returns></returns>
        public static string GetPlatformName()
        {
            // Returns null for any platform not listed below, including editor platforms such as
            // WindowsEditor.
            return GetPlatformForAssetBundles(Application.platform);
        }

        /// <summary>
        /// 根据平台路径 获取AssetBundle平台名称
        /// </summary>
        /// <param name="platform"></param>
        /// <returns></returns>
        static string GetPlatformForAssetBundles(RuntimePlatform platform)
        {
            switch (platform) {
                case RuntimePlatform.Android:
                    return "Android";
                case RuntimePlatform.IPhonePlayer:
                    return "iOS";
                case RuntimePlatform.WebGLPlayer:
                    return "WebGL";
                case RuntimePlatform.WindowsPlayer:
                    return "Windows";
                case RuntimePlatform.OSXPlayer:
                    return "OSX";
                case RuntimePlatform.LinuxPlayer:
                    return "Linux";
                default: return null;
            }
        }
        /// <summary>
        /// 判断是否有权限
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static bool IsDirectoryWritable(string path)
        {
            try
            {
                // A missing directory counts as not writable rather than being created.
                if (!Directory.Exists(path))
                    return false;

                string file = Path.Combine(path, Path.GetRandomFileName());
                // Writes a throwaway file with a one-byte buffer and deletes it. Any failure along
                // the way, such as a permission error, is caught and reported as false.
                using (File.Create(file, 1)) { }
                File.Delete(file);
                return true;
            }
            catch
            {
                return false;
            }
        }

        static string GetPersistentDataPath(params string[] components)
        {
            try
            {
                // Builds an absolute path from the root. Example: ("data","data","com.x","files")
                // becomes "/data/data/com.x/files" on Android.
                var path = Path.DirectorySeparatorChar +
                           string.Join("" + Path.DirectorySeparatorChar, components);
                // Only the last level may be created; when the parent is missing the candidate is
                // rejected with null.
                if (!Directory.GetParent(path).Exists)
                    return null;

                if (!Directory.Exists(path))
                {
                    Debug.Log("creating directory: " + path);
                    Directory.CreateDirectory(path);
                }

                if (!IsDirectoryWritable(path))
                {
                    Debug.LogWarning("persistent data path not writable: " + path);
                    return null;
                }

                // Null on any failure lets the callers fall through to their next candidate.
                return path;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return null;
            }
        }


        /// <summary>
        /// Application.persistentDataPath
        /// </summary>
        /// <value>The persistent data path internal.</value>
        public static string persistentDataPathInternal
        {
            get
            {
                // In the editor, or when not playing, Unity's own path is used unchanged.
                if (Application.isEditor || !Application.isPlaying)
                    return Application.persistentDataPath;

                string path = null;
                // Candidates are tried in order, the emulated storage path first and the app's
                // private data directory second, and the first writable one wins.
                if (string.IsNullOrEmpty(path))
                    path = GetPersistentDataPath("storage", "emulated", "0", "Android",
                        "data", Application.identifier, "files");

                if (string.IsNullOrEmpty(path))
                    path = GetPersistentDataPath("data", "data", Application.identifier, "files");

                return path;
            }
        }

        /// <summary>
        /// Application.persistentDataPath
        /// </summary>
        /// <value>The persistent data path external.</value>
        public static string persistentDataPathExternal
        {
            get
            {
                // There is no external candidate in the editor or when not playing, so only the
                // internal path is available there.
                if (Application.isEditor || !Application.isPlaying)
                    return null;

                string path = null;
                // The sdcard0, sdcard1 and mnt/sdcard locations are tried in that order. The
                // result is null if none exists with a writable directory.
                if (string.IsNullOrEmpty(path))
                    path = GetPersistentDataPath("storage", "sdcard0", "Android",
                        "data", Application.identifier, "files");

                if (string.IsNullOrEmpty(path))
                    path = GetPersistentDataPath("storage", "sdcard1", "Android",
                        "data", Application.identifier, "files");

                if (string.IsNullOrEmpty(path))
                    path = GetPersistentDataPath("mnt", "sdcard", "Android",
                        "data", Application.identifier, "files");

                return path;
            }
        }

        /// <summary>
        /// Gets the persistent data paths.
        /// </summary>
        /// <value>The persistent data paths.</value>
        public static string[] persistentDataPaths
        {
            get
            {
                // The probes run only on first access. Later changes, such as play mode starting,
                // are not reflected.
                if (_persistentDataPaths == null)
                {
                    var paths = new List<string>();
                    if (!string.IsNullOrEmpty(persistentDataPathInternal))
                        paths.Add(persistentDataPathInternal);
                    if (!string.IsNullOrEmpty(persistentDataPathExternal))
                        paths.Add(persistentDataPathExternal);
                    // Unity's path is added only when not already listed. Example: in the editor
                    // the internal path equals it and external is null, giving one element.
                    if (!string.IsNullOrEmpty(Application.persistentDataPath) &&
                        !paths.Contains(Application.persistentDataPath))
                        paths.Add(Application.persistentDataPath);
                    _persistentDataPaths = paths.ToArray();
                }
                return _persistentDataPaths;
            }
        }

        /// <summary>
        /// Gets the persistent data path.
        /// </summary>
        /// <value>The persistent data path.</value>
        public static string persistentDataPath
        {
            get
            {
                // The first root in probe order, or null when none qualified.
                return persistentDataPaths.Length > 0 ? persistentDataPaths[0] : null;
            }
        }

        /// <summary>
        /// Gets the persistent file path
        /// </summary>
        /// <returns>The persistent file.</returns>
        /// <param name="relativePath">Relative path.</param>
        public static string GetPersistentFile(string relativePath)
        {
            if (string.IsNullOrEmpty(relativePath))
                return null;

            // Roots are searched in the same order as persistentDataPaths, and the first one
            // holding the file is returned.
            foreach (var basePath in persistentDataPaths)
            {
                if (FileExists(basePath, relativePath))
                {
                    return Path.Combine(basePath, relativePath);
                }
            }

            return null;
        }


        /// <summary>
        /// Saves the data.
        /// </summary>
        /// <returns><c>true</c>, if data was saved, <c>false</c> otherwise.</returns>
        /// <param name="relativePath">Relative path.</param>
        /// <param name="data">Data.</param>
        public static bool SaveData(string relativePath, byte[] data)
        {
            var filePath = GetPersistentFile(relativePath);
            // Without an existing copy, the data goes to the first root that accepts it.
            if (string.IsNullOrEmpty(filePath))
                return SaveData(relativePath, data, 0);

            try
            {
                File.WriteAllBytes(filePath, data);
                return true;
            }
            catch (Exception e)
            {
                Debug.LogWarning("couldn't save data to: " + filePath);
                Debug.LogException(e);

                // The failed or partial file is removed, then the write is retried from index 0,
                // which can include the root that just failed.
                if (File.Exists(filePath))
                    File.Delete(filePath);

                return SaveData(relativePath, data, 0);
            }
        }

        /// <summary>
        /// Tries roots from pathIndex upward, recursing once per failed root. Depth is bounded by
        /// the root count of at most three.
        /// </summary>
        static bool SaveData(string relativePath, byte[] data, int pathIndex)
        {
            // Example with two roots: index 0 and index 1 fail, then index 2 reaches this check
            // and returns false.
            if (pathIndex >= persistentDataPaths.Length)
            {
                Debug.LogWarning("couldn't save data to any persistent data path");
                return false;
            }

            var filePath = Path.Combine(persistentDataPaths[pathIndex], relativePath);
            try
            {
                // Missing parent directories under the root are created before writing, unlike the
                // single level created in GetPersistentDataPath.
                var dirPath = Path.GetDirectoryName(filePath);
                if (!Directory.Exists(dirPath))
                {
                    Debug.Log("creating directory: " + dirPath);
                    Directory.CreateDirectory(dirPath);
                }

                File.WriteAllBytes(filePath, data);
                return true;
            }
            catch (Exception e)
            {
                Debug.LogWarning("couldn't save data to: " + filePath);
                Debug.LogException(e);

                if (File.Exists(filePath))
                    File.Delete(filePath);

                return SaveData(relativePath, data, ++pathIndex);
            }
        }

        /// <summary>
        /// 是否存在
        /// </summary>
        /// <returns><c>true</c>, if exists was fileed, <c>false</c> otherwise.</returns>
        /// <param name="path">Path.</param>
        /// <param name="relativePath">Relative path.</param>
        public static bool FileExists(string path, string relativePath)
        {
            // Combines path and relativePath only after the base directory is confirmed to exist.
            return Directory.Exists(path) && File.Exists(Path.Combine(path, relativePath));
        }
    }
}
