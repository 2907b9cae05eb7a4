/*
 * Encrypts UTF-8 text with AES under a key and IV derived by PBKDF2 (Rfc2898DeriveBytes, 1000
 * iterations) from ProjectInfo.HashCode, salted with ProjectInfo.Name. StringEncryption carries
 * the ciphertext as base64 text and Encryption carries it as raw file bytes. Both go through the
 * one Transform, so either can read what the other wrote once base64 is added or removed.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace FolderSizeCalc.info
{
    /// <summary>
    /// Encrypts strings with a key made from ProjectInfo.HashCode, giving base64 text.
    /// </summary>
    public class StringEncryption
    {
        private static readonly byte[] salt = Encoding.ASCII.GetBytes(ProjectInfo.Name);

        private static SymmetricAlgorithm CreateCipher()
        {
            // The key is the first 32 derived bytes and the IV the next 16. Swapping these two
            // calls changes both values, and existing data would stop decrypting.
            Rfc2898DeriveBytes keyBytes = new Rfc2898DeriveBytes(ProjectInfo.HashCode, salt, 1000);
            Aes aes = Aes.Create();
            aes.Key = keyBytes.GetBytes(32);
            aes.IV = keyBytes.GetBytes(16);
            return aes;
        }

        public static string Encrypt(string plainText)
        {
            if (plainText == null) { return null; }
            return Convert.ToBase64String(Transform(Encoding.UTF8.GetBytes(plainText), true));
        }

        public static string Decrypt(string cipherText)
        {
            if (cipherText == null) { return null; }
            // Input that is not base64 throws FormatException here. Ciphertext made under another
            // key usually fails the padding check with a CryptographicException.
            return Encoding.UTF8.GetString(Transform(Convert.FromBase64String(cipherText), false));
        }

        internal static byte[] Transform(byte[] data, bool encrypt)
        {
            using (SymmetricAlgorithm cipher = CreateCipher())
            using (ICryptoTransform transform = encrypt ? cipher.CreateEncryptor() : cipher.CreateDecryptor())
            {
                return transform.TransformFinalBlock(data, 0, data.Length);
            }
        }
    }

    /// <summary>
    /// Reads and writes files encrypted with the same key as StringEncryption.
    /// </summary>
    public class Encryption
    {
        public static string ReadFile(string fileName)
        {
            return Encoding.UTF8.GetString(StringEncryption.Transform(File.ReadAllBytes(fileName), false));
        }

        public static void WriteFile(string fileName, string data)
        {
            File.WriteAllBytes(fileName, StringEncryption.Transform(Encoding.UTF8.GetBytes(data), true));
        }
    }
}
