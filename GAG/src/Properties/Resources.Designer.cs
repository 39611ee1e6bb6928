namespace GAG.Properties
{
	using System.Drawing;
	using System.Globalization;
	using System.Resources;

	/// <summary>
	/// Obrázky programu (Resources.resx).
	/// </summary>
	internal class Resources
	{
		private static ResourceManager resourceMan;

		internal static ResourceManager ResourceManager
		{
			get
			{
				if (resourceMan == null)
					resourceMan = new ResourceManager("GAG.Properties.Resources", typeof(Resources).Assembly);
				return resourceMan;
			}
		}

		internal static CultureInfo Culture { get; set; }

		private static Bitmap GetBitmap(string name) => (Bitmap)ResourceManager.GetObject(name, Culture);

		internal static Bitmap cancel_24x24 => GetBitmap("cancel_24x24");
		internal static Bitmap ok_24x24 => GetBitmap("ok_24x24");
		internal static Bitmap news_view_24x24 => GetBitmap("news_view_24x24");
		internal static Bitmap news_edit_24x24 => GetBitmap("news_edit_24x24");
		internal static Bitmap news_add_24x24 => GetBitmap("news_add_24x24");
		internal static Bitmap Delete_24x24 => GetBitmap("Delete_24x24");
		internal static Bitmap Control_Panel_24x24 => GetBitmap("Control_Panel_24x24");
		internal static Bitmap Exit_24x24 => GetBitmap("Exit_24x24");
		internal static Bitmap user_green_16x16 => GetBitmap("user_green_16x16");
	}
}
