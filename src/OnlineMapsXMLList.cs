using System.Collections;
using System.Xml;

/// <summary>
/// A class that represents a list of XML nodes.
/// </summary>
public class OnlineMapsXMLList : IEnumerable
{
    private readonly XmlNodeList _list;

    /// <summary>
    /// Gets the number of nodes in the list.
    /// </summary>
    public int count
    {
        // A list built without nodes reports zero rather than throwing.
        get { return _list == null ? 0 : _list.Count; }
    }

    /// <summary>
    /// Gets the internal XmlNodeList.
    /// </summary>
    public XmlNodeList list
    {
        get { return _list; }
    }

    /// <summary>
    /// Creates an empty list.
    /// </summary>
    public OnlineMapsXMLList()
    {
    }

    /// <summary>
    /// Creates a new list.
    /// </summary>
    /// <param name="list">Internal XmlNodeList</param>
    public OnlineMapsXMLList(XmlNodeList list)
    {
        _list = list;
    }

    /// <summary>
    /// Gets node with specified index.
    /// </summary>
    /// <param name="index">Index</param>
    /// <returns>Node</returns>
    public OnlineMapsXML this[int index]
    {
        get
        {
            // A missing list or an out-of-range index gives an empty wrapper instead of an
            // exception.
            if (_list == null || index < 0 || index >= _list.Count) return new OnlineMapsXML();
            // Nodes that are not XmlElements are wrapped as null.
            return new OnlineMapsXML(_list[index] as XmlElement);
        }
    }

    /// <summary>
    /// Returns an enumerator that iterates through the list.
    /// </summary>
    /// <returns>A Enumerator for the OnlineMapsXMLList.</returns>
    public IEnumerator GetEnumerator()
    {
        // Each step goes through the indexer, so every yielded item is a new wrapper.
        for (int i = 0; i < count; i++) yield return this[i];
    }
}
