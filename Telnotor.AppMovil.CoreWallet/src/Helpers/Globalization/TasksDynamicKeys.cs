/*
 * Provides symmetric crypto helpers. They cover Rijndael encryption of text to Base64 and back
 * under a SHA-256-derived key, Triple DES in ECB without padding, hex conversions, and handling of
 * keys that arrive as hex followed by four check-digit characters. GetKeyKEK turns such a string
 * into key bytes and checks them. GetJobKey deciphers a second key under those bytes and checks it
 * the same way, and GetWorkingPINBLOCK enciphers a PIN block under that second key. The calls
 * therefore run in that order, each feeding its returned bytes to the next. Check digits are the
 * first two bytes, in uppercase hex, of eight zero bytes enciphered under the key.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Telnotor.AppMovil.CoreWallet.Helpers.Globalization
{
    public static class TasksDynamicKeys
    {
        /// <summary>
        /// Derives the key as the SHA-256 of Key's UTF-8 bytes, which is always 32 bytes, so any
        /// key text works. IV must decode from Base64 to exactly 16 bytes, the default Rijndael
        /// block size, or setting it throws. Output is Base64 of whole 16-byte blocks: 5 bytes of
        /// text pad to 16 and give 24 Base64 characters.
        /// </summary>
        public static string EncryptDataToMemory(string plainMessage, string Key, string IV)
        {
            var key_GetArrayByte = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(Key));
            var IV_GetArrayByte = Convert.FromBase64String(IV);
            Rijndael RijndaelCipher = Rijndael.Create();
            RijndaelCipher.Mode = CipherMode.ECB;
            RijndaelCipher.Padding = PaddingMode.PKCS7;

            RijndaelCipher.Key = key_GetArrayByte;
            RijndaelCipher.IV = IV_GetArrayByte;

            MemoryStream memoryStream = new MemoryStream();

            CryptoStream cryptoStream = new CryptoStream(memoryStream, RijndaelCipher.CreateEncryptor(), CryptoStreamMode.Write);

            byte[] plainText = Encoding.UTF8.GetBytes(plainMessage);

            cryptoStream.Write(plainText, 0, plainText.Length);
            // Writes the PKCS7 padding block; reading the memory stream before this would miss the
            // last block.
            cryptoStream.FlushFinalBlock();

            byte[] cipherMessageBytes = memoryStream.ToArray();

            memoryStream.Close();
            cryptoStream.Close();

            string cipherMessageString = Convert.ToBase64String(cipherMessageBytes);

            return cipherMessageString;
        }

        /// <summary>
        /// Reverses EncryptDataToMemory and needs the same Key and IV text. A wrong key or
        /// corrupted input fails the padding check with a CryptographicException or returns wrong
        /// text.
        /// </summary>
        public static string DecryptDataToMemory(string encryptedMessage, string Key, string IV)
        {

            byte[] cipherMessageBytes = Convert.FromBase64String(encryptedMessage);
            // PKCS7 plaintext is always shorter than its ciphertext, so a buffer of the ciphertext
            // length holds the whole result.
            byte[] plainMessageBytes = new byte[cipherMessageBytes.Length];

            var key_GetArrayByte = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(Key));
            var IV_GetArrayByte = Convert.FromBase64String(IV);

            Rijndael RijndaelCipher = Rijndael.Create();

            RijndaelCipher.Mode = CipherMode.ECB;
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

            // Only the bytes actually read are decoded; the unused tail of the buffer is left out.
            return Encoding.UTF8.GetString(plainMessageBytes, 0, messageLenght);
        }

        #region 3DES-ECB: Encrypt, Decrypt

        /// <summary>
        /// With no padding, the input must be a multiple of 8 bytes and the key 16 or 24 bytes, or
        /// the call throws. Output has the same length as the input.
        /// </summary>
        public static byte[] Encrypt_TripleDES_ECB(byte[] messageInByte, byte[] key)//plaintext
        {
            TripleDES _tripleDES = TripleDES_ECB_GetInstance();
            _tripleDES.Key = key;

            return _tripleDES.CreateEncryptor().TransformFinalBlock(messageInByte, 0, messageInByte.Length);
        }

        public static byte[] Decrypt_TripleDES_ECB(byte[] messageInByte, byte[] key)//CypherText
        {
            TripleDES _tripleDES = TripleDES_ECB_GetInstance();
            _tripleDES.Key = key;

            return _tripleDES.CreateDecryptor().TransformFinalBlock(messageInByte, 0, messageInByte.Length);
        }

        #endregion 3DES-ECB: Encrypt, Decrypt
        #region Conversiones de HEX a Byte  y Byte a HEX
        /// <summary>
        /// Reads one byte from each two characters at even positions: "0A1F" gives {0x0A, 0x1F}. An
        /// odd length throws at the last Substring, and non-hex characters throw in Convert.ToByte.
        /// </summary>
        public static byte[] Convert_StringHexadecimal_ToByteArray(string hexadecimal)
        {
            return Enumerable
                .Range(0, hexadecimal.Length)
                .Where(x => x % 2 == 0)
                .Select(x => Convert
                    .ToByte(hexadecimal.Substring(x, 2), 16))
                .ToArray();
        }

        /// <summary>
        /// Returns one uppercase two-character string per byte, so {10, 255} gives {"0A", "FF"}.
        /// Null or empty input yields null rather than an empty array.
        /// </summary>
        public static string[] Convert_Bytes_ToBytesInHexadecimal(byte[] _bytes)
        {
            if (_bytes == null || _bytes.Count() == 0)
                return null;

            string[] byteStringArray = new string[_bytes.Length];

            for (int i = 0; i < _bytes.Length; ++i)
            {
                string _hex = String.Format("{0:X2}", Convert.ToInt32(_bytes[i]));
                byteStringArray[i] = _hex;
            }
            return byteStringArray;
        }
        #endregion
        #region Keys

        /// <summary>
        /// Splits the service string into a hex key and check digits, enciphers eight zero bytes
        /// under the key, and compares the first two result bytes as hex with the check digits. The
        /// map holds "KEK" as the key bytes, "Checkdigits" as the given text and "IsValidKey" as
        /// the outcome. A mismatch is only flagged, not thrown.
        /// </summary>
        public static Dictionary<string, object> GetKeyKEK(string kekDataService)
        {
            byte[] workingKey = new byte[8];
            var kekService = DecomposeDynamicKeysDataService(kekDataService);

            byte[] _KEK = Convert_StringHexadecimal_ToByteArray(kekService["Key"]);
            var _kekEnc = Convert_Bytes_ToBytesInHexadecimal(TasksDynamicKeys.Encrypt_TripleDES_ECB(workingKey, _KEK));
            // Yields four hex characters from the first two bytes; for example, 0x1A and 0x2B give
            // "1A2B". Equals is case-sensitive, so lowercase check digits never match.
            string _kekStr = _kekEnc[0] + _kekEnc[1];

            var  result = new Dictionary<string, object>();

            result.Add("KEK",_KEK);
            result.Add("Checkdigits", kekService["Checkdigits"]);

            if (kekService["Checkdigits"].Equals( _kekStr))
                result.Add("IsValidKey", true);
            else
                result.Add("IsValidKey", false);

            return result;
        }

        /// <summary>
        /// The hex key in kwpDataServices is deciphered with Triple DES under keyKek, such as the
        /// "KEK" bytes from GetKeyKEK. The result is checked like GetKeyKEK, by enciphering eight
        /// zero bytes under it. "KWP" in the returned map holds the deciphered bytes used by
        /// GetWorkingPINBLOCK.
        /// </summary>
        public static Dictionary<string, object> GetJobKey(string kwpDataServices, byte[] keyKek)
        {
            byte[] workingKey = new byte[8];
            var kwpService = DecomposeDynamicKeysDataService(kwpDataServices);

            string KWP = kwpService["Key"];
            byte[] _kwpEnc = TasksDynamicKeys.Convert_StringHexadecimal_ToByteArray(KWP);

            var _kek = Convert_Bytes_ToBytesInHexadecimal(keyKek);
            var _kwpStr = Convert_Bytes_ToBytesInHexadecimal(_kwpEnc);

            byte[] decrypted_kwp = TasksDynamicKeys.Decrypt_TripleDES_ECB(_kwpEnc, keyKek);
            var _kwp = String.Join("", Convert_Bytes_ToBytesInHexadecimal(decrypted_kwp));
       
            var chkKwpEncr = Convert_Bytes_ToBytesInHexadecimal(TasksDynamicKeys.Encrypt_TripleDES_ECB(workingKey, decrypted_kwp));                
            string _kwpStr1 = chkKwpEncr[0] + chkKwpEncr[1];

            var result = new Dictionary<string, object>();
            result.Add("KWP", decrypted_kwp);
            result.Add("Checkdigits", kwpService["Checkdigits"]);

            if (kwpService["Checkdigits"].Equals(_kwpStr1))
                result.Add("IsValidKey", true);
            else
                result.Add("IsValidKey", false);


            return result;
        }

        /// <summary>
        /// Builds a format 0 PIN block, XORs it with the PAN block, enciphers the 8 bytes under
        /// decrypted_kwp and returns 16 uppercase hex characters. Example: PIN "1234" gives
        /// "041234FFFFFFFFFF" and PAN "4111111111111111" gives "0000111111111111"; their XOR is
        /// what gets enciphered.
        /// </summary>
        public static string GetWorkingPINBLOCK(string pin, string pan,byte[] decrypted_kwp) 
        {
            string pinBlock = GetPINBlock_FormatoISO0(pin);
            string panBlock = GetPANBlock(pan);
            var pinBlockEncrypted = Convert_Bytes_ToBytesInHexadecimal(Encrypt_TripleDES_ECB(pinBlock.XOR(panBlock), decrypted_kwp));
            var list_getWorkingPINBLOCK = new List<string>();

            string _itemUpdated = "";

            foreach (var item in pinBlockEncrypted)
            {
                if (item.Length == 1)
                    _itemUpdated = item.PadLeft(2, '0');
                else
                    _itemUpdated = item;

                list_getWorkingPINBLOCK.Add(_itemUpdated);
            }

            return string.Join("", list_getWorkingPINBLOCK.ToArray());
        }

        /// <summary>
        /// Treats the last four characters as check digits and everything before them as the key:
        /// "ABCD1234" gives Key "ABCD" and Checkdigits "1234". Fewer than four characters throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static Dictionary<string, string> DecomposeDynamicKeysDataService(string keyDataService) 
        {
            var valueKey = keyDataService.Substring(0, keyDataService.Length - 4);
            var valueCheckdigits = keyDataService.Substring(keyDataService.Length - 4, 4);
            return new Dictionary<string, string>()
            {
                { "Key", valueKey},
                { "Checkdigits", valueCheckdigits}
            };
        }

        #endregion Keys

        #region Private Methods

        private static string GetPINBlock_FormatoISO0(string pin)
        {
            // Writes "0", the PIN length in decimal and the digits, then pads with F to 16
            // characters. A PIN longer than 13 digits gives more than 16 characters, which XOR
            // rejects for unequal length.
            return $"0{pin.Length}{pin}".PadRight(16, 'F');
        }

        private static string GetPANBlock(string cardNumber)
        {
            // Drops the last digit of the card number, keeps the 12 before it and left-pads them
            // with zeros to 16. A card number shorter than 13 characters throws at Substring.
            var panTrunc = cardNumber.Substring(0, cardNumber.Length - 1);
            return panTrunc.Substring(panTrunc.Length - 12).ToString().PadLeft(16, '0');
        }

        //Extensions methods are declared as private to prevent invalid exposure of internal methods and properties to classes that inherit or consume different instances of classes
        private static byte[] XOR(this string operator_1, string operator_2)
        {
            // Both operands are hex strings of equal length, converted to bytes and XORed
            // pairwise. Each failed check throws a plain Exception with its own message.
            if (String.IsNullOrEmpty(operator_1))
                throw new Exception("El primer parámetro requerido es nulo o esta vacío");

            if (String.IsNullOrEmpty(operator_2))
                throw new Exception("El segundo parámetro requerido es nulo o esta vacío");

            if (operator_1.Length != operator_2.Length)
                throw new Exception("Es necesario que los parámetros requeridos, operador 1 y operador 2, cuenten con la misma longitud ");

            var _bytesOperator_1 = Convert_StringHexadecimal_ToByteArray(operator_1);
            var _bytesOperator_2 = Convert_StringHexadecimal_ToByteArray(operator_2);

            byte[] result = new byte[_bytesOperator_1.Length];

            for (int i = 0; i < _bytesOperator_1.Length; i++)
            {
                result[i] = Convert.ToByte(_bytesOperator_1[i] ^ _bytesOperator_2[i]);
            }

            return result;
        }

        private static TripleDES TripleDES_ECB_GetInstance()
        {
            // A new provider on each call keeps calls independent. Padding None leaves callers to
            // supply whole 8-byte blocks.
            return new TripleDESCryptoServiceProvider
            {
                Mode = CipherMode.ECB,
                Padding = PaddingMode.None,
                IV = new byte[8]
            };
        }

        #endregion Private Methods
    }
}
