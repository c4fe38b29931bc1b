/*
 * Wraps a message together with a data payload of type T.
 */
namespace Telnotor.AppMovil.CoreWallet.Models.DataServices
{
    public class ResponseAutentication<T>
    {
        public string Message { get; set; }
        public T Data { get; set; }
    }
}
