namespace Telnotor.Net.Mobile.Wallet.Core.Entities.Enumerators
{
    /// <summary>
	///     Clase que lista los posibles origenes de la lista para los filtros
	/// </summary>
	public enum TypeFilterCommand
    {
        /// <summary>Indica lista de un servicio.</summary>
        TypeService = 0,

        /// <summary>Indica lista de proveedores.</summary>
        Provider,

        /// <summary>Indica lista de categorias.</summary>
        Category
    }
}
