/*
 * Checks the key handling in TasksDynamicKeys using Triple DES in ECB mode with no padding. A key
 * is valid when the four hex characters after it equal the first two bytes of an 8-byte zero block
 * encrypted under it. The working key arrives encrypted under the key-encrypting key, followed by
 * its own check. The PIN block is checked by decrypting it and undoing the PAN XOR.
 */
using System;
using System.Security.Cryptography;
using Telnotor.AppMovil.CoreWallet.Helpers.Globalization;
using Xunit;

namespace BilleteraMovil.Tests.CoreWallet
{
    public class PinBlockTests
    {
        static byte[] Hex(string hex) => Convert.FromHexString(hex);

        static byte[] TripleDes(byte[] data, byte[] key, bool encrypt)
        {
            using var des = TripleDES.Create();
            des.Key = key;
            // Without padding, the data has to be a whole number of 8-byte blocks. Both the zero
            // block and a 24-byte key qualify.
            return encrypt ? des.EncryptEcb(data, PaddingMode.None) : des.DecryptEcb(data, PaddingMode.None);
        }

        // Keys in 24-byte K1K2K1 form: this machine's OpenSSL 3 refuses 16-byte 3DES keys.
        const string Kek = "0123456789ABCDEFFEDCBA98765432100123456789ABCDEF";
        const string Kwp = "1A2B3C4D5E6F70819192A3B4C5D6E7F81A2B3C4D5E6F7081";

        [Fact]
        public void KeysCarryTheFirstTwoBytesOfTheirEncryptedZeroBlockAsCheckDigits()
        {
            string kekCheck = Convert.ToHexString(TripleDes(new byte[8], Hex(Kek), true)).Substring(0, 4);
            Assert.Equal("08D7", kekCheck);
            Assert.True((bool)TasksDynamicKeys.GetKeyKEK(Kek + kekCheck)["IsValidKey"]);
            // The same key with a different check value is refused.
            Assert.False((bool)TasksDynamicKeys.GetKeyKEK(Kek + "0000")["IsValidKey"]);

            string kwpUnderKek = Convert.ToHexString(TripleDes(Hex(Kwp), Hex(Kek), true));
            string kwpCheck = Convert.ToHexString(TripleDes(new byte[8], Hex(Kwp), true)).Substring(0, 4);
            // GetJobKey decrypts the working key under the key-encrypting key and checks the
            // result against the appended check value.
            var jobKey = TasksDynamicKeys.GetJobKey(kwpUnderKek + kwpCheck, Hex(Kek));

            Assert.True((bool)jobKey["IsValidKey"]);
            // The decrypted working key must equal the one encrypted above.
            Assert.Equal(Kwp, Convert.ToHexString((byte[])jobKey["KWP"]));
        }

        [Fact]
        public void AWorkingKeySentUnderAnotherKeyEncryptingKeyFailsItsCheck()
        {
            string kwpCheck = Convert.ToHexString(TripleDes(new byte[8], Hex(Kwp), true)).Substring(0, 4);
            // Encrypted under a different key, the working key decrypts to other bytes, and the
            // check no longer matches them.
            string kwpUnderAnotherKek = Convert.ToHexString(TripleDes(Hex(Kwp), Hex(Kwp), true));

            Assert.False((bool)TasksDynamicKeys.GetJobKey(kwpUnderAnotherKek + kwpCheck, Hex(Kek))["IsValidKey"]);
        }

        [Fact]
        public void PinBlockIsIso0XoredWithThePanAndEncryptedUnderTheWorkingKey()
        {
            string pinBlock = TasksDynamicKeys.GetWorkingPINBLOCK("1234", "4000001234567899", Hex(Kwp));

            byte[] clear = TripleDes(Hex(pinBlock), Hex(Kwp), false);
            // From 4000001234567899 the check digit is dropped, leaving 400000123456789. Its 12
            // rightmost digits, 000123456789, follow four zeros.
            byte[] pan = Hex("0000000123456789"); // 12 rightmost digits without the check digit
            for (int i = 0; i < 8; i++)
                clear[i] ^= pan[i];

            Assert.Equal(16, pinBlock.Length);
            // Format 0: "0", the PIN length 4, the PIN 1234, and F padding up to 16 hex digits.
            Assert.Equal("041234FFFFFFFFFF", Convert.ToHexString(clear));
        }
    }
}
