// Stand-in for Telerik's HTML parsing (Telerik.Windows.Documents.FormatProviders.Html, not served here):
// the DOM that HtmlTextBlock reads, handed on to HtmlAgilityPack for the parsing.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using HtmlAgilityPack;
using Telerik.Windows.Documents.FormatProviders.Html.Parsing.Dom;

namespace Telerik.Windows.Documents.FormatProviders.Html.Parsing
{
    /// <summary>
    /// Receives the parser's messages.
    /// </summary>
    public class HtmlParserMessageCollection : List<string>
    {
    }

    public class HtmlParser
    {
        public IDocument ParseDom(Stream stream, HtmlParserMessageCollection messages)
        {
            var dokument = new HtmlDocument();
            dokument.Load(stream);
            messages.AddRange(dokument.ParseErrors.Select(fehler => fehler.Reason));
            return new Dokument(dokument.DocumentNode);
        }

        private sealed class Dokument : Knoten, IDocument
        {
            public Dokument(HtmlNode node) : base(node)
            {
            }

            public INodeList GetElementsByTagName(string tagName)
            {
                return new Knotenliste(Node.Descendants(tagName).Select(n => (INode)new Knoten(n)));
            }
        }
    }
}

namespace Telerik.Windows.Documents.FormatProviders.Html.Parsing.Dom
{
    public interface INode
    {
        string NodeName { get; }

        string NodeValue { get; set; }

        INodeList ChildNodes { get; }

        INamedNodeMap Attributes { get; }

        bool HasChildNodes();

        bool HasAttributes();
    }

    public interface IDocument : INode
    {
        INodeList GetElementsByTagName(string tagName);
    }

    public interface INodeList
    {
        int Length { get; }

        INode Item(int index);
    }

    public interface INamedNodeMap
    {
        INode GetNamedItem(string name);
    }

    internal class Knotenliste : INodeList
    {
        private readonly List<INode> _knoten;

        public Knotenliste(IEnumerable<INode> knoten)
        {
            _knoten = knoten.ToList();
        }

        public int Length => _knoten.Count;

        public INode Item(int index)
        {
            return _knoten[index];
        }
    }

    /// <summary>
    /// An element or text node; a text node's value is its text with the entities resolved.
    /// </summary>
    internal class Knoten : INode, INamedNodeMap
    {
        public Knoten(HtmlNode node)
        {
            Node = node;
        }

        protected HtmlNode Node { get; }

        public string NodeName => Node.Name;

        public string NodeValue
        {
            get { return Node.NodeType == HtmlNodeType.Text ? HtmlEntity.DeEntitize(Node.InnerText) : null; }
            set { Node.InnerHtml = HtmlEntity.Entitize(value); }
        }

        public INodeList ChildNodes => new Knotenliste(Node.ChildNodes.Select(n => (INode)new Knoten(n)));

        public INamedNodeMap Attributes => this;

        public bool HasChildNodes()
        {
            return Node.HasChildNodes;
        }

        public bool HasAttributes()
        {
            return Node.HasAttributes;
        }

        public INode GetNamedItem(string name)
        {
            var attribut = Node.Attributes[name];
            return attribut == null ? null : new Attributknoten(attribut);
        }
    }

    internal class Attributknoten : INode
    {
        private readonly HtmlAttribute _attribut;

        public Attributknoten(HtmlAttribute attribut)
        {
            _attribut = attribut;
        }

        public string NodeName => _attribut.Name;

        public string NodeValue
        {
            get { return _attribut.Value; }
            set { _attribut.Value = value; }
        }

        public INodeList ChildNodes => new Knotenliste(Enumerable.Empty<INode>());

        public INamedNodeMap Attributes => null;

        public bool HasChildNodes()
        {
            return false;
        }

        public bool HasAttributes()
        {
            return false;
        }
    }
}
