namespace Telnotor.AppMovil.CoreWallet.Models.Services.Configuration
{
    /// <summary>
    /// Marks an object that can travel as the data of a service request (DataServiceSettings.DataServices).
    /// </summary>
    public interface IDataServices
    {
    }
}
