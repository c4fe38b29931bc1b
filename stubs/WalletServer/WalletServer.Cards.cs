// Stands in for the bank's card key and PIN system: the dynamic keys of the PIN blocks (0800
// gives a key-encrypting key in clear, then a working PIN key encrypted under it, each followed
// by its check digits; 0810 confirms the key received), the card's activation with its first
// PIN (5011), the PIN change (0600/92) and the reassignment of a forgotten PIN (5020). A PIN
// block is ISO-0 (PIN and PAN blocks XORed) under 3DES-ECB with the working key confirmed by the
// user; the OTP operations take the user's last one-time code (5018).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text.Json.Nodes;

namespace LocalServers
{
    /// <summary>A user's PIN keys (3DES, 24 bytes): those issued and not yet confirmed, and the confirmed ones.</summary>
    public sealed class PinKeys
    {
        public byte[] IssuedKek, Kek, IssuedKwp, Kwp;
    }

    public sealed partial class WalletServer
    {
        /// <summary>The PIN keys by user; a user without them (or whose keys go) gets "96" for a PIN block, and the app asks for new keys.</summary>
        public Dictionary<BankUser, PinKeys> UserPinKeys { get; } = new Dictionary<BankUser, PinKeys>();

        private static byte[] TripleDes(byte[] key, byte[] data, bool encrypt)
        {
            using var des = TripleDES.Create();
            des.Key = key;
            return encrypt ? des.EncryptEcb(data, PaddingMode.None) : des.DecryptEcb(data, PaddingMode.None);
        }

        /// <summary>A key's hex and its check digits: the first two bytes of the zero block encrypted under it.</summary>
        private static string KeyData(byte[] sent, byte[] key) =>
            Convert.ToHexString(sent) + Convert.ToHexString(TripleDes(key, new byte[8], true), 0, 2);

        /// <summary>
        /// 0800: "WRKPINBlockFormat" issues a key-encrypting key, sent in clear; "KWPPINBlockFormat"
        /// a working PIN key, sent under the confirmed key-encrypting key. The reply is the list the
        /// app reads: a 0810 with the response code, and the 0800 with the KeyData.
        /// </summary>
        private JsonNode IssueKey(BankUser user, JsonObject message)
        {
            var confirmation = Answer(message, "00");
            confirmation["MessageType"] = "0810";
            if (!UserPinKeys.TryGetValue(user, out PinKeys keys))
                UserPinKeys[user] = keys = new PinKeys();
            // 24-byte keys (K1, K2, K3): TripleDES refuses a key whose parts repeat.
            byte[] key = RandomNumberGenerator.GetBytes(24);
            var reply = message.DeepClone().AsObject();
            switch ((string)message["KeyInformation"])
            {
                case "WRKPINBlockFormat":
                    keys.IssuedKek = key;
                    reply["KeyData"] = KeyData(key, key);
                    break;
                case "KWPPINBlockFormat" when keys.Kek != null:
                    keys.IssuedKwp = key;
                    reply["KeyData"] = KeyData(TripleDes(keys.Kek, key, true), key);
                    break;
                default:
                    confirmation = Answer(confirmation, "96", "No hay una llave confirmada para cifrar la llave pedida");
                    return new JsonArray(confirmation);
            }
            return new JsonArray(confirmation, reply);
        }

        /// <summary>0810: the app confirms the key it received and checked; from then on the key is the user's.</summary>
        private JsonObject ConfirmKey(BankUser user, JsonObject message)
        {
            UserPinKeys.TryGetValue(user, out PinKeys keys);
            string keyData = (string)message["KeyData"];
            if ((string)message["KeyInformation"] == "WRKPINBlockFormat" && keys?.IssuedKek != null && keyData == KeyData(keys.IssuedKek, keys.IssuedKek))
                (keys.Kek, keys.IssuedKek) = (keys.IssuedKek, null);
            else if ((string)message["KeyInformation"] == "KWPPINBlockFormat" && keys?.IssuedKwp != null && keys.Kek != null
                && keyData == KeyData(TripleDes(keys.Kek, keys.IssuedKwp, true), keys.IssuedKwp))
                (keys.Kwp, keys.IssuedKwp) = (keys.IssuedKwp, null);
            else
                return Answer(message, "96", "La llave confirmada no es la enviada");
            return Answer(message, "00");
        }

