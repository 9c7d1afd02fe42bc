/*
 * Loads XML text assets from Resources; loadXmlData returns the children of the document's second
 * top-level node, the layout TournamentManager reads.
 */
using System.Xml;
using UnityEngine;

public class XmlReader
{


    public XmlReader()
    {
    }

    static void loadXmlFromAsset(string fileName)
    {
        XmlDocument xmlDoc = new XmlDocument();
        TextAsset textAsset = (TextAsset)Resources.Load(fileName);
        xmlDoc.LoadXml(textAsset.text);
    }

    public static XmlNodeList loadXmlData(string fileName)
    {
        Debug.Log(fileName);
        XmlDocument xmlDoc = new XmlDocument();
        TextAsset textAsset = (TextAsset)Resources.Load(fileName);
        // A missing resource gives null instead of an exception.
        if (textAsset != null)
        {
            xmlDoc.LoadXml(textAsset.text);

            XmlNodeList rootNode = xmlDoc.ChildNodes.Item(1).ChildNodes;

            return rootNode;
        }
        else
            return null;
    }
}
