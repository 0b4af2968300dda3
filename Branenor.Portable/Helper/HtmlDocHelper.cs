/*
 * Edits parsed HtmlAgilityPack documents in place: removing scripts, form actions or a given link,
 * reading hyperlinks, and adding a layout style or viewport meta. Each method throws
 * ArgumentNullException for a null document, and those returning a document return the same
 * instance they changed.
 */
using System;
using System.Collections.Generic;
using HtmlAgilityPack;
using System.Linq;


namespace Branenor.Portable.Helper
{
    public static class HtmlDocHelper
    {
        public static HtmlDocument RemoveOriginalJavaScript(HtmlDocument htmlDoc)
        {
            if (htmlDoc == null)
                throw new ArgumentNullException("htmlDoc");
            // ToArray takes a snapshot first, so removing nodes does not alter the sequence being
            // enumerated.
            foreach (var d in htmlDoc.DocumentNode.Descendants("script").ToArray<HtmlNode>())
                d.Remove();

            return htmlDoc;
        }

        public static List<string> GetAllHyperlink(HtmlDocument htmlDoc)
        {
            if (htmlDoc == null)
                throw new ArgumentNullException("htmlDoc");

            // Anchors without href are skipped; duplicates stay, in document order.
            return htmlDoc.DocumentNode.Descendants("a").Where(x => x.Attributes.Contains("href")).Select(x => x.Attributes["href"].Value).ToList();
        }

        /// <summary>
        /// Removes the hyperlink.
        /// </summary>
        /// <param name="htmlDoc">Html Document.</param>
        /// <param name="linkStr">Link String.</param>
        public static void RemoveHyperlink(HtmlDocument htmlDoc, string linkStr)
        {
            if (htmlDoc == null)
                throw new ArgumentNullException("htmlDoc");

            if (string.IsNullOrEmpty(linkStr))
                throw new ArgumentNullException("linkStr");

            // Only an exact, case-sensitive href match loses the attribute; the anchor and its
            // text remain.
            foreach (HtmlNode link in htmlDoc.DocumentNode.Descendants("a").ToList<HtmlNode>())
            {
                if (link.Attributes.Contains("href") && link.Attributes["href"].Value == linkStr)
                    link.Attributes.Remove("href");
            }
        }

        public static void RemoveFormAction(HtmlDocument htmlDoc)
        {
            if (htmlDoc == null)
                throw new ArgumentNullException("htmlDoc");

            foreach (HtmlNode form in htmlDoc.DocumentNode.Descendants("form"))
            {
                if (form.Attributes.Contains("action"))
                    form.Attributes.Remove("action");
            }
        }

		/// <summary>
		/// Appends the style to the first head; with none, a new head is appended at the end of the
		/// document node. Calling twice adds two style nodes.
		/// </summary>
		public static HtmlDocument AddStyle(HtmlDocument htmlDoc)
        {
            if (htmlDoc == null)
                throw new ArgumentNullException("htmlDoc");
            string style = @"<style type=""text/css"">body{font: normal 100%;word-wrap:break-word} 
                                video,img{max-width:100% !important;height: inherit !important;} 
                                div{max-width:100%}  table{width:100%;height:auto} 
                                xmp,plaintext,pre{white-space:pre-wrap;white-space:-moz-pre-wrap;white-space:-pre-wrap;white-space:-o-pre-wrap;word-wrap:break-word;}
                                *{line-height:normal !important;} </style>";
            var originalNode = htmlDoc.DocumentNode.Descendants("head").ToArray();
            HtmlNode parentNode = null;
            if (originalNode.Length == 0)
            {
                parentNode = HtmlNode.CreateNode("<head></head>");
                htmlDoc.DocumentNode.AppendChild(parentNode);
            }
            else
            {
                parentNode = originalNode[0];
            }
            HtmlNode styleNode = HtmlNode.CreateNode(style);
            parentNode.AppendChild(styleNode);

            return htmlDoc;
        }

        public static HtmlDocument AddMeta(HtmlDocument htmlDoc)
        {
            if (htmlDoc == null)
                throw new ArgumentNullException("htmlDoc");

            string content = @"<meta name=""viewport"" content=""initial-scale=1,minimum-scale=0.1,maximum-scale=2.0,width=device-width,user-scalable=yes"">";
            var originalNode = htmlDoc.DocumentNode.Descendants("head").ToArray();
            // Without a head the document is unchanged; a meta is appended only when the first
            // head has no meta named exactly "viewport".
            if (originalNode.Length > 0)
            {
                var viewportNode = originalNode[0].Descendants("meta").Where(x => x.Attributes.Contains("name") && x.Attributes["name"].Value == "viewport").ToArray();

                if (viewportNode.Length != 0)
                {
                    HtmlNode.CreateNode(content);
                }
                else
                {
                    HtmlNode parentNode = originalNode[0];
                    HtmlNode metaNode = HtmlNode.CreateNode(content);
                    parentNode.AppendChild(metaNode);
                }

            }

            return htmlDoc;
        }
    }
}
