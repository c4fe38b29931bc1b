// Stand-in for Acr.UserDialogs: alerts and confirmations are shown through the current
// MainPage's DisplayAlert, so the answer comes from whoever uses the screen (the host).
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Acr.UserDialogs
{
    public class AlertConfig
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public string OkText { get; set; } = "Ok";
    }

    public class ConfirmConfig
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public string OkText { get; set; } = "Ok";
        public string CancelText { get; set; } = "Cancel";
    }

    public interface IUserDialogs
    {
        Task AlertAsync(AlertConfig config, CancellationToken? cancelToken = null);
        Task<bool> ConfirmAsync(ConfirmConfig config, CancellationToken? cancelToken = null);
    }

    public static class UserDialogs
    {
        public static IUserDialogs Instance { get; set; } = new PageUserDialogs();
    }

    internal class PageUserDialogs : IUserDialogs
    {
        /// <summary>
        /// Both methods ignore cancelToken in this stub; in Acr.UserDialogs, cancelling the token
        /// dismisses the dialog and cancels the returned task.
        /// </summary>
        public Task AlertAsync(AlertConfig config, CancellationToken? cancelToken = null)
            => Application.Current.MainPage.DisplayAlert(config.Title, config.Message, config.OkText);

        public Task<bool> ConfirmAsync(ConfirmConfig config, CancellationToken? cancelToken = null)
            => Application.Current.MainPage.DisplayAlert(config.Title, config.Message, config.OkText, config.CancelText);
    }
}
