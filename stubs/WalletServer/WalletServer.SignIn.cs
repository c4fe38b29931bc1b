// Stands in for the sign-in service that the app's login page opens (a plain stand-in: one
// field, the document number, and no password): connect/authorize sends the browser to its
// identity page (index.html?serviceProviderName=...), whose form posts back to
// connect/authorize, which, for a document the bank knows, redirects to
// redirect_uri#access_token=<a token of that user>; connect/endsession redirects to
// post_logout_redirect_uri.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Net;
using System.Security.Cryptography;
using System.Web;

namespace LocalServers
{
    public sealed partial class WalletServer
    {
        /// <summary>Access tokens the sign-in gave and the app has not yet used, with their user.</summary>
        private readonly Dictionary<string, BankUser> accessTokens = new Dictionary<string, BankUser>();

        private static Reply SignInPage(string query, string message) => Html("Iniciar sesión",
            (message == null ? "" : $"<p>{message}</p>") +
            $"<form method=\"post\" action=\"/connect/authorize{WebUtility.HtmlEncode(query)}\">" +
            "<label for=\"document\">Número de documento</label>" +
            "<input id=\"document\" name=\"document\" placeholder=\"Número de documento\" />" +
            "<button type=\"submit\">Ingresar</button></form>");

        private Reply SignIn(string query, NameValueCollection form)
        {
            string redirect = HttpUtility.ParseQueryString(query)["redirect_uri"];
            if (string.IsNullOrEmpty(redirect))
                return Html("Iniciar sesión", "<p>Falta la dirección de retorno (redirect_uri).</p>");
            BankUser user = Users.Find(u => u.DocumentNumber == form["document"]?.Trim());
            if (user == null)
                return SignInPage(query, "No encontramos un usuario con ese número de documento.");

            string token = Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
            accessTokens[token] = user;
            return Redirect($"{redirect}#access_token={token}");
        }

        private static Reply SignOut(NameValueCollection query) => query["post_logout_redirect_uri"] is string back
            ? Redirect(back)
            : Html("Sesión cerrada", "<p>Cerraste tu sesión.</p>");
    }
}
