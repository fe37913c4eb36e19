using System.Security.Cryptography;

namespace GameFramework.Security
{
    /// <summary>
    /// AES for the encrypted frames of SocketClient.WriteMessage (a path the game never takes:
    /// NetworkManager.Encrypt is false). The key is not in the code: until Key is set (16, 24 or
    /// 32 bytes), AESEncrypt returns null and the caller reports the error.
    /// </summary>
    public static class EncryptAES
    {
        public static byte[] Key;

        public static byte[] AESEncrypt(byte[] data)
        {
            if (Key == null)
            {
                return null;
            }
            using (Aes aes = Aes.Create())
            {
                aes.Key = Key;
                return aes.EncryptEcb(data, PaddingMode.PKCS7);
            }
        }
    }
}
