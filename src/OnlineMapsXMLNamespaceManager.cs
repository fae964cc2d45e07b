/*
 * Subclasses XmlNamespaceManager without changes, passing the name table to the base.
 */
using System.Xml;

public class OnlineMapsXMLNamespaceManager : XmlNamespaceManager
{
    public OnlineMapsXMLNamespaceManager(XmlNameTable table) : base(table)
    {
    }
}
