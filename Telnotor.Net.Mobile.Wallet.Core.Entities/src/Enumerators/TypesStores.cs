namespace Telnotor.Net.Mobile.Wallet.Core.Entities.Enumerators
{
    /// <summary>
	/// Class TypesStores 
	/// </summary>
	public enum TypesStores
    {
        /// <summary>The unknown</summary>
        Unknown = 0,

        /// <summary>The google play</summary>
        GooglePlay = 1,

        /// <summary>The apple store</summary>
        AppleStore = 2,

        /// <summary>The app gallery</summary>
        AppGallery = 3,

        /// <summary>The from debug vs</summary>
        FromDebugVS = 4,

        /// <summary>Pruebas: instalación de depuración o de origen desconocido</summary>
        Testing = 5
    }
}
