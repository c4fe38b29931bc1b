namespace BilleteraMovil.Helpers.DependencyServices
{
    using Xamarin.Forms;

    /// <summary>
    /// Custom web view solvitor.
    /// </summary>
    public class CustomWebViewSolvitor : WebView
    {
        /// <summary>
        /// Adds nothing to WebView, so it can be told apart as its own type, for example by a
        /// platform renderer.
        /// </summary>
        public CustomWebViewSolvitor()
        {
        }
    }
}
