/*
 * Encrypts strings into Rijndael cipher bytes and decrypts them back, taking the key bytes from a
 * static string by copying its UTF-16 characters. EncryptData and DecryptData each create a
 * Rijndael instance and set its key. They then pass that key and the instance's IV to private
 * helpers, which build a fresh Rijndael from those values and stream the text through a
 * CryptoStream. DecryptData turns any exception into a false return instead of letting it
 * propagate.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace _Toolkit.Utilities
{
    /// <summary>
    /// Basic encryption class for saving in scene MB / prefabs for easy reading - do not use for saving
    /// player data to disk, use System.Security.Cryptography.AesManaged for that
    /// </summary>
    public static class EncryptionScene
    {
        /// <summary>
        /// Key source for both EncryptData and DecryptData; GetBytes turns it into two bytes per
        /// character, and that array is assigned as the Rijndael key.
        /// </summary>
        private static string encKey = "";

        public static byte[] EncryptData(string data)
        {
            using (Rijndael myRijndael = Rijndael.Create())
            {
                myRijndael.Key = GetBytes(encKey);
                byte[] encrypted = EncryptStringToBytes(data, myRijndael.Key, myRijndael.IV);

                return encrypted;
            }
        }

        /// <summary>
        /// Returns true with the plaintext on success; on any exception it returns false and puts
        /// an error text containing the exception message in result, so callers must check the
        /// return value before using result.
        /// </summary>
        public static bool DecryptData(byte[] data, out string result)
        {
            try
            {
                using (Rijndael myRijndael = Rijndael.Create())
                {
                    myRijndael.Key = GetBytes(encKey);

                    string decrypted = DecryptStringFromBytes(data, myRijndael.Key, myRijndael.IV);
                    result = decrypted;
                    return true;
                }
            }
            catch (Exception e)
            {
                result = $"D3ADB33F - {e.Message}";
                return false;
            }
        }

        public static string GetString(byte[] bytes)
        {
            // Each char takes sizeof(char) = 2 bytes, so 6 bytes give 3 chars; with an odd length
            // such as 5, the division leaves room for 4 bytes and BlockCopy of all 5 throws.
            char[] chars = new char[bytes.Length / sizeof(char)];
            System.Buffer.BlockCopy(bytes, 0, chars, 0, bytes.Length);
            return new string(chars);
        }

        public static byte[] GetBytes(string str)
        {
            // A raw copy of UTF-16 code units with no text encoding: "ab" gives 4 bytes, two per
            // char in machine byte order, and GetString reverses it.
            byte[] bytes = new byte[str.Length * sizeof(char)];
            System.Buffer.BlockCopy(str.ToCharArray(), 0, bytes, 0, bytes.Length);
            return bytes;
        }

        private static byte[] EncryptStringToBytes(string plainText, byte[] Key, byte[] IV)
        {
            // Empty plaintext is rejected the same as null, so EncryptData throws on an empty
            // string rather than returning empty bytes.
            if (plainText == null || plainText.Length <= 0)
                throw new ArgumentNullException("plainText");
            if (Key == null || Key.Length == 0)
                throw new ArgumentNullException("Key");
            if (IV == null || IV.Length == 0)
                throw new ArgumentNullException("Key");
            byte[] encrypted;
            // A separate Rijndael instance is built from the passed key and IV, so the caller's
            // instance only supplies those two values.
            using (Rijndael rijAlg = Rijndael.Create())
            {
                rijAlg.Key = Key;
                rijAlg.IV = IV;

                ICryptoTransform encryptor = rijAlg.CreateEncryptor(rijAlg.Key, rijAlg.IV);

                using (MemoryStream msEncrypt = new MemoryStream())
                {
                    using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                    {
                        using (StreamWriter swEncrypt = new StreamWriter(csEncrypt))
                        {
                            swEncrypt.Write(plainText);
                        }

                        // Read only after the writer's disposal has flushed its text and the final
                        // padded block through the CryptoStream; MemoryStream.ToArray still works
                        // after the stream has been closed.
                        encrypted = msEncrypt.ToArray();
                    }
                }
            }
            return encrypted;
        }

        static string DecryptStringFromBytes(byte[] cipherText, byte[] Key, byte[] IV)
        {
            if (cipherText == null || cipherText.Length == 0)
                throw new ArgumentNullException("cipherText");
            if (Key == null || Key.Length == 0)
                throw new ArgumentNullException("Key");
            if (IV == null || IV.Length == 0)
                throw new ArgumentNullException("Key");
            string plaintext = null;
            using (Rijndael rijAlg = Rijndael.Create())
            {
                rijAlg.Key = Key;
                rijAlg.IV = IV;

                ICryptoTransform decryptor = rijAlg.CreateDecryptor(rijAlg.Key, rijAlg.IV);

                // A wrong key, IV or padding surfaces as a CryptographicException while reading,
                // which DecryptData catches.
                using (MemoryStream msDecrypt = new MemoryStream(cipherText))
                {
                    using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                    {
                        using (StreamReader srDecrypt = new StreamReader(csDecrypt))
                        {
                            // StreamReader decodes as UTF-8 by default, matching the default
                            // encoding StreamWriter used in EncryptStringToBytes.
                            plaintext = srDecrypt.ReadToEnd();
                        }
                    }
                }
            }
            return plaintext;
        }
    }
}
