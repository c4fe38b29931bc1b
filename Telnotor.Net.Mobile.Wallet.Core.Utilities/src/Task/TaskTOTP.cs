using Telnotor.Net.Mobile.Wallet.Core.Entities.EventArgs;
using OtpNet;
using System;
using Xamarin.Forms;

namespace Telnotor.Net.Mobile.Wallet.Core.Utilities.Task
{
    /// <summary>
    /// TaskTOTP class indicates TOTP calculations to use the GenerateToken Local Page.
    /// 12/01/2021.
    /// </summary>
    public static class TaskTOTP
    {
        /// <summary>
        /// Counts down from _validationTime and is set from the remaining seconds at each timer
        /// tick to drive the progress value.
        /// </summary>
        private static int timeLeft { get; set; }
        private static bool _renewTokenAutomatically { get; set; }
        private static Totp _totp { get; set; }
        private static string _lastGeneratedToken { get; set; }
        private static int _validationTime { get; set; }
        private static bool _notifyTokenStatus = false;

        public static EventHandler<TOTPEventArgs> Event_NotiTOTP;

        /// <summary>
        /// Calculate TOTP.
        /// </summary>
        /// <param name="secretKey">Secret key.</param>
        /// <param name="algorithmMode">Algorithm mode.</param>
        /// <param name="totpSize">Size of TOTP.</param>
        /// <param name="validationTime">Expected validation time.</param>
        /// <param name="changeSettings">Change Settings.</param>
        /// <param name="renewTokenAutomatically">renew Token Automatically.</param>
        /// <param name="notifyTokenStatus">notifyTokenStatus.</param>
        public static string ComputeTotp(byte[] secretKey,
            OtpHashMode algorithmMode = OtpHashMode.Sha1, int totpSize = 6, int validationTime = 30, bool changeSettings = false, bool renewTokenAutomatically = true, bool notifyTokenStatus = false)
        {
            // The generator is built once. Later key, size, step or mode arguments are ignored
            // unless changeSettings is true.
            if (_totp == null || changeSettings)
            {
                _totp = new Totp(secretKey: secretKey, totpSize: totpSize, step: validationTime, mode: algorithmMode);
            }
            if (notifyTokenStatus && !_notifyTokenStatus)
            {
                // A call with notifyTokenStatus starts a 2-second timer unless one is already
                // running. A timer stops only when _notifyTokenStatus is false at its next tick.
                Device.StartTimer(TimeSpan.FromSeconds(2), Event_NotiStateTOTP);
            }
            _validationTime = validationTime;
            _notifyTokenStatus = notifyTokenStatus;
            _renewTokenAutomatically = renewTokenAutomatically;
            _lastGeneratedToken = GetToken();
            return _lastGeneratedToken;
        }
        
        /// <summary>
        /// Get Remaining Time.
        /// </summary>
        public static long GetRemainingTime()
        {
            long window = 0;
            bool success = false;
            long timeWindowUsed = 0;
            if (_totp != null)
            {
                window = _totp.RemainingSeconds(DateTime.UtcNow);
                success = _totp.VerifyTotp(_lastGeneratedToken, out timeWindowUsed, new OtpNet.VerificationWindow(previous: 0, future: 0));
                if (_renewTokenAutomatically && !success)
                {
                    _lastGeneratedToken = GetToken();
                }
            }
            else
            {
                _lastGeneratedToken = "------";
            }
            return success == false ? timeWindowUsed : window;
        }
        
        /// <summary>
        /// GetToken.
        /// </summary>
        /// <returns>string Token.</returns>
        private static string GetToken()
        {
            if (_totp != null)
            {
                // Restarts the progress countdown whenever a new token is produced.
                timeLeft = _validationTime;
                return _totp.ComputeTotp(DateTime.UtcNow);
            }
            return "Null Config";            
        }

        /// <summary>
        /// Event_NotiStateTOTP.
        /// </summary>
        private static bool Event_NotiStateTOTP()
        {
            if (Event_NotiTOTP != null && _totp != null)
            {
                long remainingTime = GetRemainingTime();
                timeLeft = (int)remainingTime;
                if (_renewTokenAutomatically && remainingTime <= 0)
                {
                    //The remaining time is set to zero if it passes through a previously generated token
                    _lastGeneratedToken = GetToken();
                }
                // Integer division happens before the conversion to double. For example, 29 * 100
                // / 30 gives 96, not 96.67.
                double remainingTimeProgress = timeLeft * 100 / _validationTime;
                Event_NotiTOTP.Invoke(
                    null,
                    new TOTPEventArgs { Totp = _lastGeneratedToken, RemainingTimeProgress = remainingTimeProgress });
            }
            // Returning false ends Device.StartTimer's repetition.
            return _notifyTokenStatus;
        }
    }
}
