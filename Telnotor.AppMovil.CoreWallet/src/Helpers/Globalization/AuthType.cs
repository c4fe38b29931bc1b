namespace Telnotor.AppMovil.CoreWallet.Helpers.Globalization
{
    /// <summary>
    /// Form of the JWT a request carries (see TelnotorHttpClient).
    /// </summary>
    public enum AuthType
    {
        JWT,
        TokenJWT,
        TokenJWTFinancial,
        JWTAuthenticationUser
    }
}
