namespace Telnotor.Net.Mobile.Wallet.Core.Entities.Enumerators
{
    /// <summary>
    /// Enum TypeElement
    /// </summary>
    public enum TypeElement
    {
        /// <summary>Para indicar que el Control Nuget es una Etiqueta.</summary>
        Label,

        Element_Prompt
    }
}
