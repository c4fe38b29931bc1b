/*
 * Runs an inactivity session shared through Instance. A stopwatch measures the time since the
 * session started or was last extended, and a one-second Xamarin.Forms timer ends the session once
 * that time reaches the configured duration. Ending the session closes popups, returns to the root
 * page and passes the expired duration to the StartSession callback. StartSessionBackground
 * records when the app left the foreground, and ValidateSessionBackground later ends or extends
 * the session against the background threshold. Each start or extension also replaces the
 * cancellation source that TaskDialogAlerts passes to its dialogs.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Xamarin.Forms;

namespace Telnotor.Net.Mobile.Wallet.Core.Utilities.Task
{
    public sealed class TaskAppSessionManager
    {
        readonly Stopwatch StopWatch = new Stopwatch();
        DateTime DateTimeBackground { get; set; }

        /// <summary>
        /// A Lazy with no factory builds the instance through the public parameterless constructor
        /// on the first read of Instance.
        /// </summary>
        static readonly Lazy<TaskAppSessionManager> lazy = new Lazy<TaskAppSessionManager>();

        public static TaskAppSessionManager Instance
        {
            get
            {
                return lazy.Value;
            }
        }

        private int SessionThreasholdInMillisecondsBackground { get; set; }
        private int SessionDurationInInMilliseconds { get; set; }
        private Action<int> ActionEndSession { get; set; }
        
        /// <summary>
        /// The timer callback returns this value, so setting it to false stops the timer at its
        /// next tick and makes both background methods return early.
        /// </summary>
        private bool IsTimerRunning { get; set; }
        
        public void EndSession()
        {
            if (StopWatch.IsRunning)
            {
                TaskDialogAlerts.CancellationTokenSource = null;
                StopWatch.Stop();
            }
        }

        public void ExtendSession()
        {
            if (StopWatch.IsRunning)
            {
                InitCancellationTokenSourceForAlerts();
                StopWatch.Restart();
            }
        }

        /// <summary>
        /// The stopwatch is restarted only when it is stopped, so a call during a session changes
        /// the limits and callback without resetting the elapsed time.
        /// </summary>
        public void StartSession(Action<int> actionEndSession, int sessionThreasholdInMilliseconds = 60 * 1000, int sessionThreasholdSecondsBackground = 30 * 1000)
        {
            SessionDurationInInMilliseconds = sessionThreasholdInMilliseconds;
            SessionThreasholdInMillisecondsBackground = sessionThreasholdSecondsBackground;
            ActionEndSession = actionEndSession;
            if (!StopWatch.IsRunning)
            {
                StopWatch.Restart();
            }
            IsTimerRunning = true;
            InitCancellationTokenSourceForAlerts();
            // With the 60000 ms default, the session ends on the first tick at or after 60 s.
            Device.StartTimer(new TimeSpan(0, 0, 1), () =>
            {
                if (StopWatch.IsRunning)
                {
                    if (StopWatch.Elapsed.TotalMilliseconds >= SessionDurationInInMilliseconds)
                    {
                        ExecuteEndSession(true, SessionDurationInInMilliseconds);
                    }
                }

                return IsTimerRunning;
            });
        }

        /// <summary>
        /// When fromClose is false, only the stopwatch and timer stop. A duration of 0 is replaced
        /// by the configured duration before it reaches the callback.
        /// </summary>
        public void ExecuteEndSession(bool fromClose = true, int sessionDurationInInMilliseconds = 0)
        {
            if (fromClose)
            {
                if (sessionDurationInInMilliseconds == 0)
                    sessionDurationInInMilliseconds = SessionDurationInInMilliseconds;

                // Popups are closed before PopToRootAsync, and the callback runs after both
                // awaits. EndSession below does not wait for this block.
                Device.BeginInvokeOnMainThread(async () => 
                {
                    if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Any())
                        await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAllAsync(true);

                    await Application.Current.MainPage.Navigation.PopToRootAsync(); // Back to MainPage
                    ActionEndSession(sessionDurationInInMilliseconds);
                });
            }
            EndSession();
            IsTimerRunning = false;
        }

        public void StartSessionBackground()
        {
            if (!IsTimerRunning) return;

            IsTimerRunning = true;
            DateTimeBackground = DateTime.Now;
        }

        /// <summary>
        /// Dialogs using this token are cancelled after the background threshold, counted from this
        /// call.
        /// </summary>
        private void InitCancellationTokenSourceForAlerts()
        {
            TaskDialogAlerts.CancellationTokenSource = new CancellationTokenSource();
            TaskDialogAlerts.CancellationTokenSource.CancelAfter(SessionThreasholdInMillisecondsBackground);
        }

        public void ValidateSessionBackground()
        {
            if (!IsTimerRunning) return;
            // Example: returning 40 s after leaving is above the 30000 ms default, so the session
            // ends and the callback gets 30000. Returning after 20 s restarts the stopwatch
            // instead.
            if ((DateTime.Now - DateTimeBackground).TotalMilliseconds > SessionThreasholdInMillisecondsBackground)
                ExecuteEndSession(true, SessionThreasholdInMillisecondsBackground);
            else
                ExtendSession();
        }
    }
}
