/*
 * Behaves like one browser against the site. A single HttpClient with its cookie container keeps
 * the login cookie across every request. Each Get or Submit goes through Read, which records the
 * final URL and the HTML and throws on any status other than 200. Submit rebuilds the form from
 * that HTML with Fields, overlays the caller's fields and posts multipart data back to the same
 * URL. Row, RowField and PostBackTarget search only the last page, and Click combines
 * PostBackTarget with Submit.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Web;

namespace SelriTor.DrivingSchool.Tests
{
    /// <summary>Drives the site as a browser does: cookies, GET, and postbacks of the last page's form.</summary>
    public class WebSession
    {
        /// <summary>
        /// Every path is resolved against this setting with new Uri(base, path). If the setting
        /// lacks a trailing slash, its last path segment is replaced.
        /// </summary>
        private static readonly string SiteUrl = ConfigurationManager.AppSettings["SiteUrl"];
        /// <summary>
        /// The cookie container carries the login cookie for the life of this session; each session
        /// has its own.
        /// </summary>
        private readonly HttpClient client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }) { Timeout = TimeSpan.FromMinutes(5) };
        public string Html { get; private set; }
        public string Url { get; private set; }

        public static WebSession LoggedIn(string name = "admin", string pwd = "admin")
        {
            var web = new WebSession();
            web.Get("dslogin.aspx");
            // The posted form starts from the login page's hidden fields. Login success is not
            // checked here, so a bad password only shows up in later requests.
            web.Submit("btnLogin", new Dictionary<string, string> { { "txtMembername", name }, { "txtMemberpwd", pwd } });
            return web;
        }

        /// <summary>Form fields from name, value pairs.</summary>
        public static Dictionary<string, string> Form(params string[] pairs)
        {
            var form = new Dictionary<string, string>();
            // Pairs are read two at a time, so the count must be even; an odd count throws on the
            // missing value. A repeated name keeps its last value.
            for (int i = 0; i < pairs.Length; i += 2) form[pairs[i]] = pairs[i + 1];
            return form;
        }

        public string Get(string path)
        {
            return Read(client.GetAsync(new Uri(new Uri(SiteUrl), path)).Result);
        }

        public byte[] GetBytes(string path)
        {
            return client.GetByteArrayAsync(new Uri(new Uri(SiteUrl), path)).Result;
        }

        /// <summary>Posts the current page's form back, as the named button or as __doPostBack(eventTarget, eventArgument).</summary>
        public string Submit(string button, Dictionary<string, string> fields = null, string eventTarget = "", string eventArgument = "", string fileField = null, byte[] file = null, string fileName = "photo.png")
        {
            var form = Fields();
            form["__EVENTTARGET"] = eventTarget;
            form["__EVENTARGUMENT"] = eventArgument;
            // Fields drops submit inputs, so the named button is the only one posted; the server
            // reads the clicked button from that name.
            if (button != null) form[button] = "x";
            if (fields != null)
                foreach (var f in fields)
                    if (f.Value == null) form.Remove(f.Key); else form[f.Key] = f.Value;
            var body = new MultipartFormDataContent();
            foreach (var f in form) body.Add(new StringContent(f.Value), f.Key);
            // The file part is only added when a field name is given, under fileName.
            if (fileField != null) body.Add(new ByteArrayContent(file), fileField, fileName);
            // Posts to Url, the address the last response came from, which is how a postback
            // returns to its own page.
            return Read(client.PostAsync(Url, body).Result);
        }

        private string Read(HttpResponseMessage response)
        {
            // RequestMessage is the last request sent, so after redirects Url holds where the page
            // actually came from.
            Url = response.RequestMessage.RequestUri.ToString();
            Html = response.Content.ReadAsStringAsync().Result;
            // Html is set before the throw so the error text and later reads both carry the
            // failing page.
            if (response.StatusCode != HttpStatusCode.OK) throw new Exception(Url + " " + response.StatusCode + "\n" + Html);
            return Html;
        }

        private static string Attr(string tag, string name)
        {
            // Only double-quoted attributes preceded by whitespace are found, case-insensitively,
            // and the value is HTML-decoded. Null means the attribute is absent.
            var m = Regex.Match(tag, "\\s" + name + "=\"([^\"]*)\"", RegexOptions.IgnoreCase);
            return m.Success ? HttpUtility.HtmlDecode(m.Groups[1].Value) : null;
        }

        /// <summary>The values a browser would send: inputs, ticked boxes, selected options, text areas.</summary>
        public Dictionary<string, string> Fields()
        {
            var form = new Dictionary<string, string>();
            foreach (Match m in Regex.Matches(Html, "<input[^>]*>", RegexOptions.IgnoreCase))
            {
                string name = Attr(m.Value, "name"), type = (Attr(m.Value, "type") ?? "text").ToLower();
                if (name == null || type == "submit" || type == "file" || type == "button") continue;
                // As in a browser, unchecked boxes and radios send nothing.
                if ((type == "checkbox" || type == "radio") && !Regex.IsMatch(m.Value, "\\schecked", RegexOptions.IgnoreCase)) continue;
                // A ticked checkbox without a value attribute sends "on", as browsers do.
                form[name] = Attr(m.Value, "value") ?? (type == "checkbox" ? "on" : "");
            }
            foreach (Match m in Regex.Matches(Html, "<select[^>]*>(.*?)</select>", RegexOptions.IgnoreCase | RegexOptions.Singleline))
            {
                var options = Regex.Matches(m.Groups[1].Value, "<option[^>]*>", RegexOptions.IgnoreCase);
                string value = null;
                foreach (Match o in options)
                {
                    bool selected = Regex.IsMatch(o.Value, "\\sselected", RegexOptions.IgnoreCase);
                    // The first option is kept as the default until a selected one is met. For
                    // options A, B (selected), C the value is B; a select with no options posts an
                    // empty string.
                    if (value == null || selected) value = Attr(o.Value, "value");
                    if (selected) break;
                }
                form[Attr(m.Value, "name")] = value ?? "";
            }
            foreach (Match m in Regex.Matches(Html, "<textarea[^>]*>(.*?)</textarea>", RegexOptions.IgnoreCase | RegexOptions.Singleline))
                form[Attr(m.Value, "name")] = HttpUtility.HtmlDecode(m.Groups[1].Value.TrimStart('\r', '\n'));
            return form;
        }

        /// <summary>The table row of the current page that shows the text.</summary>
        public string Row(string text)
        {
            // The match may not contain another <tr, so nested tables yield their innermost rows.
            // The first row containing the text wins.
            foreach (Match m in Regex.Matches(Html, "<tr[^>]*>(?:(?!<tr).)*?</tr>", RegexOptions.IgnoreCase | RegexOptions.Singleline))
                if (m.Value.Contains(text)) return m.Value;
            throw new Exception("no row with " + text + " in " + Url);
        }

        /// <summary>Name of the form field in that row whose name ends with the control ID.</summary>
        public string RowField(string text, string id)
        {
            // WebForms prefixes a control's name with its containers joined by '$', so the match
            // ends in "$" + id. An empty string comes back if the row has no such field.
            return Regex.Match(Row(text), "name=\"([^\"]*\\$" + id + ")\"").Groups[1].Value;
        }

        /// <summary>__doPostBack target of the link in that row (or the page) that reads linkText.</summary>
        public string PostBackTarget(string linkText, string rowText = null)
        {
            string scope = rowText == null ? Html : Row(rowText);
            // The target may be quoted with ' or its &#39; encoding and cannot contain ' or &. The
            // link text must be the whole element content, give or take whitespace.
            var m = Regex.Match(scope, "__doPostBack\\((?:'|&#39;)([^'&]*)(?:'|&#39;)[^>]*>\\s*" + Regex.Escape(linkText) + "\\s*<");
            if (!m.Success) throw new Exception("no link " + linkText + " in " + Url);
            return m.Groups[1].Value;
        }

        /// <summary>Clicks a LinkButton (or grid command) of the current page.</summary>
        public string Click(string linkText, string rowText = null, Dictionary<string, string> fields = null)
        {
            // No button name is sent, so the server handles the postback as the link's event
            // through __EVENTTARGET.
            return Submit(null, fields, PostBackTarget(linkText, rowText));
        }
    }
}
