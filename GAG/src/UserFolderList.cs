/*
 * Groups links into named user folders. They are stored as Folder elements, each holding its name
 * and its Link children, under one element named after the list class.
 */
using System.Collections.Generic;
using System.Xml;

namespace GAG
{
	/// <summary>
	/// Uživatelská složka odkazů na aplikace.
	/// </summary>
	class UserFolder
	{
		public string Name { get; set; }

		public UcfLinkList UcfLinkList { get; } = new UcfLinkList();

		public UserFolder(string name)
		{
			Name = name;
		}
	}

	/// <summary>
	/// Uživatelské složky; ukládají se do nastavení jako prvky Folder s atributem name.
	/// </summary>
	class UserFolderList : List<UserFolder>
	{
		const string KeyFolder = "Folder";
		const string AttrName = "name";

		public void Save(XmlElement targetNode)
		{
			var document = targetNode.OwnerDocument;
			var node = targetNode.AppendChild(document.CreateNode(XmlNodeType.Element, GetType().Name, null));

			foreach (var folder in this)
			{
				var folderNode = node.AppendChild(document.CreateNode(XmlNodeType.Element, KeyFolder, null));
				folderNode.Attributes.Append(document.CreateAttribute(AttrName)).Value = folder.Name;
				// folderNode is an XmlNode, so the flat UcfLinkList format is written directly
				// inside the Folder element.
				folder.UcfLinkList.Save(folderNode);
			}
		}

		public void Load(XmlElement sourceNode)
		{
			var node = sourceNode[GetType().Name];
			// Without the element the existing folders stay; they are cleared only when saved data
			// is found.
			if (node == null)
				return;

			Clear();
			foreach (XmlNode folderNode in node.SelectNodes(KeyFolder))
			{
				// A Folder element with no name attribute gets an empty name.
				var folder = new UserFolder(folderNode.Attributes[AttrName]?.Value ?? string.Empty);
				folder.UcfLinkList.Load(folderNode);
				Add(folder);
			}
		}
	}
}
