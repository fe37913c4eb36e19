using Ionic.Zip;
using UnityEngine;

namespace ElsaNo
{
    /// <summary>
    /// A utility class contains file path conversion method used for bundle loader.
    /// </summary>
    public class BundlePathResolver
    {
        /// <summary>
        /// Singleton instance.
        /// </summary>
        public static BundlePathResolver instance;

        #region Public methods

        /// <summary>
        /// Initializes a new instance of the <see cref="BundlePathResolver"/> class.
        /// </summary>
        public BundlePathResolver()
        {
            // The last instance constructed becomes the shared one, so a subclass that overrides
            // the folder name must be created after any base instance.
            instance = this;
        }

        /// <summary>
        /// Gets the name of the bundle file save directory path.
        /// </summary>
        /// <value>
        /// The name of the bundle save directory.
        /// </value>
        public virtual string BundleSaveDirName
        {
            get { return "_bundleTemp"; }
        }        
        
        public virtual string GetBundleSourceFile(string path, bool forWWW = true)
        {
            string sourcePath = null;

            if (forWWW)
            {
                sourcePath = string.Format("jar:file://{0}!/assets/{1}/{2}", Application.dataPath, BundleSaveDirName, path);
            }
            else
            {
                // Same location, with no URL scheme and no slash after "!", e.g.
                // <dataPath>!assets/_bundleTemp/ui.bundle.
                sourcePath = string.Format("{0}!assets/{1}/{2}", Application.dataPath, BundleSaveDirName, path);
            }

            return sourcePath;
        }

        #endregion
    }
}
