/*
 * Helpers for the loaded XML documents: a node's children as a list, comment nodes dropped from
 * such a list, and the children of a node with a given name.
 */
using System.Collections.Generic;
using System.Xml;

public class XmlLoader {

	public static XmlNodeList ConvertNode2NodeList(XmlNode node) {
		return node.ChildNodes;
	}

	public static void RemoveCommentFromXmlNodeList(XmlNodeList nodeList) {
		List<XmlNode> comments = new List<XmlNode>();
		foreach (XmlNode node in nodeList) {
			if (node.NodeType == XmlNodeType.Comment) comments.Add(node);
		}
		foreach (XmlNode comment in comments) {
			comment.ParentNode.RemoveChild(comment);
		}
	}

	public static XmlNodeList GetNodeList(XmlNode node, string name) {
		return node.SelectNodes(name);
	}
}
