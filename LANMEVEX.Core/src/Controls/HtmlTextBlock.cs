/*
 * Renders a small subset of HTML as formatted inlines of a TextBlock. Each new Html value clears
 * the inlines and parses the string with the Telerik HTML parser. When the document has exactly
 * one p element, the code walks that paragraph's child nodes recursively. Each node becomes a Span
 * (bold, italic, underline, strike-through, sub- or superscript, line break, text or Hyperlink)
 * nested under its parent's Span. Clicked links are opened through Process.Start.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Navigation;
using Telerik.Windows.Documents.FormatProviders.Html.Parsing;
using Telerik.Windows.Documents.FormatProviders.Html.Parsing.Dom;

namespace LANMEVEX.Core.Controls
{
    public class HtmlTextBlock : System.Windows.Controls.TextBlock
    {
        /// <summary>
        /// One parser per control, reused on every Html change.
        /// </summary>
        private readonly HtmlParser htmlParser;

        public HtmlTextBlock()
        {
            htmlParser = new HtmlParser();
        }

        public static readonly DependencyProperty HtmlProperty = DependencyProperty.Register("Html", typeof(string), typeof(HtmlTextBlock), new PropertyMetadata(OnHtmlChanged));
        public string Html
        {
            get { return (string)GetValue(HtmlProperty); }
            set { SetValue(HtmlProperty, value); }
        }

        private static void OnHtmlChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as HtmlTextBlock).LadeHtmlText(e.NewValue as string);
        }

        private void LadeHtmlText(string html)
        {
            Inlines.Clear();

            // Null or whitespace input leaves the block empty, since the inlines were already
            // cleared.
            if (string.IsNullOrWhiteSpace(html))
                return;

            var htmlCollection = new HtmlParserMessageCollection();

            // The parser reads a stream, so the string is encoded as UTF-8 bytes first.
            using (var memStream = new MemoryStream(Encoding.UTF8.GetBytes(html)))
            {
                var parsed = htmlParser.ParseDom(memStream, htmlCollection);
                var bodyList = parsed.GetElementsByTagName("p");
                if (bodyList != null)
                {
                    // Only a single p element is rendered; with zero or several p elements nothing
                    // is shown.
                    if (bodyList.Length == 1)
                    {
                        if (bodyList.Item(0).HasChildNodes())
                            for (int i = 0; i < bodyList.Item(0).ChildNodes.Length; i++)
                                LadeHtmlText(bodyList.Item(0).ChildNodes.Item(i), null);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the inline for one node and attaches it to elternKnoten or, when that is null, to
        /// the block itself. It then recurses into the node's children with the new inline as their
        /// parent.
        /// </summary>
        private void LadeHtmlText(INode htNode, Span elternKnoten)
        {
            Span aktuellerKnoten = null;
            string name = htNode.NodeName;

            switch (name)
            {
                case "#text":
                    aktuellerKnoten = new Span(new Run(htNode.NodeValue));
                    break;
                case "strong":
                case "b":
                    aktuellerKnoten = new Span() { FontWeight = FontWeights.Bold };
                    break;
                case "em":
                    aktuellerKnoten = new Span() { FontStyle = FontStyles.Italic };
                    break;
                case "u":
                    aktuellerKnoten = new Span() { TextDecorations = System.Windows.TextDecorations.Underline };
                    break;
                case "s":
                    aktuellerKnoten = new Span() { TextDecorations = System.Windows.TextDecorations.Strikethrough };
                    break;
                case "sub":
                    // The size comes from the control's FontSize at build time, so 15 becomes 12.
                    // A later FontSize change does not rescale it until Html is set again.
                    aktuellerKnoten = new Span() { BaselineAlignment = BaselineAlignment.Bottom, FontSize = FontSize * 0.8 };
                    break;
                case "sup":
                    aktuellerKnoten = new Span() { BaselineAlignment = BaselineAlignment.Superscript, FontSize = FontSize * 0.8 };
                    break;
                case "br":
                    aktuellerKnoten = new Span(new LineBreak());
                    break;
                case "a":
                    // An a element without attributes yields no inline, so the method returns and
                    // its children are dropped as well.
                    if (htNode.HasAttributes())
                    {
                        aktuellerKnoten = new Hyperlink();
                        var href = htNode.Attributes.GetNamedItem("href");
                        if (href != null)
                        {
                            if (!href.NodeValue.StartsWith("http://") && !href.NodeValue.StartsWith("https://") && !href.NodeValue.StartsWith("urn:"))
                                href.NodeValue = "http://" + href.NodeValue;
                            // An href that still does not form a valid Uri is swallowed; the link
                            // keeps its text but has no NavigateUri.
                            try
                            {
                                (aktuellerKnoten as Hyperlink).NavigateUri = new Uri(href.NodeValue);
                            }
                            catch (Exception)
                            {
                            }
                            (aktuellerKnoten as Hyperlink).RequestNavigate += new RequestNavigateEventHandler(HtmlTextBlock_RequestNavigate);
                        }
                    }
                    break;
                default:
                    aktuellerKnoten = new Span(new Run(htNode.NodeValue));
                    break;
            }
            if (aktuellerKnoten == null)
                return;

            if (elternKnoten == null)
                Inlines.Add(aktuellerKnoten);
            else
                elternKnoten.Inlines.Add(aktuellerKnoten);

            if (htNode.HasChildNodes())
            {
                for (int i = 0; i < htNode.ChildNodes.Length; i++)
                    LadeHtmlText(htNode.ChildNodes.Item(i), aktuellerKnoten);
            }
        }

        private void HtmlTextBlock_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // Hands the absolute URI to the operating system's default handler.
            Process.Start(e.Uri.AbsoluteUri);
        }

    }
}
