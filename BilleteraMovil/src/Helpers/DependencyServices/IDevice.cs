namespace BilleteraMovil.Helpers.DependencyServices
{
    /// <summary>
    /// Device
    /// </summary>
    public interface IDevice
    {
        /// <summary>
        /// Gets the identifier.
        /// </summary>
        /// <returns>The identifier.</returns>
        string GetIdentifier();

        /// <summary>
        /// Gets the IP address.
        /// </summary>
        /// <returns>The IP address.</returns>
        string GetIPAddress();

        /// <summary>
        /// Each platform implements this to clear the cookies kept by its web view.
        /// </summary>
        void ClearCookiesWebView();
    }
}
