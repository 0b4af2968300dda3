/*
 * Static wrappers that hand HTML to the platform's IHtmlAgilityDependency, either to extract the
 * body's inner text or to decode HTML entities.
 */
using Xamarin.Forms;

namespace Branenor.Portable.Dependencies
{
    public class HtmlAgilityDependency
    {
        public static string GetBodyInnerText(string html)
        {
            return DependencyService.Get<IHtmlAgilityDependency>().GetBodyInnerText(html);
        }
        

        public static string HtmlDecode(string html)
        {
            return DependencyService.Get<IHtmlAgilityDependency>().HtmlDecode(html);
        }
    }
}
