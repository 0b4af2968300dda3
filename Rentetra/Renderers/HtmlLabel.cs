using System;
using Xamarin.Forms;

namespace Rentetra.Renderers
{
    /// <summary>
    /// Label that shows HTML text; HasEvent tells the page whether a tap on it is to be handled.
    /// </summary>
    public class HtmlLabel : Label
    {
        private const string Charset = "<meta charset=\"utf-8\">";

        public HtmlLabel()
        {
            TextType = TextType.Html;
        }

        public HtmlLabel(string html, bool hasEvent) : this()
        {
            SetHtmlText(html, hasEvent);
        }

        /// <summary>Text followed by one link, like "Website: &lt;a href=...&gt;name&lt;/a&gt;".</summary>
        public HtmlLabel(string text, string linkText, string href) : this()
        {
            SetHtmlText(text + "<a href=\"" + href + "\">" + linkText + "</a>", true);
        }

        public bool HasEvent { get; private set; }

        public void SetHtmlText(string html, bool hasEvent)
        {
            HasEvent = hasEvent;
            Text = html;
        }

        /// <summary>Sets the HTML with its charset declared, so the text is read as UTF-8.</summary>
        public void AddCharset(string html, bool hasEvent = true)
        {
            SetHtmlText(Charset + html, hasEvent);
        }
    }
}
