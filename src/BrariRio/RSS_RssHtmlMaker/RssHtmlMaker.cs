/*
 * Renders an RSS feed as an HTML page by filling placeholders in a page template and a per-item
 * snippet. GetHtmlContents reads only the first channel of the feed. It puts the channel title and
 * link into the page, then builds one prefix-plus-suffix block per item and inserts the joined
 * blocks at %Items%. MaxItems limits how many items are rendered, and the built-in template and
 * item prefix stand in when the caller passes none.
 */
using System;
using System.Linq;
using System.Net;

namespace BrariRio.RSS_RssHtmlMaker
{
    public class RssHtmlMaker
    {
        #region --- Members ---

        /// <summary>
        /// Item limit; 0 means all items, and values above the item count are clamped to it.
        /// </summary>
        private int maxItems;

        #endregion --- Members ---

        #region --- Properties ---

        public int MaxItems
        {
            get { return maxItems; }
            set { maxItems = value; }
        }

        #endregion --- Properties ---


        #region --- Functions --- 

        /// <summary>
        /// Title, Description and Link values are HTML-encoded before they replace %Title%,
        /// %Description% and %Link%; the joined item HTML goes into %Items% as it is.
        /// </summary>
        public string GetHtmlContents(BrariRio.Rss.RssFeed Feed, string Template, string ItemPrefix, string ItemSuffix)
        {
            // An empty template or item prefix takes the built-in one.
            string Html = String.IsNullOrEmpty(Template) ? this._HtmlTemplate : Template;
            string OriginalXmlLink = Feed.Channels[0].Link;

            // The channel placeholders are replaced before %Items% is inserted, so item text
            // containing %Title% or %Link% is never overwritten by the channel values.
            Html = Html.Replace("%Title%", WebUtility.HtmlEncode(Feed.Channels[0].Title));
            Html = Html.Replace("%Link%", WebUtility.HtmlEncode(OriginalXmlLink));
            string HtmlItemsList = "";
            string ItemSourceItemSuffix = "";
            int itemCount = maxItems;

            // Example: MaxItems 5 with 3 items gives 3; MaxItems 0 gives 3. A negative MaxItems
            // passes this test unchanged, so the loop never runs and %Items% becomes empty.
            if (itemCount == 0 || itemCount > Feed.Channels[0].Items.Count)
            {
                itemCount = Feed.Channels[0].Items.Count;
            }

           

            for (int i = 0; i < itemCount; i++)
            {
                ItemSourceItemSuffix = String.IsNullOrEmpty(ItemPrefix) ? this._HtmlItemPrefix : ItemPrefix;
                ItemSourceItemSuffix = ItemSourceItemSuffix.Replace("%Title%", WebUtility.HtmlEncode(Feed.Channels[0].Items[i].Title));
                ItemSourceItemSuffix = ItemSourceItemSuffix.Replace("%Description%", WebUtility.HtmlEncode(Feed.Channels[0].Items[i].Description));
                ItemSourceItemSuffix = ItemSourceItemSuffix.Replace("%Link%", WebUtility.HtmlEncode(Feed.Channels[0].Items[i].Link));

                HtmlItemsList += ItemSourceItemSuffix;

                // Unlike the prefix, an empty suffix is kept as it is; only null becomes empty.
                // The suffix takes the same three item placeholders.
                ItemSourceItemSuffix = ItemSuffix ?? "";

                ItemSourceItemSuffix = ItemSourceItemSuffix.Replace("%Title%", WebUtility.HtmlEncode(Feed.Channels[0].Items[i].Title));
                ItemSourceItemSuffix = ItemSourceItemSuffix.Replace("%Description%", WebUtility.HtmlEncode(Feed.Channels[0].Items[i].Description));
                ItemSourceItemSuffix = ItemSourceItemSuffix.Replace("%Link%", WebUtility.HtmlEncode(Feed.Channels[0].Items[i].Link));

                HtmlItemsList += ItemSourceItemSuffix;
            }

            Html = Html.Replace("%Items%", HtmlItemsList);

            return Html;
        }

        #endregion --- Functions --- 

        #region --- Data --- 

        /// <summary>
        /// Built-in page used when Template is null or empty; it holds %Link%, %Title% and %Items%
        /// for the replacements above.
        /// </summary>
        private string _HtmlTemplate = @"<!DOCTYPE HTML PUBLIC ""-//W3C//DTD HTML 4.01 Transitional//EN"">
<html>
<head>
<title>RSS feed</title>
<meta http-equiv=""Content-Type"" content=""text/html; charset=iso-8859-1"">
<style>
.channelTitle {
	font-family: Arial, Helvetica, sans-serif;
	font-size: 10pt;
	font-weight: bold;
	color: #FFFFFF;
}
.channelDescription {
	font-family: Verdana, Arial, Helvetica, sans-serif;
	font-size: 7pt;
	color: #003366;
}
.itemTitle {
	font-family: Arial, Helvetica, sans-serif;
	font-size: 9pt;
	text-decoration:none;
	background-color: #F6F6F6;
	color: #000000;
	font-weight: bold;
}
.itemTitle:hover { color:#003366; }
.itemDescription {
	font-family: Verdana, Arial, Helvetica, sans-serif;
	font-size: 9px;
}
</style>
</head>

<body>
<table width=""500"" border=""0"" align=""center"" cellpadding=""1"" cellspacing=""0"" bgcolor=""#003399"">
	<tr><td>
		<table width=""500"" border=""0"" cellpadding=""5"" cellspacing=""0"" bgcolor=""#36648B"">
        	<tr><td bgcolor=""#4F4F4F""><a href=""%Link%"" target=""_blank"" class=""channelTitle"">%Title%</a></td>
        	</tr>
        	<tr><td class=""channelDescription""></td>
        	</tr>
        	</table>
	</td>
	</tr>
</table>
<br>
<br>
<table width=""500"" border=""0"" align=""center"" cellpadding=""1"" cellspacing=""0"" bgcolor=""#C0C0C0"">
<tr>
	<td>
		<table width=""500"" border=""0"" cellpadding=""5"" cellspacing=""0"" bgcolor=""#CC6666"">
		%Items%
		</table>
	</td>
</tr>
</table>
</body>
</html>";


        /// <summary>
        /// Default per-item snippet: one table row with the title linked to %Link%, then one row
        /// with the description.
        /// </summary>
        private string _HtmlItemPrefix = "\t\t<tr>\n\t\t\t<td class=\"itemTitle\"><a href=\"%Link%\" target=\"_blank\" class=\"itemTitle\">%Title%</a></td>\n\t\t</tr>\n\t\t<tr>\n\t\t\t<td class=\"itemDescription\">%Description%</td>\n\t\t</tr>";


        #endregion --- Data --- 


    }


}