        /// <summary>The PIN of an ISO-0 PIN block under the user's working key for the card's PAN; null if it does not decode.</summary>
        private string PinOf(BankUser user, BankProduct card, string pinBlock)
        {
            if (!UserPinKeys.TryGetValue(user, out PinKeys keys) || keys.Kwp == null || pinBlock?.Length != 16 || !pinBlock.All(Uri.IsHexDigit))
                return null;
            byte[] block = TripleDes(keys.Kwp, Convert.FromHexString(pinBlock), false);
            byte[] pan = Convert.FromHexString(card.Pan.Substring(card.Pan.Length - 13, 12).PadLeft(16, '0'));
            string clear = Convert.ToHexString(block.Select((b, i) => (byte)(b ^ pan[i])).ToArray());
            int length = Convert.ToInt32(clear.Substring(1, 1), 16);
            if (clear[0] != '0' || length < 4 || length > 12 || !clear.Substring(2, length).All(char.IsDigit) || clear.Substring(2 + length).Any(c => c != 'F'))
                return null;
            return clear.Substring(2, length);
        }

        /// <summary>
        /// The card and the PIN of the message's PinBlockData, or the decline: a card of the user with
        /// the message's PAN and expiry, in the status asked, and a PIN block under the user's key.
        /// </summary>
        private (BankProduct card, string pin, JsonObject decline) PinRequest(BankUser user, JsonObject message, string status, bool otp)
        {
            BankProduct card = Products.Find(p => p.Document == user.DocumentNumber && p.Pan != null && p.Pan == (string)message["Pan"]);
            if (card == null || card.Expiry != (string)message["CardExpiryDate"])
                return (null, null, Answer(message, "14", "Tarjeta no válida"));
            if (card.StatusCode != status)
                return (null, null, Answer(message, "05", status == "04" ? "La tarjeta no está pendiente de activación" : "La tarjeta no está activa"));
            if (otp && (!otps.TryGetValue(user, out string code) || code != (string)message["OTP"]))
                return (null, null, Answer(message, "55", "Código de verificación incorrecto"));
            string pin = PinOf(user, card, (string)message["PinBlockData"]);
            if (pin == null)
                return (null, null, Answer(message, "96", "No se pudo leer la clave, intenta de nuevo"));
            return (card, pin, null);
        }

        /// <summary>5011: with the user's one-time code, the card waiting for activation gets its first PIN and becomes active.</summary>
        private JsonObject ActivateCard(BankUser user, JsonObject message)
        {
            var (card, pin, decline) = PinRequest(user, message, "04", true);
            if (decline != null)
                return decline;
            otps.Remove(user);
            card.Pin = pin;
            card.StatusCode = "01";
            return Answer(message, "00", "Tarjeta activada");
        }

        /// <summary>0600/92: the active card's PIN changes when PinBlockData holds the current PIN; NewPinBlockData holds the new one.</summary>
        private JsonObject ChangePin(BankUser user, JsonObject message)
        {
            var (card, pin, decline) = PinRequest(user, message, "01", false);
            if (decline != null)
                return decline;
            if (pin != card.Pin)
                return Answer(message, "55", "La clave actual no es correcta");
            string newPin = PinOf(user, card, (string)message["NewPinBlockData"]);
            if (newPin == null)
                return Answer(message, "96", "No se pudo leer la nueva clave, intenta de nuevo");
            card.Pin = newPin;
            return Answer(message, "00", "Clave cambiada");
        }

        /// <summary>5020: with the user's one-time code, the active card gets the new PIN of PinBlockData.</summary>
        private JsonObject ReassignPin(BankUser user, JsonObject message)
        {
            var (card, pin, decline) = PinRequest(user, message, "01", true);
            if (decline != null)
                return decline;
            otps.Remove(user);
            card.Pin = pin;
            return Answer(message, "00", "Clave reasignada");
        }
    }
}
