/*
 * Encrypts and decrypts strings with Rijndael in CBC mode with PKCS7 padding, carrying the
 * ciphertext as Base64. The key string is hashed to 32 bytes, and the IV is passed as Base64,
 * which is the form GetEncryptedVector produces. The two generic helpers serialize a model to JSON
 * before encryption and deserialize after decryption, so both directions need the same key and IV
 * strings.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Telnotor.AppMovil.CoreWallet.Helpers.Globalization
{
    public static class TaskDataSecurity
    {
        public static string EncryptDataToMemory(string plainMessage, string Key, string IV)
        {
            // SHA-256 turns a key string of any length into the 32 bytes of a 256-bit key, so the
            // same string always yields the same key.
            var key_GetArrayByte = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(Key));
            // The IV must decode to 16 bytes, the cipher's block size; any other length makes the
            // IV setter throw.
            var IV_GetArrayByte = Convert.FromBase64String(IV);
            Rijndael RijndaelCipher = Rijndael.Create();
            RijndaelCipher.Mode = CipherMode.CBC;
            RijndaelCipher.Padding = PaddingMode.PKCS7;

            RijndaelCipher.Key = key_GetArrayByte;
            RijndaelCipher.IV = IV_GetArrayByte;

            MemoryStream memoryStream = new MemoryStream();

            CryptoStream cryptoStream = new CryptoStream(memoryStream, RijndaelCipher.CreateEncryptor(), CryptoStreamMode.Write);

            byte[] plainText = Encoding.UTF8.GetBytes(plainMessage);

            cryptoStream.Write(plainText, 0, plainText.Length);
            // FlushFinalBlock writes the padded last block. A 20-byte message pads to 32 bytes and
            // becomes 44 Base64 characters.
            cryptoStream.FlushFinalBlock();

            byte[] cipherMessageBytes = memoryStream.ToArray();

            memoryStream.Close();
            cryptoStream.Close();

            string cipherMessageString = Convert.ToBase64String(cipherMessageBytes);

            return cipherMessageString;
        }

        public static string DecryptDataToMemory(string encryptedMessage, string Key, string IV)
        {

            byte[] cipherMessageBytes = Convert.FromBase64String(encryptedMessage);
            // Padding only adds bytes, so the ciphertext length is an upper bound on the plaintext
            // length.
            byte[] plainMessageBytes = new byte[cipherMessageBytes.Length];

            var key_GetArrayByte = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(Key));
            var IV_GetArrayByte = Convert.FromBase64String(IV);

            Rijndael RijndaelCipher = Rijndael.Create();

            RijndaelCipher.Mode = CipherMode.CBC;
            RijndaelCipher.Padding = PaddingMode.PKCS7;
            RijndaelCipher.Key = key_GetArrayByte;
            RijndaelCipher.IV = IV_GetArrayByte;

            MemoryStream memoryStream = new MemoryStream(cipherMessageBytes);
            CryptoStream cryptoStream = new CryptoStream(memoryStream, RijndaelCipher.CreateDecryptor(), CryptoStreamMode.Read);

            // A single Read may return fewer bytes than the whole message, so read until the end.
            int messageLenght = 0, bytesRead;
            while ((bytesRead = cryptoStream.Read(plainMessageBytes, messageLenght, plainMessageBytes.Length - messageLenght)) > 0)
                messageLenght += bytesRead;

            memoryStream.Close();
            cryptoStream.Close();

            // Only the bytes actually read are decoded, leaving out the unused tail of the buffer.
            return Encoding.UTF8.GetString(plainMessageBytes, 0, messageLenght);
        }

        public static string EncryptedData<Model>(Model data, string encryptedKey, string encryptedVector) where Model : class
        {
            return EncryptDataToMemory(TaskNewtonsoft.SerializarObjetoAJSON(data), encryptedKey, encryptedVector);
        }

        public static Model DecryptData<Model>(string data, string encryptedKey, string encryptedVector) where Model : class
        {
            var jsonEncrypted = DecryptDataToMemory(data, encryptedKey, encryptedVector);
            return TaskNewtonsoft.DeserializarObjeto<Model>(jsonEncrypted);
        }

        public static string GetEncryptedVector()
        {
            // Produces 16 random bytes, which Base64 turns into 24 characters and which fit the IV
            // length this class requires.
            var randomBytes = new byte[16];

            using (var generator = RandomNumberGenerator.Create())
            {
                generator.GetBytes(randomBytes);
            }
            return Convert.ToBase64String(randomBytes, 0, randomBytes.Length);
        }
    }
}
