/*
 * GZip-compresses byte arrays, optionally to Base64, and extracts a zip archive into its own
 * folder as a coroutine. UnzipWithPath reads entries in order and hands each to UnzipFile, pausing
 * until the end of the frame every 31 entries. It then deletes the archive and calls
 * completeAction. UnzipFile writes folders and files under the destination and skips entries that
 * resolve outside it.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;

using Ionic.Zlib;
using ICSharpCode.SharpZipLib.Zip;

public class ZipUtil
{
    public static string GZipCompressBase64String(byte[] rawData)
    {
        MemoryStream ms = new MemoryStream();
        // leaveOpen true keeps ms usable after Close, which flushes the final gzip block; calling
        // ToArray before Close would miss that block.
        GZipStream compressedzipStream = new GZipStream(ms, CompressionMode.Compress, true);

        compressedzipStream.Write(rawData, 0, rawData.Length);
        compressedzipStream.Close();

        byte[] zipData = ms.ToArray();
        string b64String = System.Convert.ToBase64String(zipData);

        return b64String;
    }

    public static byte[] GZipCompressString(byte[] rawData)
    {
        MemoryStream ms = new MemoryStream();
        GZipStream compressedzipStream = new GZipStream(ms, CompressionMode.Compress, true);

        compressedzipStream.Write(rawData, 0, rawData.Length);
        compressedzipStream.Close();

        byte[] zipData = ms.ToArray();

        return zipData;
    }

    public static IEnumerator UnzipWithPath(string path, Action completeAction)
    {
        UnityEngine.Debug.Log("[UnzipWithPath] paht is:" + path);
        // Entries are written beside the archive, in the folder before the last '/'; a path with
        // no '/' makes Substring throw.
        string dirpath = path.Substring(0, path.LastIndexOf('/'));
        UnityEngine.Debug.Log("[UnzipWithPath]dirpath is:" + dirpath);
        ZipEntry theEntry = null;
        ZipInputStream s = null;
        s = new ZipInputStream(File.OpenRead(path));

        int i = 0;
        while ((theEntry = s.GetNextEntry()) != null)
        {
            UnzipFile(theEntry, s, dirpath);
            i++;
            // The counter passes 30 on the 31st entry, so a frame is yielded after every 31
            // entries.
            if (i > 30)
            {
                i = 0;
                yield return new WaitForEndOfFrame();
            }
        }

        try
        {
            s.Close();
        }
        catch (System.Exception)
        {
            Debug.Log("UnZip Error");
        }

        // 删除zip
        if (File.Exists(path))
            File.Delete(path);

        Debug.Log("解压luazip完成：" + path);

        // Runs once all entries are written and the archive has been deleted.
        completeAction();
    }

    private static void UnzipFile(ZipEntry zip, ZipInputStream zipInStream, string destPath)
    {
        try
        {
            // Entries with empty names are skipped.
            if (!string.IsNullOrEmpty(zip.Name))
            {
                string name = destPath;
                name = name + "/" + zip.Name;

                // The trailing separator stops a sibling such as dest2 from matching a dest
                // prefix. Entries such as ../a.txt resolve outside the destination and are
                // skipped.
                string baseFull = Path.GetFullPath(destPath).TrimEnd('/', '\\') + Path.DirectorySeparatorChar;
                string fullName = Path.GetFullPath(name);
                if (!fullName.StartsWith(baseFull, StringComparison.Ordinal))
                {
                    return;
                }

                //如果文件夹不存在，则创建文件夹
                if (IsDirectory(name))
                {
                    if (!Directory.Exists(name))
                    {
                        Directory.CreateDirectory(name);
                    }
                }
                else
                {
                    // An existing file is replaced. Its parent folder is created first, because
                    // archives need not hold a separate entry for every folder.
                    FileStream streamWriter = null;
                    if (File.Exists(name))
                    {
                        File.Delete(name);
                    }
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(name));
                        streamWriter = File.Create(name);
                    }

                    int size = 2048;
                    byte[] data = new byte[2048];
                    while (true)
                    {
                        // Copies in 2048-byte chunks until Read returns 0 at the end of the
                        // current entry.
                        size = zipInStream.Read(data, 0, data.Length);
                        if (size > 0)
                        {
                            streamWriter.Write(data, 0, size);
                        }
                        else
                        {
                            break;
                        }
                    }

                    streamWriter.Close();
                }
            }
        }
        catch (Exception)
        {
            throw new Exception();
        }
    }

    private static Boolean IsDirectory(string path)
    {
        // Zip folder entries end with '/'; a backslash is not checked.
        Char lastChar = path[path.Length - 1];
        if (lastChar == '/')
        {
            return true;
        }

        return false;
    }
}
