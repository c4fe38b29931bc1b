/*
 * Holds the shared id, display order and survey view name that OptionsSection and Tabbar inherit.
 */
namespace Telnotor.Net.Mobile.Wallet.Core.Entities.UserControls
{
    public class BaseOptionHome
    {
        public int Id { get; set; }
        public int Order { get; set; }
        public string SurveyNavigationView { get; set; }
    }
}
