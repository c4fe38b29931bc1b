/*
 * Lists user control kinds, each pinned to an explicit, non-consecutive number.
 */
namespace Telnotor.Net.Mobile.Wallet.Core.Entities.Enumerators
{
    public enum TypeUserControl
    {
        Banner = 2,
        Captcha = 4,
        Certificates = 22,
        TabbarMenufooter = 24
    }
}
