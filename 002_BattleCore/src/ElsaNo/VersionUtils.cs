/*
 * Compares dotted version strings with System.Version, either against an inclusive range or
 * against another version.
 */
using System;

namespace ElsaNo
{
    /// <summary>
    /// 版本工具类，用于校验版本号，可用于APP的高速验证
    /// </summary>
    public class VersionUtils
    {
        public VersionUtils()
        {

        }

        /// <summary>
        /// 验证APP是否在更新范围内
        /// </summary>
        /// <param name="version">待验证版本</param>
        /// <param name="appRange">更新范围</param>
        public static bool validateVersion(string version, string appRange)
        {
            // appRange must be two versions joined by '-', such as 1.0.0-1.5.0; with that range,
            // 1.0.0 and 1.5.0 pass and 1.5.1 fails. Without a '-' the index into the split array
            // throws, as does any string System.Version cannot parse.
            string[] a = appRange.Split('-');
            Version range1 = new Version(a[0]);
            Version range2 = new Version(a[1]);
            Version ver = new Version(version);

            if (ver.CompareTo(range1) < 0)
            {
                return false;
            }

            if (ver.CompareTo(range2) > 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 针对 一个目标版本号 与 另外一个比较时候，是否有更新鸭！
        /// </summary>
        /// <param name="curVersion">目标版本号</param>
        /// <param name="compareVersion">比较版本号</param>
        /// <returns></returns>
        public static bool IsNewVersion(string curVersion, string compareVersion)
        {
            // True only when curVersion is strictly greater, as with 1.2.1 against 1.2.0; equal
            // versions give false.
            Version ver = new Version(compareVersion);
            Version targetVer = new Version(curVersion);
            if (targetVer.CompareTo(ver) > 0)
            {
                return true;
            }
            
            return false;
        }
    }
}
