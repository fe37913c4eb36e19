// Stand-in for the native zip plug-in (lzip) that the game calls as GameFramework.Tool.lzip: real unzipping through System.IO.Compression.
using System;
using System.IO;
using System.IO.Compression;

namespace GameFramework.Tool
{
    public static class lzip
    {
        // The uncompressed size of one entry of the archive; negative when the archive or entry can't be read.
        public static long getEntrySize(string zipArchive, string entry)
        {
            try
            {
                using (ZipArchive zip = ZipFile.OpenRead(zipArchive))
                {
                    ZipArchiveEntry e = zip.GetEntry(entry);
                    return e != null ? e.Length : -1;
                }
            }
            catch (Exception)
            {
                return -1;
            }
        }

        // Writes one entry of the archive to outFile; 1 on success, negative on failure.
        public static int extract_entry(string zipArchive, string entry, string outFile)
        {
            try
            {
                using (ZipArchive zip = ZipFile.OpenRead(zipArchive))
                {
                    ZipArchiveEntry e = zip.GetEntry(entry);
                    if (e == null) return -2;
                    string dir = Path.GetDirectoryName(outFile);
                    if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
                    e.ExtractToFile(outFile, true);
                    return 1;
                }
            }
            catch (Exception)
            {
                return -1;
            }
        }

        // The number of files (not folders) in the archive; negative when it can't be read.
        public static int getTotalFiles(string zipArchive)
        {
            try
            {
                using (ZipArchive zip = ZipFile.OpenRead(zipArchive))
                {
                    int n = 0;
                    foreach (ZipArchiveEntry e in zip.Entries)
                        if (e.Name.Length > 0) n++;
                    return n;
                }
            }
            catch (Exception)
            {
                return -1;
            }
        }

        // Extracts every entry under outPath, counting the files done in progress[0]; 1 on success, negative on failure.
        public static int decompress_File(string zipArchive, string outPath, int[] progress)
        {
            try
            {
                using (ZipArchive zip = ZipFile.OpenRead(zipArchive))
                {
                    foreach (ZipArchiveEntry e in zip.Entries)
                    {
                        string target = Path.Combine(outPath, e.FullName);
                        if (e.Name.Length == 0)
                        {
                            Directory.CreateDirectory(target);
                            continue;
                        }
                        Directory.CreateDirectory(Path.GetDirectoryName(target));
                        e.ExtractToFile(target, true);
                        if (progress != null && progress.Length > 0) progress[0]++;
                    }
                    return 1;
                }
            }
            catch (Exception)
            {
                return -1;
            }
        }
    }
}
