namespace Telnotor.Net.Mobile.Wallet.Core.Entities.WebServices
{
    /// <summary>
    /// Marca los objetos que viajan como datos de un servicio web.
    /// </summary>
    public interface IDataServices
    {
    }
}
