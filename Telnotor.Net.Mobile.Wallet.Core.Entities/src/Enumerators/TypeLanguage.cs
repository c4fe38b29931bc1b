namespace Telnotor.Net.Mobile.Wallet.Core.Entities.Enumerators
{
    /// <summary>Class that quotes the languages available on the platform</summary>
    public enum TypeLanguage
    {
        /// <summary>Class that quotes the Spanish language available on the platform</summary>
        Spanish = 5,

        Es = Spanish,

        es = Spanish,

        EsCo = Spanish
    }
}
