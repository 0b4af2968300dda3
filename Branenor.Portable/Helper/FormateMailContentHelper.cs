/*
 * Turns mail bodies into displayable HTML, and turns HTML back into plain text. FormateContent
 * runs the steps in a fixed order: plain text is escaped and given <br> breaks, HTML loses its
 * scripts and form actions through HtmlDocHelper, then a layout style, a viewport meta and a
 * non-editable body are ensured. HandleMailDetailHead and AddStyleForIos place markup by one
 * pattern: after an existing <head> tag, else in a new head after the <html> tag, else by wrapping
 * the whole string. The ClearHtml overloads and ClearLineFeed go the other way, reducing markup to
 * text.
 */
using System;
using HtmlAgilityPack;
using System.Text.RegularExpressions;
using System.Linq;

namespace Branenor.Portable.Helper
{
    public class FormateMailContentHelper
    {
        /// <summary>
        /// The head step runs before the meta step so the meta step finds a &lt;head&gt; and
        /// inserts after it instead of wrapping again. Example: plain "a&lt;b" becomes
        /// "a&amp;lt;b", is wrapped in
        /// &lt;html&gt;&lt;head&gt;&lt;style&gt;…&lt;/style&gt;&lt;/head&gt;…&lt;/html&gt;, and
        /// then gets the viewport meta right after &lt;head&gt;.
        /// </summary>
        public static string FormateContent(string text, bool isHtml)
        {
            text = ReplaceSpecialSymbol(text, isHtml);
            text = RemoveOriginalJavaScript(text, isHtml);
            text = HandleMailDetailHead(text);
            text = HandleMailDetailMeta(text);
            text = DisabledContenteditable(text);
            return text;
        }

        public static string ReplaceSpecialSymbol(string text, bool isHtml)
        {
            // Only plain text is escaped; HTML is returned as is.
            if (isHtml || text == null)
                return text;
            // & must be escaped first, or the & of each later &lt; would become &amp;lt;.
            text = text.Replace("&","&amp;");
            text = text.Replace("<","&lt;");
            text = text.Replace(">","&gt;");
            text = text.Replace("\"","&quot;");
            text = text.Replace("'","&apos;");
            // CRLF is replaced before lone CR and LF, so "a\r\nb" gives "a<br>b" with one break,
            // not two.
            text = text.Replace("\r\n", "<br>").Replace("\r", "<br>").Replace("\n", "<br>");
            return text;
        }

        /// <summary>
        /// If parsing or cleanup throws, html still holds the input, so the original text is
        /// returned unchanged.
        /// </summary>
        public static string RemoveOriginalJavaScript(string html, bool isHtml)
        {
            try
            {
                if (!isHtml)
                    return html;
                HtmlDocument htmlDoc = new HtmlDocument();
                htmlDoc.LoadHtml(html);
                HtmlDocHelper.RemoveFormAction(htmlDoc);
                HtmlDocHelper.RemoveOriginalJavaScript(htmlDoc);
                html = htmlDoc.DocumentNode.OuterHtml;
            }
            catch (Exception)
            {
            }

            return html;
        }

