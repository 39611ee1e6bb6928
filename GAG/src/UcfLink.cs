/*
 * Keeps references to user context functionalities by id and persists them as XML. UcfLinkList
 * writes one Link element per entry, with the id in its ucf attribute, and reads them back.
 * UcfHistoryLinkList keeps a most-recent-first list capped at MaxCount and nests its links in an
 * element named after the class.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using GAGLibrary = GALMEZA.GAG.GAGLibrary;

namespace GAG
{
	/// <summary>
	/// Odkaz na funkcionalitu uživatele v kontextu (podle id), navázaný na načtenou GAGUserContextFunctionality.
	/// </summary>
	class UcfLink
	{
		public int UcfId { get; }

		public GAGLibrary.GAGUserContextFunctionality GAGUserContextFunctionality { get; set; }

		public UcfLink(int ucfId)
		{
			UcfId = ucfId;
		}

		/// <summary>
		/// Reads Id.Value, so a functionality without an id cannot be linked.
		/// </summary>
		public UcfLink(GAGLibrary.GAGUserContextFunctionality ucf)
			: this(ucf.Id.Value)
		{
			GAGUserContextFunctionality = ucf;
		}
	}

	/// <summary>
	/// Seznam odkazů; ukládá se do nastavení jako prvky Link s atributem ucf.
	/// </summary>
	class UcfLinkList : List<UcfLink>
	{
		const string KeyLink = "Link";
		const string AttrUcf = "ucf";

		/// <summary>
		/// Matches by id, whereas the inherited Contains(UcfLink) compares references.
		/// </summary>
		public bool Contains(int ucfId) => Exists(it => it.UcfId == ucfId);

		public void Save(XmlNode targetNode)
		{
			foreach (var link in this)
				targetNode.AppendChild(targetNode.OwnerDocument.CreateNode(XmlNodeType.Element, KeyLink, null)).
					Attributes.Append(targetNode.OwnerDocument.CreateAttribute(AttrUcf)).Value =
					link.UcfId.ToString(CultureInfo.InvariantCulture);
		}

		public void Load(XmlNode sourceNode)
		{
			Clear();
			// Links with a missing or non-numeric ucf attribute are skipped, and duplicates are
			// kept.
			foreach (XmlNode node in sourceNode.SelectNodes(KeyLink))
				if (Int32.TryParse(node.Attributes[AttrUcf]?.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var id))
					Add(new UcfLink(id));
		}
	}

	/// <summary>
	/// Naposledy spuštěné aplikace, nejnovější první, nejvýše MaxCount položek.
	/// </summary>
	class UcfHistoryLinkList : UcfLinkList
	{
		public int MaxCount { get; }

		public UcfHistoryLinkList(int maxCount)
		{
			MaxCount = maxCount;
		}

		/// <summary>
		/// Example with MaxCount 3 and ids [4, 7, 5]: pushing 5 gives [5, 4, 7]. Pushing 9 then
		/// gives [9, 5, 4, 7], which is trimmed to [9, 5, 4].
		/// </summary>
		public void Push(GAGLibrary.GAGUserContextFunctionality ucf)
		{
			RemoveAll(it => it.UcfId == ucf.Id);
			Insert(0, new UcfLink(ucf));
			if (Count > MaxCount)
				RemoveRange(MaxCount, Count - MaxCount);
		}

		public void Save(XmlElement targetNode)
		{
			base.Save(targetNode.AppendChild(targetNode.OwnerDocument.CreateNode(XmlNodeType.Element, GetType().Name, null)));
		}

		public void Load(XmlElement sourceNode)
		{
			var node = sourceNode[GetType().Name];
			// A missing element leaves the current entries untouched.
			if (node == null)
				return;

			base.Load(node);
		}
	}
}
