/*
 * Validates an Entry's text on each change and shows the result on the SfTextInputLayout around
 * it. Attaching subscribes the handler and detaching removes it. An empty text is flagged as
 * required; otherwise, when a pattern is set, the text is matched against it ignoring case.
 */
using System;
using System.Text.RegularExpressions;
using Syncfusion.XForms.TextInputLayout;
using Xamarin.Forms;

namespace Telnotor.Net.Mobile.Wallet.Core.UserControl.Helpers.Behavior.Syncfusion
{
    public class SfTextEmailValitationBehavior : Behavior<Xamarin.Forms.Entry>
    {
        /// <summary>
        /// The pattern to match. The empty default skips the pattern check, which leaves only the
        /// required-field check.
        /// </summary>
        public static readonly BindableProperty RegularExpressionProperty =
            BindableProperty.Create("RegularExpression", typeof(string), typeof(SfTextEmailValitationBehavior),string.Empty, BindingMode.TwoWay);

        public string RegularExpression
        {
            get { return (string)GetValue(RegularExpressionProperty); }
            set { SetValue(RegularExpressionProperty, value); }
        }

        /// <summary>
        /// Shown after " * " as the error text when the pattern does not match.
        /// </summary>
        public string ErrorMessage { get; set; }

        protected override void OnAttachedTo(Entry entry)
        {
            entry.TextChanged += OnEntryTextChanged;
            base.OnAttachedTo(entry);
        }

        protected override void OnDetachingFrom(Entry entry)
        {
            entry.TextChanged -= OnEntryTextChanged;
            base.OnDetachingFrom(entry);
        }

        private void OnEntryTextChanged(object sender, TextChangedEventArgs e)
        {
            var sfTextLayout = (Entry)sender;

            var isValid = true;
            var message = "Campo invalido";

            if (string.IsNullOrEmpty(sfTextLayout.Text))
            {
                isValid = false;
                message = " * Campo requerido";
            }
            else
            if (!string.IsNullOrEmpty(RegularExpression))
            {
                // The 250 ms timeout bounds the match; if it runs longer, IsMatch throws
                // RegexMatchTimeoutException.
                isValid = Regex.IsMatch(sfTextLayout.Text, RegularExpression, RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds(250));
                message = " * " + ErrorMessage;
            }

            // Expects the Entry to sit exactly three parents below an SfTextInputLayout.
            var textlayout = sfTextLayout.Parent.Parent.Parent as SfTextInputLayout;
            textlayout.HasError = !isValid;
            // ErrorText is written only on failure; a valid text just clears HasError.
            if (textlayout.HasError)
            {
                textlayout.ErrorText = message;
            }
        }
    }
}
