// TEMPORARY: stands in for files another developer is writing; deleted before merge.
namespace Telnotor.Net.Mobile.Wallet.Core.Utilities.Font { public static class MaterialDesignFontIcons { public const string ViewGridPlus = "x"; } }
namespace BilleteraMovil.Views._2_HomeNavigation.PageOptions.User { public class PageWebView : Xamarin.Forms.ContentPage { public PageWebView(string url) { } } }
namespace BilleteraMovil.Views._1_Login { public partial class PageRegisterUser : Xamarin.Forms.ContentPage { } public partial class PageRememberPassword : Xamarin.Forms.ContentPage { } public partial class PageTermsAndConditions : Xamarin.Forms.ContentPage { } }
