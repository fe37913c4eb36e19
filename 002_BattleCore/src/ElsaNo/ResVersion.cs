/*
 * Holds the version table that maps resource names to their hash and size, read from the version
 * file in the local AssetBundle directory. The base class parses the file and answers lookups,
 * filling each record's full path on first lookup through an abstract mapping. ResVersionABMode
 * maps a name to LocalAssetBundlePath/hash, and ResVersionResMode maps it to
 * LocalAssetBundlePath/name.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;

namespace ElsaNo
{
    public abstract class ResVersionBase
    {
        protected abstract string ResName2FullPath(string resName, string resHash);

        protected Dictionary<string, ResItem.RES_ITEM_DATA> dataMap = new Dictionary<string, ResItem.RES_ITEM_DATA>();

        protected ResVersionBase()
        {
        }

        /// <summary>
        /// Returns false and keeps the old table if the file is absent. Each line must hold a name,
        /// a hash and a size separated by tabs. Lines without exactly three fields are skipped, a
        /// later duplicate name replaces an earlier one, and a non-integer size throws from
        /// Convert.ToInt32.
        /// </summary>
        public bool ReadSync()
        {
            string filePath = Path.Combine(BundleUtility.LocalAssetBundlePath, BundleUtility.VersionFileName);
            if (!File.Exists(filePath))
            {
                return false;
            }

            this.dataMap.Clear();
            byte[] allBytes = File.ReadAllBytes(filePath);
            string content = Encoding.UTF8.GetString(allBytes);
            string[] lines = content.Split(new char[]
            {
                '\n'
            });
            string[] array = lines;

            for (int i = 0; i < array.Length; i++)
            {
                string pair = array[i];
                string[] splits = pair.Split(new char[]
                {
                    '\t'
                });
                if (splits != null && splits.Length == 3)
                {
                    ResItem.RES_ITEM_DATA data = new ResItem.RES_ITEM_DATA();
                    data.resHash = splits[1];
                    data.resName = splits[0];
                    data.resSize = Convert.ToInt32(splits[2]);
                    this.dataMap[data.resName] = data;
                }
            }
            return true;
        }

        /// <summary>
        /// The full path is computed only when the record has none, and it is stored on the shared
        /// record so later lookups reuse it.
        /// </summary>
        public bool TryGetValue(string resName, out ResItem.RES_ITEM_DATA data)
        {
            bool result = this.dataMap.TryGetValue(resName, out data);
            if (data != null && string.IsNullOrEmpty(data.resFullPath))
            {
                data.resFullPath = this.ResName2FullPath(resName, data.resHash);
            }
            return result;
        }
    }

    public class ResVersionABMode : ResVersionBase
    {
        public ResVersionABMode()
        {
        }

        protected override string ResName2FullPath(string resName, string resHash)
        {
            return Path.Combine(BundleUtility.LocalAssetBundlePath, resHash);
        }
    }

    public class ResVersionResMode : ResVersionBase
    {
        public ResVersionResMode()
        {
        }

        protected override string ResName2FullPath(string resName, string resHash)
        {
            return Path.Combine(BundleUtility.LocalAssetBundlePath, resName);
        }
    }
}
