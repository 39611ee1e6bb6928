/*
 * Keeps the main window's position, size and state between runs. Store reads them from a form, and
 * Restore applies them to a form. Save writes them as attributes of a child element named after
 * this class, and Load reads that element back.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;

namespace GAG
{
	/// <summary>
	/// Umístění, velikost a stav hlavního okna uložené v nastavení.
	/// </summary>
	class Form1Status
	{
		const string ATTR_BOUNDS = "Bounds";
		const string ATTR_WINDOW_STATE = "WindowState";

		public Rectangle? Bounds { get; set; }

		public FormWindowState WindowState { get; set; } = FormWindowState.Normal;

		public void Load(XmlNode sourceNode)
		{
			// A missing element leaves the defaults in place: no bounds and Normal state.
			var node = sourceNode[GetType().Name];

			if (node == null)
				return;

			// Any parse error is swallowed, and a Bounds value parsed before a bad WindowState
			// value is kept. The state name is matched ignoring case.
			try
			{
				if (node.Attributes[ATTR_BOUNDS] != null)
					Bounds = (Rectangle)new RectangleConverter().ConvertFromInvariantString(node.Attributes[ATTR_BOUNDS].Value);

				if (node.Attributes[ATTR_WINDOW_STATE] != null)
					WindowState = (FormWindowState)Enum.Parse(typeof(FormWindowState), node.Attributes[ATTR_WINDOW_STATE].Value, true);
			}
			catch (Exception)
			{ }
		}

		public void Save(XmlElement targetNode)
		{
			var node = targetNode.AppendChild(targetNode.OwnerDocument.CreateNode(
				XmlNodeType.Element, GetType().Name, null));

			// Bounds is written only when known, so a window that was never stored keeps its
			// default placement on the next run.
			if (Bounds.HasValue)
				node.Attributes.Append(targetNode.OwnerDocument.CreateAttribute(ATTR_BOUNDS)).Value =
					new RectangleConverter().ConvertToInvariantString(Bounds.Value);

			node.Attributes.Append(targetNode.OwnerDocument.CreateAttribute(ATTR_WINDOW_STATE)).Value = WindowState.ToString();
		}

		/// <summary>
		/// Nastaví oknu uložené umístění a stav.
		/// </summary>
		public void Restore(Form form)
		{
			if (Bounds.HasValue)
			{
				// Without Manual, the form's start position setting would override the restored
				// location.
				form.StartPosition = FormStartPosition.Manual;
				form.Bounds = Bounds.Value;
			}
			// A window saved while minimized reopens in Normal state.
			form.WindowState = WindowState == FormWindowState.Minimized ? FormWindowState.Normal : WindowState;
		}

		/// <summary>
		/// Převezme umístění a stav okna.
		/// </summary>
		public void Store(Form form)
		{
			WindowState = form.WindowState;
			// When the window is maximized or minimized, RestoreBounds holds the normal-size
			// rectangle, so a later restore places the un-maximized window correctly.
			Bounds = form.WindowState == FormWindowState.Normal ? form.Bounds : form.RestoreBounds;
		}
	}
}
