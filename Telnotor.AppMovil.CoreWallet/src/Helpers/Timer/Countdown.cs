/*
 * Counts down from StartTime to EndDTime on a Xamarin.Forms timer. It publishes RemainTime through
 * property change notification, raises Ticked on each step and Completed on the last.
 */
using System;
using Xamarin.Forms;
namespace Telnotor.AppMovil.CoreWallet.Helpers.Timer
{
    public class Countdown : BindableObject
    {
        private TimeSpan _remainTime;

        public event Action Completed;

        public event Action Ticked;

        public TimeSpan EndDTime { get; set; }

        public TimeSpan StartTime { get; set; }

        public TimeSpan RemainTime { get => _remainTime; private set { _remainTime = value; OnPropertyChanged(nameof(RemainTime)); } }

        public void Start(int timerInterval = 1)
        {
            RemainTime = StartTime;
            Xamarin.Forms.Device.StartTimer(TimeSpan.FromSeconds(timerInterval), delegate ()
            {
                // Each tick removes one second whatever timerInterval is, and the cast drops
                // fractions. With StartTime 30 s and EndDTime 0, Ticked fires 29 times, then
                // Completed, and returning false stops the timer.
                long totalSeconds = (long)(RemainTime.TotalSeconds - 1);
                RemainTime = TimeSpan.FromSeconds(totalSeconds);
                bool result = (RemainTime.TotalSeconds != EndDTime.TotalSeconds);
                if (result == true)
                    Ticked?.Invoke();
                else
                    Completed?.Invoke();

                return result;
            });
        }
    }
}
