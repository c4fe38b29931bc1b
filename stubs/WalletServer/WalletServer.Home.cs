// Stands in for the bank's web content and the banner traces: the pages the app opens by
// address (terms, survey, web content, the store's page; data/pages.json), the answers to the
// survey, and TraceabilityBanners (which user tapped or closed which home banner, and when).
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text.Json.Nodes;

namespace LocalServers
{
    /// <summary>A page of the bank's site: its title and its HTML body.</summary>
    public sealed record WebPage(string Title, string Content);

    /// <summary>A banner trace: the user (OwnersUsers id), the banner (its owner object), the device's time and whether the user took it (1) or closed it (0).</summary>
    public sealed record BannerTrace(int OwnerUser, int OwnerObjectId, string Date, int Accepted);

    public sealed partial class WalletServer
    {
        /// <summary>The bank's pages, by path (data/pages.json).</summary>
        public Dictionary<string, WebPage> Pages { get; }

        /// <summary>The banner traces received, oldest first.</summary>
        public List<BannerTrace> BannerTraces { get; } = new List<BannerTrace>();

        /// <summary>The survey's answers received, oldest first.</summary>
        public List<string> SurveyAnswers { get; } = new List<string>();

        private Reply ShowPage(string path) => Html(Pages[path].Title, Pages[path].Content);

        private Reply AnswerSurvey(NameValueCollection form)
        {
            SurveyAnswers.Add(form["calificacion"]);
            return Html("Encuesta de satisfacción", "<p>Gracias por tu respuesta.</p>");
        }

        private Reply TraceBanner(JsonObject trace)
        {
            if (trace["ownerUser"] == null || trace["ownerObjectId"] == null)
                return Json(Failed("400"), 400);
            BannerTraces.Add(new BannerTrace((int)trace["ownerUser"], (int)trace["ownerObjectId"], (string)trace["date"], (int?)trace["accepted"] ?? 0));
            return Json(Succeeded("Trazabilidad registrada", true));
        }
    }
}
