/*
 * Builds GDI+ images for a colour picker. The constructor draws a palette image that shows each
 * named colour as a swatch next to its name, picks the font from the language flag, and allocates
 * a 128×128 work image. draw_work2 fills that work image with a gradient blended from four corner
 * colours read through color2, which must point at four packed values before it is called. All
 * three bitmaps are released together by Dispose.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace FUINNEOG32
{
	internal class fuinneog_class_color_t : IDisposable
	{
		public Bitmap bmp_palette;

		public Bitmap bmp_work1;

		public Bitmap bmp_work2;

		public static unsafe char** str_palette;

		public unsafe uint* color2;

		/// <summary>
		/// p_col must point at size consecutive entries. A nonzero japanese selects the palette
		/// drawn with a Japanese UI font; otherwise Arial is used.
		/// </summary>
		public unsafe fuinneog_class_color_t(fuinneog_class_color_colorname_t* p_col, uint size, int japanese)
		{
			if (japanese != 0)
			{
				this.draw_palette_by_name2(p_col, size);
			}
			else
			{
				this.draw_palette_by_name1(p_col, size);
			}
			this.bmp_work2 = new Bitmap(128, 128);
		}

		private void free_bitmaps()
		{
			Bitmap bitmap = this.bmp_palette;
			if (bitmap != null)
			{
				bitmap.Dispose();
			}
			Bitmap bitmap2 = this.bmp_work1;
			if (bitmap2 != null)
			{
				bitmap2.Dispose();
			}
			Bitmap bitmap3 = this.bmp_work2;
			if (bitmap3 != null)
			{
				bitmap3.Dispose();
			}
		}

		public unsafe void draw_work2()
		{
			Rectangle rectangle = new Rectangle(0, 0, 128, 128);
			// A 24bpp row of 128 pixels is 384 bytes, already a multiple of four, so the stride
			// has no padding and the pointer can run straight through every row.
			BitmapData bitmapData = this.bmp_work2.LockBits(rectangle, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
			IntPtr scan0 = bitmapData.Scan0;
			byte* ptr = (byte*)scan0.ToPointer();

			// four corner colours: top left, top right, bottom left, bottom right (B, G, R, unused)
			byte* corner = (byte*)this.color2;
			uint top_left_b = corner[0];
			uint top_left_g = corner[1];
			uint top_left_r = corner[2];
			uint top_right_b = corner[4];
			uint top_right_g = corner[5];
			uint top_right_r = corner[6];
			uint bottom_left_b = corner[8];
			uint bottom_left_g = corner[9];
			uint bottom_left_r = corner[10];
			uint bottom_right_b = corner[12];
			uint bottom_right_g = corner[13];
			uint bottom_right_r = corner[14];

			for (uint y = 0; y < 128; y++)
			{
				uint rest_y = 128 - y;
				for (uint x = 0; x < 128; x++)
				{
					uint rest_x = 128 - x;
					// Bilinear blend: the horizontal weights rest_x and x sum to 128, and so do
					// the vertical weights rest_y and y, so the total weight is 16384 and >>14
					// divides it out, with +8192 rounding to nearest. For example, with top-left
					// 255, the other corners 0, x=64 and y=0: 64*255*128 = 2088960, +8192 gives
					// 2097152, and >>14 gives 128. Because x and y stop at 127, the right and
					// bottom corners reach at most 127/128 weight. Bytes are written B, G, R, as
					// Format24bppRgb stores them.
					ptr[0] = (byte)(((rest_x * top_left_b + x * top_right_b) * rest_y + (rest_x * bottom_left_b + x * bottom_right_b) * y + 8192) >> 14);
					ptr[1] = (byte)(((rest_x * top_left_g + x * top_right_g) * rest_y + (rest_x * bottom_left_g + x * bottom_right_g) * y + 8192) >> 14);
					ptr[2] = (byte)(((rest_x * top_left_r + x * top_right_r) * rest_y + (rest_x * bottom_left_r + x * bottom_right_r) * y + 8192) >> 14);
					ptr += 3;
				}
			}
			this.bmp_work2.UnlockBits(bitmapData);
		}

		private unsafe void draw_palette_by_name1(fuinneog_class_color_colorname_t* p_col, uint size)
		{
			// Each entry gets a 20-pixel row, so size becomes the height in pixels; 3 entries give
			// a 240×60 image with rows at y=0, 20 and 40.
			size *= 20u;
			Bitmap bitmap = new Bitmap(240, (int)size);
			this.bmp_palette = bitmap;
			Graphics graphics = Graphics.FromImage(bitmap);
			graphics.FillRectangle(new SolidBrush(Color.Azure), 0, 0, 240, (int)size);
			Font font = new Font("Arial", 9f);
			SolidBrush solidBrush = new SolidBrush(Color.MidnightBlue);
			uint num = 0;
			if (num < size)
			{
				do
				{
					// The swatch fills the left 60 pixels of the row, and the name is drawn from
					// x=62, leaving a 2-pixel gap.
					SolidBrush solidBrush2 = new SolidBrush(Color.FromArgb(p_col->r, p_col->g, p_col->b));
					graphics.FillRectangle(solidBrush2, 0, (int)num, 60, 20);
					if (solidBrush2 != null)
					{
						solidBrush2.Dispose();
					}
					PointF point = new PointF(62f, num);
					string text = new string(p_col->name);
					graphics.DrawString(text, font, solidBrush, point);
					num += 20u;
					p_col++;
				}
				while (num < size);
			}
			if (solidBrush != null)
			{
				solidBrush.Dispose();
			}
			if (font != null)
			{
				font.Dispose();
			}
			if (graphics != null)
			{
				graphics.Dispose();
			}
		}

		private unsafe void draw_palette_by_name2(fuinneog_class_color_colorname_t* p_col, uint size)
		{
			// Same layout as draw_palette_by_name1 with only the font changed, so any layout
			// change has to be made in both.
			size *= 20u;
			Bitmap bitmap = new Bitmap(240, (int)size);
			this.bmp_palette = bitmap;
			Graphics graphics = Graphics.FromImage(bitmap);
			graphics.FillRectangle(new SolidBrush(Color.Azure), 0, 0, 240, (int)size);
			Font font = new Font("MS UI Gothic", 9f);
			SolidBrush solidBrush = new SolidBrush(Color.MidnightBlue);
			uint num = 0;
			if (num < size)
			{
				do
				{
					SolidBrush solidBrush2 = new SolidBrush(Color.FromArgb(p_col->r, p_col->g, p_col->b));
					graphics.FillRectangle(solidBrush2, 0, (int)num, 60, 20);
					if (solidBrush2 != null)
					{
						solidBrush2.Dispose();
					}
					PointF point = new PointF(62f, num);
					string text = new string(p_col->name);
					graphics.DrawString(text, font, solidBrush, point);
					num += 20u;
					p_col++;
				}
				while (num < size);
			}
			if (solidBrush != null)
			{
				solidBrush.Dispose();
			}
			if (font != null)
			{
				font.Dispose();
			}
			if (graphics != null)
			{
				graphics.Dispose();
			}
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				this.free_bitmaps();
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
