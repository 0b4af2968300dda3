/*
 * Contract that turns an HTML string into its body inner text or decoded form.
 */
namespace Branenor.Portable.Dependencies
{
    public interface IHtmlAgilityDependency
    {
        string GetBodyInnerText(string html);
        string HtmlDecode(string html);
    }
}
