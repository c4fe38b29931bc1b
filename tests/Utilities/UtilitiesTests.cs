/*
 * Checks three helpers against values the test builds itself: the EMV QR reader on a string
 * assembled tag by tag, the TOTP generator against a local HMAC-SHA1 reference, and the data
 * encryption by a round trip.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Telnotor.Net.Mobile.Wallet.Core.Utilities.Task;
using Xunit;

namespace BilleteraMovil.Tests.Utilities
{
    public class UtilitiesTests
    {
        /// <summary>
        /// One tag is id, two-digit length, value: Tag("53", "170") gives "5303170".
        /// </summary>
        static string Tag(string id, string value) => id + value.Length.ToString("00") + value;

        [Fact]
        public void EmvQrIsReadTagByTagThroughTheTipPercentToTheCrc()
        {
            // Tags 49 and 62 carry sub-tags in their value, so the reader must parse them as
            // templates to reach the acquirer, billing number and terminal.
            string qr = Tag("00", "01") + Tag("01", "12")
                + Tag("49", Tag("00", "CO.COM.ACQ") + Tag("01", "123456"))
                + Tag("52", "5411") + Tag("53", "170") + Tag("54", "15000.00")
                + Tag("55", "03") + Tag("57", "10")
                + Tag("58", "CO") + Tag("59", "TIENDA LA 14") + Tag("60", "CALI") + Tag("61", "760001")
                + Tag("62", Tag("01", "FAC-77") + Tag("07", "TERM01"))
                + Tag("63", "A1B2");

            var data = TaskReadQREMVCo.ReadQRData(qr);

            Assert.Equal("12", data.QRType);
            Assert.Equal("CO.COM.ACQ", data.MerchantInformation.IdAcquirer.Key);
            Assert.Equal("123456", data.MerchantInformation.IdAcquirer.Value);
            Assert.Equal("15000.00", data.Transaction.TransactionAmount);
            Assert.Equal("10", data.Transaction.TipPercent);
            Assert.Equal("TIENDA LA 14", data.MerchantInformation.AdditionalMerchantInformation.MerchantName);
            Assert.Equal("CALI", data.MerchantInformation.AdditionalMerchantInformation.CityCode);
            Assert.Equal("FAC-77", data.AdditionalData.BillingNumber);
            Assert.Equal("TERM01", data.AdditionalData.Terminal);
            Assert.Equal("A1B2", data.CRC);

            // The cursor is shared between calls: a second read starts from the beginning again.
            Assert.Equal("A1B2", TaskReadQREMVCo.ReadQRData(qr).CRC);
        }

        /// <summary>RFC 6238 reference (HMAC-SHA1, 8 digits, 30 s step).</summary>
        static string ReferenceTotp(byte[] key, long counter)
        {
            // Reverses BitConverter's little-endian bytes so the 8-byte counter is hashed most
            // significant byte first.
            var message = BitConverter.GetBytes(counter);
            Array.Reverse(message);
            var hash = new HMACSHA1(key).ComputeHash(message);
            // The low four bits of the last byte choose where four bytes are read; masking the top
            // bit keeps the result positive, and the modulus leaves eight digits, zero-padded.
            int offset = hash[^1] & 0x0F;
            int binary = ((hash[offset] & 0x7F) << 24) | (hash[offset + 1] << 16) | (hash[offset + 2] << 8) | hash[offset + 3];
            return (binary % 100_000_000).ToString("00000000");
        }

        [Fact]
        public void TotpMatchesTheRfc6238Algorithm()
        {
            var key = Encoding.ASCII.GetBytes("12345678901234567890");
            // Checks the reference first: 59 s at a 30 s step is counter 1.
            Assert.Equal("94287082", ReferenceTotp(key, 59 / 30));

            string token;
            long before, after;
            // Retries until the step is the same before and after the call, so both sides hash one
            // counter even at a step boundary.
            do
            {
                before = DateTimeOffset.UtcNow.ToUnixTimeSeconds() / 30;
                token = TaskTOTP.ComputeTotp(key, totpSize: 8, validationTime: 30, changeSettings: true);
                after = DateTimeOffset.UtcNow.ToUnixTimeSeconds() / 30;
            } while (before != after);

            Assert.Equal(ReferenceTotp(key, before), token);
        }

        [Fact]
        public void EncryptedDataComesBackWhole()
        {
            string text = string.Concat(Enumerable.Repeat("Saldo disponible $1.234.567,89; ", 40));
            string vector = Convert.ToBase64String(new byte[16]);

            // 1,280 characters go through with one password and vector; decrypting with the same
            // two must give them back whole.
            string encrypted = TaskDataSecurity.EncryptDataToMemory(text, "clave", vector);

            Assert.NotEqual(text, encrypted);
            Assert.Equal(text, TaskDataSecurity.DecryptDataToMemory(encrypted, "clave", vector));
        }
    }
}
