/*
 * Keeps objects in preferences as encrypted JSON, using Rijndael through TaskBase's essentials
 * service. StoreEncryptedDataInMemory creates a key text and a random 16-byte vector when none
 * exist or when resetKeys is true, and saves both. It then serializes, encrypts and stores the
 * Base64 result under the caller's key. GetDataInToMemory reads that entry, decrypts it with the
 * stored key and vector, and deserializes it. Both directions hash the key text with SHA-256, so
 * the same text always gives the same 32-byte key.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Telnotor.Net.Mobile.Wallet.Core.Utilities.Task
{
    public static class TaskDataSecurity
    {
        public static string EncryptDataToMemory(string plainMessage, string Key, string IV)
        {
            // SHA-256 always gives 32 bytes, so the cipher uses a 256-bit key whatever the key
            // text's length. The IV text must be Base64 of 16 bytes, or the IV setter throws.
            Byte[] EncryptionKey = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(Key)); Byte[] IvKey = Convert.FromBase64String(IV);
            string encryptedData = null;
            using (var rm = Rijndael.Create())
            {
                rm.Mode = CipherMode.ECB;
                rm.Padding = PaddingMode.PKCS7;
                rm.Key = EncryptionKey;
                rm.IV = IvKey;

                using (var memoryStream = new MemoryStream())
                {
                    using (var cryptoStream = new CryptoStream(memoryStream, rm.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        var messageArray = Encoding.UTF8.GetBytes(plainMessage);
                        cryptoStream.Write(messageArray, 0, messageArray.Length);
                        // FlushFinalBlock writes the PKCS7-padded last block before the buffer is
                        // read. Output is whole 16-byte blocks, so a 20-byte message becomes 32
                        // bytes.
                        cryptoStream.FlushFinalBlock();

                        var buffer = memoryStream.ToArray();
                        memoryStream.Close();
                        cryptoStream.Close();

                        encryptedData = Convert.ToBase64String(buffer);
                    }
                }
            }

            return encryptedData;
        }

        public static string DecryptDataToMemory(string encryptedMessage, string Key, string IV)
        {
            var buffer = Convert.FromBase64String(encryptedMessage);
            // With PKCS7 the plaintext is shorter than the ciphertext, so a buffer of the
            // ciphertext's length is enough.
            Byte[] decryptedDataBlock = new Byte[buffer.Length];
            Byte[] EncryptionKey = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(Key)); Byte[] IvKey = Convert.FromBase64String(IV);
            string decryptedData = null;
            using (var rm = Rijndael.Create())
            {
                rm.Mode = CipherMode.ECB;
                rm.Padding = PaddingMode.PKCS7;
                rm.Key = EncryptionKey;
                rm.IV = IvKey;
                using (var memoryStream = new MemoryStream(buffer))
                {
                    using (var cryptoStream = new CryptoStream(memoryStream, rm.CreateDecryptor(), CryptoStreamMode.Read))
                    {
                        int totalDecryptData = 0, read;
                        // Read can return fewer bytes than requested, so the loop advances the
                        // offset until Read returns 0. totalDecryptData ends as the unpadded
                        // length.
                        while ((read = cryptoStream.Read(decryptedDataBlock, totalDecryptData, decryptedDataBlock.Length - totalDecryptData)) > 0)
                            totalDecryptData += read;
                        memoryStream.Close();
                        cryptoStream.Close();
                        decryptedData = Encoding.UTF8.GetString(decryptedDataBlock, 0, totalDecryptData);
                    }
                }
            }

            return decryptedData;
        }

        public static void StoreEncryptedDataInMemory<Model>(string keyData, Model data, bool resetKeys = false) where Model : class
        {
            // New key material is created only when both entries are empty or resetKeys is true.
            // After a reset, values stored earlier no longer decrypt with the new key.
            if ((string.IsNullOrEmpty(TaskBase.ServiceXamarinEssentials.PreferencesGet("encryptedKey", string.Empty)) && string.IsNullOrEmpty(TaskBase.ServiceXamarinEssentials.PreferencesGet("encryptedVector", string.Empty))) || resetKeys == true)
            {
                var ivKey = new byte[16];
                using (var random = RandomNumberGenerator.Create())
                    random.GetBytes(ivKey);

                // The key text is a GUID written as 32 hex digits. It is hashed before use.
                TaskBase.ServiceXamarinEssentials.PreferencesSet("encryptedKey", Guid.NewGuid().ToString("N"));
                TaskBase.ServiceXamarinEssentials.PreferencesSet("encryptedVector", Convert.ToBase64String(ivKey, 0, ivKey.Length));
            }

            // The key and vector are read back from preferences, so encryption uses exactly what
            // was stored. Null data throws in SerializarObjetoAJSON.
            var encriptMessage = EncryptDataToMemory(data.SerializarObjetoAJSON(), TaskBase.ServiceXamarinEssentials.PreferencesGet("encryptedKey", string.Empty), TaskBase.ServiceXamarinEssentials.PreferencesGet("encryptedVector", string.Empty));
            TaskBase.ServiceXamarinEssentials.PreferencesSet(keyData, encriptMessage);
        }

        public static Model GetDataInToMemory<Model>(string keyData) where Model : class
        {
            var encriptMessage = TaskBase.ServiceXamarinEssentials.PreferencesGet(keyData, string.Empty);

            // A missing entry returns null without reading the keys.
            if (string.IsNullOrEmpty(encriptMessage)) return null;

            var dataParsed = DecryptDataToMemory(encriptMessage, TaskBase.ServiceXamarinEssentials.PreferencesGet("encryptedKey", string.Empty), TaskBase.ServiceXamarinEssentials.PreferencesGet("encryptedVector", string.Empty));
            return dataParsed.DeserializarObjeto<Model>();
        }
    }
}
