namespace Telnotor.AppMovil.CoreWallet.Models.Services.Configuration
{
    /// <summary>
    /// Marks the credentials sent to authenticate a user.
    /// </summary>
    public interface IAuthentication
    {
    }
}
