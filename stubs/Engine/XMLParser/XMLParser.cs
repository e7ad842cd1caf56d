// Stand-in for the lightweight XML parser for Unity (XMLParser, XMLNode, XMLNodeList), on System.Xml. A node is a
// Hashtable holding "_name", "_text", "@attribute" values and, under each child element's name, an XMLNodeList of them.
// Paths: "rows>0>key>0>_text" (names and list indexes joined by '>').
using System.Collections;
using System.Xml;

public class XMLParser
{
    // The root node, which holds the document element as "name>0".
    public XMLNode Parse(string content)
    {
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(content.TrimStart('\uFEFF'));   // text before the first tag, as a byte-order mark, is skipped
        XMLNode root = new XMLNode();
        root["_text"] = "";
        Add(root, doc.DocumentElement);
        return root;
    }

    private static void Add(XMLNode parent, XmlElement e)
    {
        XMLNode n = new XMLNode();
        n["_name"] = e.Name;
        foreach (XmlAttribute a in e.Attributes) n["@" + a.Name] = a.Value;
        string text = "";
        foreach (XmlNode c in e.ChildNodes)
        {
            if (c is XmlElement) Add(n, (XmlElement)c);
            else if (c is XmlText || c is XmlCDataSection) text += c.Value;
        }
        n["_text"] = text;
        XMLNodeList list = parent[e.Name] as XMLNodeList;
        if (list == null) parent[e.Name] = list = new XMLNodeList();
        list.Add(n);
    }
}

public class XMLNode : Hashtable
{
    private object Get(string path)
    {
        object cur = this;
        foreach (string p in path.Split('>'))
        {
            int i;
            cur = int.TryParse(p, out i) ? ((XMLNodeList)cur)[i] : ((XMLNode)cur)[p];
        }
        return cur;
    }

    public XMLNode GetNode(string path) { return (XMLNode)Get(path); }
    public XMLNodeList GetNodeList(string path) { return (XMLNodeList)Get(path); }
    public string GetValue(string path) { return (string)Get(path); }
}

public class XMLNodeList : ArrayList
{
}