        /// <summary>
        /// Inserts a style that wraps long words, caps media width at 100% and stretches tables.
        /// Each matched tag concatenates as its own text, so a &lt;head class="x"&gt; keeps its
        /// attributes in front of the style.
        /// </summary>
        public static string HandleMailDetailHead(string html)
        {
            string result = "";
            Regex rg = new Regex(@"<head[^>]*>", RegexOptions.IgnoreCase);
            MatchCollection matches = rg.Matches(html);

            if (matches.Count > 0)
            {
                foreach (var k in matches)
                    html = rg.Replace(html, k + @"<style type=""text/css"">body{font: normal 100%;word-wrap:break-word} 
                            video,img{max-width:100% !important;height: inherit !important;}    table{width:100%;height:auto} 
                            xmp,plaintext,pre{white-space:pre-wrap;white-space:-moz-pre-wrap;white-space:-pre-wrap;white-space:-o-pre-wrap;word-wrap:break-word;}
                            </style>");
                result = html;
            }
            else
            {
                Regex rg1 = new Regex(@"<html[^>]*>", RegexOptions.IgnoreCase);
                MatchCollection matches1 = rg1.Matches(html);

                if (matches1.Count > 0)
                {
                    foreach (var k in matches1)
                        html = rg1.Replace(html, k + @"<head><style type=""text/css"">body{font: normal 100%;word-wrap:break-word} 
                                video,img{max-width:100% !important;height: inherit !important;}      table{width:100%;height:auto}
                                xmp,plaintext,pre{white-space:pre-wrap;white-space:-moz-pre-wrap;white-space:-pre-wrap;white-space:-o-pre-wrap;word-wrap:break-word;}
                                </style></head>");
                    result = html;
                }
                else
                {
                    result = @"<html><head><style type=""text/css"">body{font: normal 100%;word-wrap:break-word} 
                                video,img{max-width:100% !important;height: inherit !important;}      table{width:100%;height:auto}
                                xmp,plaintext,pre{white-space:pre-wrap;white-space:-moz-pre-wrap;white-space:-pre-wrap;white-space:-o-pre-wrap;word-wrap:break-word;}
                                </style></head>" + html + "</html>";
                }
            }


            return result;
        }


        /// <summary>
        /// Forces a viewport setting: an existing viewport meta only gets its content value
        /// swapped, otherwise a meta goes after &lt;head&gt;, or the string is wrapped in
        /// &lt;html&gt; with a value that also sets height and density. Empty or null input gives
        /// "".
        /// </summary>
        public static string HandleMailDetailMeta(string html)
        {
            string result = "";
            if (string.IsNullOrEmpty(html))
                return result;
            // Lookarounds limit the match to the quoted value, so in <meta name="viewport"
            // content="width=320"> only width=320 is replaced; name must precede content on the
            // same line.
            Regex rg = new Regex(@"(?<=meta.*?name=['""]viewport[""'].*?content=[""']).*?(?=[""'])", RegexOptions.IgnoreCase);
            MatchCollection matches = rg.Matches(html);
            if (matches.Count > 0)
            {
                string content = @"width=device-width,user-scalable=yes";
                result = rg.Replace(html, content);
            }
            else
            {
                Regex rg1 = new Regex(@"<head[^>]*>", RegexOptions.IgnoreCase);
                MatchCollection matches1 = rg1.Matches(html);

                if (matches1.Count > 0)
                {
                    string content = @"width=device-width,user-scalable=yes";
                    foreach (Match k in matches1)
                        html = rg1.Replace(html, k + "<meta name=\"viewport\" content=" + content + ">");
                    result = html;
                }
                else
                {
                    string content = @"width=device-width,height=device-height,target-densitydpi=device-dpi,user-scalable=yes";
                    result = "<html><meta name=\"viewport\" content=" + content + ">" + html + "</html>";
                }
            }

            return result;
        }

        /// <summary>
        /// Removing the variant with a leading space first avoids a double space: &lt;body
        /// contenteditable="true" class="m"&gt; becomes &lt;body class="m"&gt;. Empty or null input
        /// gives "".
        /// </summary>
        public static string DisabledContenteditable(string html)
        {
            if (string.IsNullOrEmpty(html))
                return "";
            Regex rg = new Regex(@"<body[^>]*>", RegexOptions.IgnoreCase);
            var matches = rg.Matches(html);

            if (matches.Count > 0)
            {
                foreach (Match m in matches)
                {
                    string s = m.ToString().Replace(" contenteditable=\"true\"", "").Replace("contenteditable=\"true\"", "");
                    html = html.Replace(m.ToString(), s);
                }
            }

            return html;
        }

        /// <summary>
        /// Without a &lt;head&gt; tag the input comes back unchanged. Example: screenWidth 375 and
        /// a body scrollWidth of 750 set the zoom to 0.5.
        /// </summary>
        public static string AddJs(string html, double screenWidth)
        {
            string result = html;
            Regex rg = new Regex(@"<head[^>]*>", RegexOptions.IgnoreCase);
            MatchCollection matches = rg.Matches(html);

            if (matches.Count > 0)
            {
                // Invariant culture writes 320.5 rather than 320,5, which would not be valid
                // script.
                foreach (var k in matches)
                    html = rg.Replace(html, k.ToString() + @"<script type=""text/javascript""> window.onload=function(){
                             var contentWidth = document.body.scrollWidth; 
                             var windowWidth =" + screenWidth.ToString(System.Globalization.CultureInfo.InvariantCulture) + ";var newScale = windowWidth / contentWidth;document.body.style.zoom =newScale;}</script> ");
                result = html;
            }
            return result;
        }

        public static string AddStyleForIos(string html)
        {
            if (html == null)
                return html;
            string style = @"<style type=""text/css"">*{outline: 0px solid transparent; -webkit-tap-highlight-color: rgba(0,0,0,0); -webkit-touch-callout: none;}</style>";
            // An exact copy of the style already present returns the input, so repeated calls do
            // not stack styles.
            if(html.Contains(style))
                return html;
            string result = "";
            Regex rg = new Regex(@"<head[^>]*>", RegexOptions.IgnoreCase);
            MatchCollection matches = rg.Matches(html);

            if (matches.Count > 0)
            {
                foreach (var k in matches)
                    html = rg.Replace(html, k.ToString() + style);
                result = html;
            }
            else
            {
                Regex rg1 = new Regex(@"<html[^>]*>", RegexOptions.IgnoreCase);
                MatchCollection matches1 = rg1.Matches(html);

                if (matches1.Count > 0)
                {
                    foreach (var k in matches1)
                        html = rg1.Replace(html, k.ToString() + "<head>" + style + "</head>");
                    result = html;
                }
                else
                {
                    result = "<html><head>" + style + "</head>" + html + "</html>";
                }
            }
            return result;
        }

        /// <summary>
        /// Unlike the wrapping helpers, input without a head and without a content-type meta is
        /// returned unchanged; empty or null input gives "".
        /// </summary>
        public static string AddHtmlContentType(string html)
        {
            string result = "";
            if (string.IsNullOrEmpty(html))
                return result;
            Regex rg = new Regex(@"(?<=meta.*?http-equiv=['""]content-type[""'].*?content=[""']).*?(?=[""'])", RegexOptions.IgnoreCase);
            MatchCollection matches = rg.Matches(html);
            if (matches.Count > 0)
            {
                result = rg.Replace(html, "text/html;charset=utf-8");
            }
            else
            {
                Regex rg1 = new Regex(@"<head[^>]*>", RegexOptions.IgnoreCase);
                MatchCollection matches1 = rg1.Matches(html);

                if (matches1.Count > 0)
                {
                    foreach (var k in matches1)
                        html = rg1.Replace(html, k + @"<meta http-equiv=""content-type"" content=""text/html;charset=utf-8"">");
                    result = html;
                }
                else
                {
                    result = html;
                }
            }

            return result;
        }




        /// <summary>
        /// Source line breaks are dropped before &lt;br&gt; and &lt;p&gt; tags become \n, so only
        /// markup decides where lines break.
        /// </summary>
        public static string ClearHtml(string htmlstring)
        {
            //删除脚本  
            htmlstring = Regex.Replace(htmlstring, @"<script[^>]*?>.*?</script>", string.Empty, RegexOptions.IgnoreCase);
            htmlstring = Regex.Replace(htmlstring, @"<style[^>]*?>[\s\S]*?</style>", string.Empty, RegexOptions.IgnoreCase); //去掉 css
            htmlstring = htmlstring.Replace("\r\n", "");
            htmlstring = htmlstring.Replace("\r", "");
            htmlstring = htmlstring.Replace("\n", "");
            htmlstring = Regex.Replace(htmlstring, @"(<[b|B][r|R]/*>)", "\n", RegexOptions.IgnoreCase);
            htmlstring = Regex.Replace(htmlstring, @"(<[p|P][^>]*?>)", "\n", RegexOptions.IgnoreCase);
            htmlstring = Regex.Replace(htmlstring, @"(</[p|P]>)", "\n", RegexOptions.IgnoreCase);
            htmlstring = Regex.Replace(htmlstring, @"<(.[^>]*)>", "", RegexOptions.IgnoreCase);
            // Whitespace after a break, further breaks included, collapses into that break: "a\n
            // \n b" becomes "a\nb".
            htmlstring = Regex.Replace(htmlstring, @"([\r\n])[\s]+", "$1", RegexOptions.IgnoreCase);
            htmlstring = Regex.Replace(htmlstring, @"-->", "", RegexOptions.IgnoreCase);
            htmlstring = Regex.Replace(htmlstring, @"<!--.*", "", RegexOptions.IgnoreCase);
            // Entities are decoded only after tags are stripped; &nbsp; becomes three spaces and
            // other numeric entities are dropped.
            htmlstring = Regex.Replace(htmlstring, @"&(quot|#34);", "\"", RegexOptions.IgnoreCase);
            htmlstring = Regex.Replace(htmlstring, @"&(amp|#38);", "&", RegexOptions.IgnoreCase);
            htmlstring = Regex.Replace(htmlstring, @"&(lt|#60);", "<", RegexOptions.IgnoreCase);
            htmlstring = Regex.Replace(htmlstring, @"&(gt|#62);", ">", RegexOptions.IgnoreCase);
            htmlstring = Regex.Replace(htmlstring, @"&(nbsp|#160);", "   ", RegexOptions.IgnoreCase);
            htmlstring = Regex.Replace(htmlstring, @"&(iexcl|#161);", "\u00a1", RegexOptions.IgnoreCase);
            htmlstring = Regex.Replace(htmlstring, @"&(cent|#162);", "\u00a2", RegexOptions.IgnoreCase);
            htmlstring = Regex.Replace(htmlstring, @"&(pound|#163);", "\u00a3", RegexOptions.IgnoreCase);
            htmlstring = Regex.Replace(htmlstring, @"&(copy|#169);", "\u00a9", RegexOptions.IgnoreCase);
            htmlstring = Regex.Replace(htmlstring, @"&#(\d+);", "", RegexOptions.IgnoreCase);
            // Angle brackets still present, including ones decoded from &lt; and &gt;, are
            // removed.
            htmlstring = htmlstring.Replace("<", "");
            htmlstring = htmlstring.Replace(">", "");
            return htmlstring;
        }

        public static string HandleJunkMail(string text)
        {
            text = text.Replace("\n", "</br>");
            return @"<html><head><style type=""text/css"">body {word-wrap:break-word;}</style></head>" + text + "</html>" ;
        }


        /// <summary>
        /// Unlike the other overload, deletes every &amp;…; entity instead of decoding it. With
        /// remainReturn false all whitespace runs become one space:
        /// "&lt;p&gt;a&lt;/p&gt;\n&lt;p&gt;b&lt;/p&gt;" gives " a b ".
        /// </summary>
        public static string ClearHtml(string text, bool remainReturn)
        {
			if (string.IsNullOrEmpty(text))
				return string.Empty;
			text = text.Trim();  
			text = Regex.Replace(text, "<script[^>]*?>[\\s\\S]*?</script>", string.Empty, RegexOptions.IgnoreCase);
			text = Regex.Replace(text, "<style[^>]*?>[\\s\\S]*?</style>", string.Empty, RegexOptions.IgnoreCase);
			text = Regex.Replace(text, @"(<[b|B][r|R]/*>)", "\n", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, @"(<[p|P][^>]*?>)", "\n", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, @"(</[p|P]>)", "\n", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, @"&[^;]+?;", string.Empty, RegexOptions.IgnoreCase);
			text = Regex.Replace(text, @"<[^>]+>", string.Empty, RegexOptions.IgnoreCase);
			text = Regex.Replace (text, @"/<//?[^>]*>/g", string.Empty, RegexOptions.IgnoreCase);
			text = Regex.Replace (text, @"/[    | ]* /g", string.Empty, RegexOptions.IgnoreCase);
			if (!remainReturn)
				text = Regex.Replace(text, @"\s+|\t|\r|\n", " ", RegexOptions.IgnoreCase);

			return text;
        }


        /// <summary>
        /// "a\r\n\tb" becomes "a b".
        /// </summary>
        public static string ClearLineFeed(string text)
        {
            text = Regex.Replace(text, @"\s+|\t|\r|\n", " ", RegexOptions.IgnoreCase);
            return text;
        }
    }
}
