// Stand-in for the device's web engine behind the app's WebViews, as text: a WebView on screen
// loads its URL source (Navigating for each address, redirects followed by hand, cookies kept in
// one container, then Navigated), and the page is shown as its text lines, its form fields and
// its submit buttons (read with AngleSharp's HTML parser); typing fills a field and a tap on a
// button submits its form.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using AngleSharp.Dom;
using AngleSharp.Html.Dom;
using AngleSharp.Html.Parser;
using Xamarin.Forms;

namespace Host
{
    static class WebViews
    {
        static readonly CookieContainer cookies = new CookieContainer();
        static readonly HttpClient http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false, CookieContainer = cookies });
        static readonly ConditionalWeakTable<WebView, Browser> browsers = new ConditionalWeakTable<WebView, Browser>();

        static readonly HashSet<string> blocks = new HashSet<string> { "p", "div", "h1", "h2", "h3", "h4", "h5", "h6", "li", "ul", "ol", "label", "br", "hr",
            "tr", "td", "th", "table", "form", "section", "article", "header", "footer", "main", "nav", "fieldset", "legend", "select", "option", "body" };

        /// <summary>What a WebView shows: the source it was given, the address loaded and the page's parts.</summary>
        sealed class Browser
        {
            public UrlWebViewSource Source;
            public string Requested;
            public string Url;
            public List<Part> Parts = new List<Part>();
            public int Load;
        }

        /// <summary>A piece of a page: a text line, a form field (entry, password, hidden) or a submit button.</summary>
        sealed class Part
        {
            public string Kind, Name, Placeholder, Value, Text;
            public IHtmlFormElement Form;
        }

        /// <summary>The lines a WebView shows, the first its address; a source not loaded yet starts loading.</summary>
        public static List<(string line, string[] keys, Action tap, Action<string> setText)> Show(WebView view)
        {
            var browser = browsers.GetOrCreateValue(view);
            if (view.Source is UrlWebViewSource url && (url != browser.Source || url.Url != browser.Requested))
            {
                (browser.Source, browser.Requested) = (url, url.Url);
                Go(view, browser, url.Url, null);
            }
            var lines = new List<(string, string[], Action, Action<string>)> { ($"web: {browser.Url ?? (view.Source as UrlWebViewSource)?.Url}", null, null, null) };
            foreach (var part in browser.Parts)
            {
                var keys = new[] { part.Name, part.Placeholder, part.Text }.Where(k => !string.IsNullOrEmpty(k)).ToArray();
                if (part.Kind == "text")
                    lines.Add((part.Text, new string[0], null, null));
                else if (part.Kind == "submit")
                    lines.Add(($"[{part.Text}]", keys, () => Submit(view, browser, part), null));
                else if (part.Kind != "hidden")
                    lines.Add(($"entry {part.Name} ({part.Placeholder}): {(part.Kind == "password" ? new string('•', part.Value?.Length ?? 0) : part.Value)}",
                        keys, () => { }, text => part.Value = text));
            }
            return lines;
        }

        /// <summary>Forgets every cookie the web views were given.</summary>
        public static void ClearCookies()
        {
            foreach (Cookie cookie in cookies.GetAllCookies())
                cookie.Expired = true;
        }

        /// <summary>Navigates to an address (a POST when there is content), following redirects, each one announced by Navigating.</summary>
        static async void Go(WebView view, Browser browser, string url, HttpContent content)
        {
            int load = ++browser.Load;
            var controller = (IWebViewController)view;
            for (int hops = 0; ; hops++)
            {
                var navigating = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, new UrlWebViewSource { Url = url }, url);
                controller.SendNavigating(navigating);
                if (navigating.Cancel || load != browser.Load)
                    return;
                List<Part> parts;
                try
                {
                    var uri = new Uri(url);
                    using var request = new HttpRequestMessage(content == null ? HttpMethod.Get : HttpMethod.Post, uri.GetLeftPart(UriPartial.Query)) { Content = content };
                    using var response = await http.SendAsync(request);
                    if ((int)response.StatusCode / 100 == 3 && response.Headers.Location != null && hops < 20)
                    {
                        (url, content) = (new Uri(uri, response.Headers.Location).AbsoluteUri, null);
                        continue;
                    }
                    parts = Parse(await response.Content.ReadAsStringAsync());
                }
                catch (Exception e)
                {
                    parts = null;
                    if (load == browser.Load)
                        (browser.Url, browser.Parts) = (url, new List<Part> { new Part { Kind = "text", Text = $"(the page did not load: {e.Message})" } });
                }
                if (load != browser.Load)
                    return;
                if (parts != null)
                    (browser.Url, browser.Parts) = (url, parts);
                controller.SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, new UrlWebViewSource { Url = url }, url,
                    parts != null ? WebNavigationResult.Success : WebNavigationResult.Failure));
                return;
            }
        }

        /// <summary>Sends the button's form to its action (against the page's address) with its fields, hidden ones included: a POST for method="post", else a GET.</summary>
        static void Submit(WebView view, Browser browser, Part button)
        {
            var form = button.Form ?? throw new InvalidOperationException("the button is in no form");
            var values = browser.Parts.Where(p => p.Form == form && p.Name != null && (p.Kind == "entry" || p.Kind == "password" || p.Kind == "hidden"))
                .Select(p => new KeyValuePair<string, string>(p.Name, p.Value ?? "")).ToList();
            if (button.Name != null)
                values.Add(new KeyValuePair<string, string>(button.Name, button.Value ?? ""));
            var action = new Uri(new Uri(browser.Url), form.GetAttribute("action") ?? "");
            if (string.Equals(form.Method, "post", StringComparison.OrdinalIgnoreCase))
                Go(view, browser, action.AbsoluteUri, new FormUrlEncodedContent(values));
            else
                Go(view, browser, new UriBuilder(action) { Query = string.Join("&", values.Select(v => Uri.EscapeDataString(v.Key) + "=" + Uri.EscapeDataString(v.Value))) }.Uri.AbsoluteUri, null);
        }

        /// <summary>A page's parts: its body's text broken into lines at block elements, its inputs, text areas and buttons, each with its form.</summary>
        static List<Part> Parse(string html)
        {
            var parts = new List<Part>();
            var line = new StringBuilder();
            string Text(string text) => Regex.Replace(text, @"\s+", " ").Trim();
            void Flush()
            {
                if (Text(line.ToString()) is var text && text != "")
                    parts.Add(new Part { Kind = "text", Text = text });
                line.Clear();
            }
            Part Field(IElement field, string kind, IHtmlFormElement form) => new Part
            {
                Kind = kind, Name = field.GetAttribute("name"), Placeholder = field.GetAttribute("placeholder"), Value = field.GetAttribute("value"), Form = form
            };
            void Walk(INode node)
            {
                foreach (INode child in node.ChildNodes)
                    switch (child)
                    {
                        case IText text:
                            line.Append(text.Data);
                            break;
                        case IHtmlScriptElement or IHtmlStyleElement:
                            break;
                        case IHtmlInputElement input when input.Type is "submit" or "image":
                            Flush();
                            var submit = Field(input, "submit", input.Form);
                            submit.Text = submit.Value ?? "Submit";
                            parts.Add(submit);
                            break;
                        case IHtmlInputElement input when input.Type is not ("button" or "reset" or "checkbox" or "radio" or "file"):
                            Flush();
                            parts.Add(Field(input, input.Type is "hidden" or "password" ? input.Type : "entry", input.Form));
                            break;
                        case IHtmlInputElement:
                            break;
                        case IHtmlTextAreaElement area:
                            Flush();
                            var entry = Field(area, "entry", area.Form);
                            entry.Value = area.Value;
                            parts.Add(entry);
                            break;
                        case IHtmlButtonElement button:
                            Flush();
                            var part = Field(button, button.Type is "button" or "reset" ? "text" : "submit", button.Form);
                            part.Text = Text(button.TextContent);
                            if (part.Kind != "text" || part.Text != "")
                                parts.Add(part);
                            break;
                        case IElement element when blocks.Contains(element.LocalName):
                            Flush();
                            Walk(element);
                            Flush();
                            break;
                        default:
                            Walk(child);
                            break;
                    }
            }
            Walk(new HtmlParser().ParseDocument(html).Body);
            Flush();
            return parts;
        }
    }
}
