/*
 * Hashes a stream, a string or a byte array with the runtime's default HashAlgorithm and returns
 * the digest as lowercase hex. The string overload hashes the UTF-8 bytes, and every overload
 * hands its digest to ToHexString.
 */
using System;
using System.Text;
using System.IO;
using System.Security.Cryptography;
using UnityEngine;

namespace ElsaNo
{
    public class HashUtil
    {

        /// <summary>
        /// 获取流文件哈希值
        /// </summary>
        /// <param name="fs">文件流</param>
        /// <returns>流文件的哈希值</returns>
        public static string Get(Stream fs)
        {
            // The algorithm is whatever the runtime's default HashAlgorithm is, so output length
            // depends on that default and not on this code.
            HashAlgorithm hashAlgorithm = HashAlgorithm.Create();
            //获取文件哈希值
            byte[] hash = hashAlgorithm.ComputeHash(fs);
            //释放此流及其关联的所有资源
            fs.Close();
            // The stream is closed after hashing, so the caller must not use it afterwards.
            return ToHexString(hash);
        }

        public static string Get(string s)
        {
            // UTF-8 encoding means equal text always hashes to equal output, whatever the
            // platform's default encoding.
            return Get(Encoding.UTF8.GetBytes(s));
        }

        /// <summary>
        /// 获取文件哈希值
        /// </summary>
        /// <param name="data">数据</param>
        /// <returns>文件的哈希值</returns>
        public static string Get(byte[] data)
        {
            HashAlgorithm hashAlgorithm = HashAlgorithm.Create();
            //获取文件哈希值
            byte[] hash = hashAlgorithm.ComputeHash(data);

            return ToHexString(hash);
        }

        /// <summary>
        /// 转化为十六进制字符串
        /// </summary>
        /// <param name="bytes">input</param>
        /// <returns>转化为十六进制字符串</returns>
        public static string ToHexString(byte[] bytes)
        {
            string hexString = string.Empty;
            // Null input yields an empty string, not null.
            if (bytes != null)
            {
                StringBuilder strB = new StringBuilder();
                for (int iCounter = 0; iCounter < bytes.Length; iCounter++)
                {
                    strB.Append(bytes[iCounter].ToString("X2"));
                }
                // Bytes are formatted as uppercase pairs and then lowercased. Example: {0xAB,
                // 0x01} gives "ab01".
                hexString = strB.ToString().ToLower();
            }
            return hexString;
        }
    }
}
