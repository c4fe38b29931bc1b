/*
 * String, enum and command extensions for input handling: password rules, digit extraction, email
 * format, enum descriptions and guarded command execution.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Input;

namespace Telnotor.Net.Mobile.Wallet.Core.Utilities.Task
{
    public static class TaskExtensions
    {
        public static bool ValidatePasswordGeneric(this string pass, int lengthMin = 8, bool containSpecialCharacters = true, bool containCapitalLetters = true, bool containLowerCase = true, bool containNumbers = true)
        {
            // Tabs and line breaks are removed first, so they count neither toward the length nor
            // as special characters.
            pass = Regex.Replace(pass, "\t|\n|\r", "");

            // Minimums below 2 fall back to 8.
            if (lengthMin < 2)
                lengthMin = 8;

            bool lenghtOk = pass.Length >= lengthMin;

            if (!lenghtOk)
                return false;

            bool responseAtributes = true;

            if (containSpecialCharacters)
            {
                // Any character that is not a letter or digit counts as special, including a
                // space.
                responseAtributes = pass.Any(ch => !Char.IsLetterOrDigit(ch));
                if (!responseAtributes)
                    return false;
            }

            if (containCapitalLetters)
            {
                responseAtributes = pass.Any(char.IsUpper);
                if (!responseAtributes)
                    return false;
            }

            if (containLowerCase)
            {
                responseAtributes = pass.Any(char.IsLower);
                if (!responseAtributes)
                    return false;
            }

            if (containNumbers)
                responseAtributes = responseAtributes && pass.Any(Char.IsNumber);

            // Example with the defaults: "Passw0rd!" has 9 characters plus a symbol, capital,
            // lower-case letter and digit, so it passes. "password1" fails at the capital check.
            return responseAtributes && lenghtOk;
        }

        public static string GetOnlyNumbers(this string value)
        {
             // Keeps only characters that Char.IsDigit accepts: "12-34 a5" gives "12345".
             return new string(value.Where(Char.IsDigit).ToArray());
        }

        public static bool ValidateEmail(this string email)
        {
            try
            {
                // Validity is whatever MailAddress accepts. Null or empty input raises an
                // ArgumentException and returns false.
                var addr = new System.Net.Mail.MailAddress(email);
                return true;
            }
            catch (FormatException)
            {
                return false;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        public static string GetDescription(this Enum genericEnum)
        {
            var genericEnumType = genericEnum.GetType();
            var memberInfo = genericEnumType.GetMember(genericEnum.ToString());

            if ((memberInfo != null && memberInfo.Length > 0))
            {
                // Returns the first DescriptionAttribute text on the member, otherwise the member
                // name. A combined flags value with no single member falls back to ToString.
                var attribs = memberInfo[0].GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false);
                if ((attribs != null && attribs.Count() > 0))
                    return ((System.ComponentModel.DescriptionAttribute)attribs.ElementAt(0)).Description;
            }
            return genericEnum.ToString();
        }

        public static void ExecuteCommand(this ICommand command, object sender)
        {
            // A null command, or one whose CanExecute returns false, is skipped.
            if (command != null && command.CanExecute(sender))
                command.Execute(sender);
        }
    }
}
