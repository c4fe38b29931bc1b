using Telnotor.AppMovil.CoreWallet.Models.DataServices;

namespace BilleteraMovil.Models.Services
{
    /// <summary>
    /// Respuesta de la autenticación del usuario.
    /// </summary>
    public class UserAutenticationSolvitor
    {
        public string Ouod { get; set; }
        public string Token { get; set; }
        public UserData UserData { get; set; }
    }
}
