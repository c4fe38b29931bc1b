namespace Telnotor.Net.Mobile.Wallet.Core.Entities.Enumerators
{
    /// <summary>
    /// Enum Type Environment
    /// </summary>
    public enum TypeEnvironment
    {
        /// <summary>Environment for Development</summary>
        Developing = 0,
        /// <summary>Environment for QA</summary>
        QA = 1,
        /// <summary>Environment for Production</summary>
        Production = 2
    }
}
