/*
 * Parses an EMVCo-style payment QR payload into QRData by walking its ID + length + value tags
 * from left to right. The static cursor (from, to, count) and the payload copy _sQRData are shared
 * and moved by every helper. getSimpleData reads one top-level tag, getSimpleObjData splits a
 * value into optional sub-tags 00 and 01, and getAdditionalDataTag62 reads sub-tags 01 to 09.
 * Because this state is static, ReadQRData resets it in its finally block, and calls must not
 * overlap across threads.
 */
using Telnotor.Net.Mobile.Wallet.Core.Entities.QRCode;
using System.Globalization;


namespace Telnotor.Net.Mobile.Wallet.Core.Utilities.Task
{
    public static class TaskReadQREMVCo
    {
        /// <summary>
        /// Start index of the next tag in _sQRData. It moves past each tag's ID, length and value
        /// as they are read.
        /// </summary>
        static int from = 0;
        /// <summary>
        /// Used as a substring length, not an end index. It is 2 while an ID or length is read, the
        /// value length right after getSimpleData, and _sQRData.Length as the value that stops
        /// ReadQRData's loop.
        /// </summary>
        static int to = 2;
        static int count = 0;
        static string _TagReference = string.Empty;
        static string _sQRData = string.Empty;
        /// <summary>
        /// Each tag is coded as follows: ID + Length + Val, on which the ID is a two-digit number that determines the field described by
        /// the tag, the length is an two-digit number that indicates the character number Val and finally Val is alphanumeric up to 99
        /// characters that give the value to a specific field.
        /// https://www.emvco.com/
        /// </summary>
        public static QRData ReadQRData(string QRData)
        {
            _sQRData = QRData;
            QRData _qrData = new QRData();
            string simpleDataLength = string.Empty;
            try
            {
                // While to is 2 the loop keeps running, and the end of the payload stops it
                // through getStringByPosition returning null. For "0002AB", the read at index 6
                // fails. A null payload throws here and yields null, and a payload of two
                // characters or fewer returns an empty QRData.
                while (to < _sQRData.Length)
                {
                    _TagReference = getStringByPosition(from, to);
                    if (!string.IsNullOrEmpty(_TagReference))
                    {
                        switch (_TagReference)
                        {
                            // For simple tags, getSimpleData leaves from at the value start and to
                            // at its length, so from += to lands on the next tag. For
                            // "000201010211", tag 00 reads value "01" and moves from 0 to 6, then
                            // tag 01 reads "11" and moves from to 12.
                            case "00":
                                _qrData.IndicatorEMV = getSimpleData();
                                from += to;
                                break;
                            case "01":
                                _qrData.QRType = getSimpleData();
                                from += to;
                                break;
                            // For composite tags, simpleDataLength holds the raw value text, not a
                            // length. Because getSimpleObjData sets to back to 2, the cursor is
                            // advanced by the text's length instead of by to.
                            case "49":
                                simpleDataLength = getSimpleData();
                                _qrData.MerchantInformation.IdAcquirer = getSimpleObjData(simpleDataLength);
                                // If getSimpleData returned null, .Length throws here and the
                                // whole parse returns null. A simple tag in the same case just
                                // keeps a null field and continues.
                                from += simpleDataLength.Length;
                                break;
                            case "50":
                                simpleDataLength = getSimpleData();
                                _qrData.MerchantInformation.UniqueMerchantCode = getSimpleObjData(simpleDataLength);
                                from += simpleDataLength.Length;
                                break;
                            case "51":
                                _qrData.MerchantInformation.AggregatorMerchantCode = getSimpleData();
                                from += to;
                                break;
                            case "52":
                                _qrData.MerchantInformation.AdditionalMerchantInformation.MCC = getSimpleData();
                                from += to;
                                break;
                            case "53":
                                _qrData.Transaction.CurrencyCode = getSimpleData();
                                from += to;
                                break;
                            case "54":
                                _qrData.Transaction.TransactionAmount = getSimpleData();
                                from += to;
                                break;
                            case "55":
                                _qrData.Transaction.TipIndicator = getSimpleData();
                                from += to;
                                break;
                            case "56":
                                _qrData.Transaction.Tip = getSimpleData();
                                from += to;
                                break;
                            case "57":
                                _qrData.Transaction.TipPercent = getSimpleData();
                                from += to;
                                break;
                            case "58":
                                _qrData.MerchantInformation.AdditionalMerchantInformation.CountryCode = getSimpleData();
                                from += to;
                                break;
                            case "59":
                                _qrData.MerchantInformation.AdditionalMerchantInformation.MerchantName = getSimpleData();
                                from += to;
                                break;
                            case "60":
                                _qrData.MerchantInformation.AdditionalMerchantInformation.CityCode = getSimpleData();
                                from += to;
                                break;
                            case "61":
                                _qrData.MerchantInformation.AdditionalMerchantInformation.PostalCode = getSimpleData();
                                from += to;
                                break;
                            case "62":
                                simpleDataLength = getSimpleData();
                                _qrData.AdditionalData = getAdditionalDataTag62(simpleDataLength);
                                from += simpleDataLength.Length;
                                break;
                            case "80":
                                simpleDataLength = getSimpleData();
                                _qrData.MerchantInformation.AdditionalMerchantInformation.Channel = getSimpleObjData(simpleDataLength);
                                from += simpleDataLength.Length;
                                break;
                            case "81":
                                simpleDataLength = getSimpleData();
                                _qrData.Transaction.Taxes.IVACondition = getSimpleObjData(simpleDataLength);
                                from += simpleDataLength.Length;
                                break;
                            case "82":
                                simpleDataLength = getSimpleData();
                                _qrData.Transaction.Taxes.IVA = getSimpleObjData(simpleDataLength);
                                from += simpleDataLength.Length;
                                break;
                            case "83":
                                simpleDataLength = getSimpleData();
                                _qrData.Transaction.Taxes.IVABase = getSimpleObjData(simpleDataLength);
                                from += simpleDataLength.Length;
                                break;
                            case "84":
                                simpleDataLength = getSimpleData();
                                _qrData.Transaction.Taxes.INCCondition = getSimpleObjData(simpleDataLength);
                                from += simpleDataLength.Length;
                                break;
                            case "85":
                                simpleDataLength = getSimpleData();
                                _qrData.Transaction.Taxes.INC = getSimpleObjData(simpleDataLength);
                                from += simpleDataLength.Length;
                                break;
                            case "90":
                                simpleDataLength = getSimpleData();
                                _qrData.Transaction.SeqTransaction = getSimpleObjData(simpleDataLength);
                                from += simpleDataLength.Length;
                                break;
                            case "91":
                                simpleDataLength = getSimpleData();
                                _qrData.Transaction.SecurityField = getSimpleObjData(simpleDataLength);
                                from += simpleDataLength.Length;
                                break;
                            case "63":
                                _qrData.CRC = getSimpleData();
                                from += to;
                                break;
                            case "64":
                                // The value is read only to move the cursor past it and is not
                                // stored.
                                getSimpleData();
                                from += to;
                                break;
                            default:
                                // Any ID not listed, for example "99", ends parsing: to takes the
                                // stop value, the fields read so far are returned, and the rest of
                                // the payload is left unread.
                                to = _sQRData.Length;
                                break;
                        }
                        // Only the stop value survives this check. Any other to is reset so the
                        // next ID is read as two characters.
                        if (to != _sQRData.Length)
                        {
                            to = 2;
                        }
                    }
                    else
                    {
                        // A null tag means fewer than two characters remain at from, so parsing
                        // ends with what has been read.
                        to = _sQRData.Length;
                    }
                }
                return _qrData;
            }
            catch
            {
                // An exception that the helpers do not swallow, such as from a null payload or a
                // failed composite tag, discards all fields read so far.
                return null;
            }
            finally
            {
                // The static cursor is reset on every exit, including a caught exception, so the
                // next call starts at index 0.
                to = 2;
                from = 0;
                count = 0;
            }
        }
        /// <summary>
        /// getStringByPosition
        /// </summary>
        private static string getStringByPosition(int from, int to)
        {
            try
            {
                // Substring throws when from + to passes the end of the payload, and the catch
                // turns that into null.
                string result = _sQRData.Substring(from, to);
                if (!string.IsNullOrEmpty(result))
                {
                    return result;
                }
            }
            catch { }
            return null;
        }
        /// <summary>
        /// getSimpleData
        /// </summary>
        private static string getSimpleData()
        {
            try
            {
                // Steps past the two-character ID, parses the two-digit length, steps past it and
                // sets to to that length, so the value is read from its start. For "5903ABC" at
                // from 0, this gives from 4, to 3 and value "ABC".
                from += 2;//traverse reference
                count = parseLength(getStringByPosition(from, to));
                from += 2;//traverse reference
                to = count;
                return getStringByPosition(from, to);
            }
            catch
            {
                // A non-numeric length yields null here after from has already moved by 2. A value
                // longer than the remaining text yields null from getStringByPosition instead,
                // with to left at that length.
                return null;
            }
        }
        /// <summary>
        /// parseLength
        /// </summary>
        private static int parseLength(string digits)
        {
            // NumberStyles.None accepts digits only, so " 5", "+5" or "0A" throw FormatException
            // and null throws ArgumentNullException, while "07" parses to 7.
            return int.Parse(digits, NumberStyles.None, CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// getSimpleObjData
        /// </summary>
        private static GenericData getSimpleObjData(string sSimpleData)
        {
            try
            {
                // Reads an optional sub-tag 00 into Key and then an optional 01 into Value, each
                // only at the current position, using local counters that leave the static cursor
                // alone. "0004ABCD0102XY" gives Key "ABCD" and Value "XY", while "0102XY" leaves
                // Key unset.
                int _from = 0;
                int _to = 2;
                int count = 0;
                GenericData genericData = new GenericData();

                //Digit Key
                if ((_from + _to <= sSimpleData.Length) && (sSimpleData.Substring(_from, _to) == "00"))
                {
                    _from += 2;//traverse reference
                    count = parseLength(sSimpleData.Substring(_from, _to));
                    _from += 2;//traverse reference
                    _to = count;
                    genericData.Key = sSimpleData.Substring(_from, _to);
                    _from += count;
                    _to = 2;
                }
                //Digit Value
                if ((_from + _to <= sSimpleData.Length) && (sSimpleData.Substring(_from, _to) == "01"))
                {
                    _from += 2;//traverse reference
                    count = parseLength(sSimpleData.Substring(_from, _to));
                    _from += 2;//traverse reference
                    _to = count;
                    genericData.Value = sSimpleData.Substring(_from, _to);
                    _from += count;
                }
                // Sets the shared static to, not the local _to, back to 2. This line is reached
                // only when neither sub-tag throws.
                to = 2;
                return genericData;
            }
            catch
            {
                // A malformed length, or a Key or Value running past the end, gives null instead
                // of a partial GenericData.
                return null;
            }
        }
        /// <summary>
        /// getAdditionalDataTag62
        /// </summary>
        private static AdditionalData getAdditionalDataTag62(string sSimpleData)
        {
            try
            {
                int _from = 0;
                int _to = 2;
                AdditionalData dataTag62 = new AdditionalData();
                // The nine calls share one cursor by ref, and each reads only if its ID is at the
                // cursor, so sub-tags must appear in ascending order. "01" then "05" are both
                // read, but "05" then "01" leaves 01 unread, and an unlisted sub-tag at the cursor
                // blocks all later ones.
                ReadPropertiesAdditionalData(sSimpleData, "01", ref _from, ref _to, ref dataTag62);
                ReadPropertiesAdditionalData(sSimpleData, "02", ref _from, ref _to, ref dataTag62);
                ReadPropertiesAdditionalData(sSimpleData, "03", ref _from, ref _to, ref dataTag62);
                ReadPropertiesAdditionalData(sSimpleData, "04", ref _from, ref _to, ref dataTag62);
                ReadPropertiesAdditionalData(sSimpleData, "05", ref _from, ref _to, ref dataTag62);
                ReadPropertiesAdditionalData(sSimpleData, "06", ref _from, ref _to, ref dataTag62);
                ReadPropertiesAdditionalData(sSimpleData, "07", ref _from, ref _to, ref dataTag62);
                ReadPropertiesAdditionalData(sSimpleData, "08", ref _from, ref _to, ref dataTag62);
                ReadPropertiesAdditionalData(sSimpleData, "09", ref _from, ref _to, ref dataTag62);
                return dataTag62;
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// ReadPropertiesAdditionalData
        /// </summary>
        private static void ReadPropertiesAdditionalData(string sSimpleData, string id, ref int _from, ref int _to, ref AdditionalData dataTag62)
        {
            try
            {
                int count = 0;
                // A bad length or a value overrun in this block is swallowed below. That leaves
                // _from and _to where the failure happened for the remaining IDs.
                if ((_from + _to <= sSimpleData.Length) && (sSimpleData.Substring(_from, _to) == id))
                {
                    _from += 2;//traverse reference
                    count = parseLength(sSimpleData.Substring(_from, _to));
                    _from += 2;//traverse reference
                    _to = count;
                    switch (id)
                    {
                        case "01":
                            dataTag62.BillingNumber = sSimpleData.Substring(_from, _to);
                            break;
                        case "02":
                            dataTag62.MobileNumber = sSimpleData.Substring(_from, _to);
                            break;
                        case "03":
                            dataTag62.StoreLabel = sSimpleData.Substring(_from, _to);
                            break;
                        case "04":
                            dataTag62.LoyaltyNumber = sSimpleData.Substring(_from, _to);
                            break;
                        case "05":
                            dataTag62.ReferenceLabel = sSimpleData.Substring(_from, _to);
                            break;
                        case "06":
                            dataTag62.CustomerLabel = sSimpleData.Substring(_from, _to);
                            break;
                        case "07":
                            dataTag62.Terminal = sSimpleData.Substring(_from, _to);
                            break;
                        case "08":
                            dataTag62.PorposeTransaction = sSimpleData.Substring(_from, _to);
                            break;
                        case "09":
                            dataTag62.AdditionalConsumerDataRequest = sSimpleData.Substring(_from, _to);
                            break;
                    }
                    // Moves the shared cursor past the value and restores a two-character read for
                    // the next sub-tag ID.
                    _from += count;
                    _to = 2;
                }
            }
            catch { }
        }
    }
}
