/*
 * Static helpers for color gradients and for scaled copies of images. GetColorPalete fills an
 * array by calling GetColor for each index, and GetColor interpolates red, green and blue
 * separately through GetColorComponent; the result is built from three components, so it is
 * opaque. MakeIcon and GetThumbnail each draw the source image onto a new bitmap with high-quality
 * bicubic scaling, returning an icon or the bitmap itself.
 */
using System;

using System.Drawing.Drawing2D;
using System.Drawing;
using System.Windows.Forms;

namespace GALMEZA.Library
{
	/// <summary>
	/// MyDrawing support.
	/// </summary>
	public class MyDrawing
	{
		private MyDrawing() { }

		/// <summary>
		/// Vrací paletu barev.
		/// </summary>
		public static Color[] GetColorPalete(Color startColor, Color endColor, int count)
		{
			Color[] colors = new Color[count];
			for (int i = 0; i < count; i++)
			{
				colors[i] = GetColor(startColor, endColor, count, i);
			}

			return colors;
		}

		/// <summary>
		/// Vrací barvu z přechodu mezi počáteční a koncovou barvou.
		/// </summary>
		public static Color GetColor(Color startColor, Color endColor, int count, int index)
		{
			byte r = GetColorComponent(startColor.R, endColor.R, count, index);
			byte g = GetColorComponent(startColor.G, endColor.G, count, index);
			byte b = GetColorComponent(startColor.B, endColor.B, count, index);

			return Color.FromArgb(r, g, b);
		}

		private static byte GetColorComponent(byte startPart, byte endPart, int count, int index)
		{
			// Linear interpolation from start at index 0 to end at index count-1; a count of 1 or
			// less returns the start value and avoids dividing by zero. Example: start 0, end 255,
			// count 3, index 1 gives 127.5, which Convert.ToByte rounds to 128.
			if (count > 1)
				return Convert.ToByte(startPart + (endPart - startPart) / (count - 1f) * index);

			return startPart;
		}

		/// <summary>
		/// Return a icon from an image.
		/// </summary>
		public static Icon MakeIcon(Image image, int size, bool keepAspectRatio)
		{
			Bitmap canvas = new Bitmap(size, size);
			Graphics graphics = Graphics.FromImage(canvas);
			int x, y, width, height;

			// Without aspect keeping, or for a square image, the picture is stretched to fill the
			// whole square.
			if (!keepAspectRatio || image.Height == image.Width)
			{
				// obrazek bude roztahován na celý prostor ikony
				y = x = 0;
				width = height = size;
			}
			else
			{
				// obrazek bude udržován v originálním poměru stran
				float aspect = (float)image.Width / (float)image.Height;
				// A wide image takes the full width and is centered vertically: 200x100 at size 32
				// gives width 32, height 16 and y 8. A tall image is handled the same way along
				// the other axis.
				if (aspect > 1.0f)
				{
					width = size;
					height = (int)(size / aspect);
					x = 0;
					y = (size - height) / 2;
				}
				else
				{
					width = (int)(size * aspect);
					height = size;
					y = 0;
					x = (size - width) / 2;
				}
			}

			graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
			graphics.DrawImage(image, x, y, width, height);
			graphics.Flush();
			graphics.Dispose();

			// GetHicon makes a separate icon handle, so the canvas bitmap can be disposed before
			// the icon is returned.
			Icon icon = Icon.FromHandle(canvas.GetHicon());
			canvas.Dispose();
			return icon;
		}

		#region Vrací image jako thumbnail o zadaňé šířku
		/// <summary>
		/// Vrací image jako thumbnail o zadaňé šířku
		/// </summary>
		public static Image GetThumbnail(Image image, int width)
		{
			// Height is scaled by the same factor as width to keep the aspect ratio: 400x300 at
			// width 100 gives 300 * 0.25 = 75.
			int height = Convert.ToInt32(image.Height * ((float)width / image.Width));

			Bitmap bitMap = new Bitmap(width, height);
			Graphics graphic = Graphics.FromImage(bitMap);
			graphic.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
			graphic.DrawImage(image, 0, 0, width, height);
			graphic.Dispose();

			return bitMap;
		}
		#endregion Vrací image jako thumbnail o zadaňé šířku
	}
}
