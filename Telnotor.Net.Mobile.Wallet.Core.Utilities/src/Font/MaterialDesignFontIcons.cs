namespace Telnotor.Net.Mobile.Wallet.Core.Utilities.Font
{
    /// <summary>
    /// Glyphs of the Material Design Icons font (MaterialFontFamily), one field per icon name in
    /// PascalCase. The app reads them by name with reflection (GetField), so a field name must match
    /// the name stored in the data exactly.
    /// </summary>
    public static class MaterialDesignFontIcons
    {
        /// <summary>view-grid-plus: the default icon of a section's "more options" tile.</summary>
        public const string ViewGridPlus = "\U000F0F8D";

        /// <summary>account: the profile tab.</summary>
        public const string Account = "\U000F0004";

        /// <summary>cash-multiple: the payments and services section.</summary>
        public const string CashMultiple = "\U000F0116";

        /// <summary>cash-register: bill payment.</summary>
        public const string CashRegister = "\U000F0CF4";

        /// <summary>cellphone: phone recharge.</summary>
        public const string Cellphone = "\U000F011C";

        /// <summary>cellphone-key: token generation.</summary>
        public const string CellphoneKey = "\U000F094E";

        /// <summary>credit-card: the debit card product.</summary>
        public const string CreditCard = "\U000F0FEF";

        /// <summary>credit-card-outline: the credit product.</summary>
        public const string CreditCardOutline = "\U000F019B";

        /// <summary>help-circle: the help tab.</summary>
        public const string HelpCircle = "\U000F02D7";

        /// <summary>home: the home tab.</summary>
        public const string Home = "\U000F02DC";

        /// <summary>swap-horizontal: transfers.</summary>
        public const string SwapHorizontal = "\U000F04E1";

        /// <summary>wallet: the products section.</summary>
        public const string Wallet = "\U000F0584";

        /// <summary>web: a web content option.</summary>
        public const string Web = "\U000F059F";
    }
}
