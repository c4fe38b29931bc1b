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
    }
}
