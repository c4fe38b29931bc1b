/*
 * Lists transaction view kinds; None is zero and the rest count up.
 */
namespace Telnotor.Net.Mobile.Wallet.Core.Entities.Enumerators
{
    public enum TypeViewTransaction
    {
        None,
        Pin,
        Package,
        Providers
    }
}
