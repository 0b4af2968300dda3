/*
 * Turns HTML into plain text with HtmlAgilityPack, dropping script and style content and decoding
 * entities.
 */
using Branenor.Portable.Dependencies;
using HtmlAgilityPack;

[assembly: Xamarin.Forms.Dependency(typeof(Rentetra.Host.Platform.HtmlAgilityPlatform))]

namespace Rentetra.Host.Platform
{
    /// <summary>
    /// IHtmlAgilityDependency of this machine, on HtmlAgilityPack.
    /// </summary>
    public class HtmlAgilityPlatform : IHtmlAgilityDependency
    {
        public string GetBodyInnerText(string html)
        {
            var document = new HtmlDocument();
            document.LoadHtml(html ?? string.Empty);
            // Without a body element, the whole document is used.
            var body = document.DocumentNode.SelectSingleNode("//body") ?? document.DocumentNode;
            // The XPath is absolute, so script and style nodes are removed anywhere in the
            // document. SelectNodes returns null when nothing matches, hence the empty collection.
            foreach (var node in body.SelectNodes("//script|//style") ?? new HtmlNodeCollection(null))
            {
                node.Remove();
            }
            // InnerText keeps entities as written, so DeEntitize turns "&amp;" into "&".
            return HtmlEntity.DeEntitize(body.InnerText);
        }

        public string HtmlDecode(string html)
        {
            return HtmlEntity.DeEntitize(html);
        }
    }
}
