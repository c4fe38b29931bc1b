namespace Telnotor.Net.Mobile.Wallet.Core.Entities.Enumerators
{
    /// <summary>Enum that lists the possible paths to the Postilion server</summary>
    public enum ProviderWebServices
    {
        /// <summary>Path to the Postilion server.</summary>
        Postilion
    }
}
