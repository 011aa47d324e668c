/*
 * Renders one 256x256 picture from a list of drawing items that describe data in 256x256x256
 * volumes. chg_view stores the item array and calls draw_pic. draw_pic clears the bitmap to white
 * and paints each item in order, so later items overwrite earlier ones. The item type picks one of
 * five painters: an RGB-volume slice, a byte-volume graph, a shaded byte slice, a point scatter or
 * a polyline. Every painter reads the shared public fields view_dim, view_xy1, view_xy2 and
 * ofs1..ofs3 to choose the slice and orientation, so those must be set before drawing.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

internal class fuinneog_class_view3v_t : IDisposable
{
	/// <summary>
	/// Fixed 256x256 canvas that every painter assumes. At 3 bytes per pixel a 24bpp row is 768
	/// bytes, already a multiple of 4, so locked rows are contiguous and the painters step through
	/// them without reading Stride.
	/// </summary>
	public Bitmap bmp_3d;

	/// <summary>
	/// Item array kept between calls and read again on every draw_pic, so the memory it points at
	/// must stay valid until the next chg_view.
	/// </summary>
	public unsafe fuinneog_view3s_t* view;

	/// <summary>
	/// Item count; zero makes draw_pic return without touching the bitmap.
	/// </summary>
	public uint elem;

	/// <summary>
	/// 0 selects the modes keyed by view_xy1 with ofs1 and ofs2; 1 selects the six orientations
	/// keyed by view_xy2 with slice index ofs3. Any other value leaves only the white background.
	/// </summary>
	public int view_dim;

	public int view_xy1;

	public int view_xy2;

	/// <summary>
	/// Slice coordinates feed pointer arithmetic unchecked, so they must stay in 0..255 to stay
	/// inside a 256-cube volume.
	/// </summary>
	public int ofs1;

	public int ofs2;

	public int ofs3;

	public unsafe fuinneog_class_view3v_t()
	{
		view = null;
		elem = 0u;
		view_dim = 0;
		view_xy1 = 0;
		view_xy2 = 0;
		ofs1 = 0;
		ofs2 = 0;
		ofs3 = 0;
		// Created in the default pixel format; painters lock it as 24bpp RGB, so GDI+ hands them a
		// converted buffer and writes it back on UnlockBits.
		bmp_3d = new Bitmap(256, 256);
	}

	private void release_bitmap()
	{
		System.Drawing.Bitmap obj = bmp_3d;
		if (obj != null)
		{
			obj.Dispose();
		}
	}

	/// <summary>
	/// A zero count is ignored entirely: the previous item array and picture stay as they were.
	/// </summary>
	public unsafe void chg_view(fuinneog_view3s_t* p, uint elem)
	{
		if (elem != 0)
		{
			view = p;
			this.elem = elem;
			draw_pic();
		}
	}

	public unsafe void draw_pic()
	{
		if (elem == 0)
		{
			return;
		}
		// Clear to white first, because the painters write only the pixels they cover.
		Graphics graphics = Graphics.FromImage(bmp_3d);
		SolidBrush solidBrush = new SolidBrush(System.Drawing.Color.White);
		graphics.FillRectangle(solidBrush, 0, 0, 256, 256);
		if (solidBrush != null)
		{
			solidBrush.Dispose();
		}
		if (graphics != null)
		{
			graphics.Dispose();
		}
		fuinneog_view3s_t* item = view;
		for (uint num = 0u; num < elem; num++)
		{
			int type = item->type;
			switch (type)
			{
			case 1:
				draw_pic_image((vol_rgb_t*)item->data);
				break;
			case 3:
				draw_pic_alldata_1((vol_dat_t*)item->data, (uint)item->col);
				break;
			case 4:
				draw_pic_alldata_2((vol_dat_t*)item->data, (uint)item->col);
				break;
			case 5:
				draw_pic_scatter((point4_t*)item->data, (uint)item->elem, (uint)item->col);
				break;
			default:
				// Unsigned wraparound makes this one range test: types 6 through 11 pass, while
				// anything below 6 becomes a huge value and fails. The type is passed on so the
				// line painter can match it to the current orientation.
				if ((uint)(type - 6) <= 5u)
				{
					draw_pic_line((point2_t*)item->data, (uint)item->elem, (uint)item->col, (byte)type);
				}
				break;
			}
			item++;
		}
	}

	/// <summary>
	/// Copies one 256x256 slice of an RGB volume into the bitmap. The volume uses 3 bytes per
	/// voxel, 768 per line and 196608 per plane, and voxel index is (plane*256+line)*256+column.
	/// </summary>
	private unsafe void draw_pic_image(vol_rgb_t* c)
	{
		byte* ptr_00 = null;
		Rectangle rect = new Rectangle(0, 0, 256, 256);
		BitmapData bitmapData = bmp_3d.LockBits(rect, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
		System.IntPtr scan = bitmapData.Scan0;
		ptr_00 = (byte*)scan.ToPointer();
		switch (view_dim)
		{
		case 0:
			switch (view_xy1)
			{
			case 0:
				// Line number ofs2*256+ofs1 from the volume start, that is plane ofs2, line ofs1.
				Module1.draw_pic_image_1(ptr_00, (line_rgb_t*)((byte*)c + (ofs2 * 256 + ofs1) * 768));
				break;
			case 1:
				Module1.draw_pic_image_2(ptr_00, (plane_rgb_t*)((byte*)c + ofs1 * 196608), (uint)ofs2);
				break;
			case 2:
			{
				int num10 = 256;
				do
				{
					// num steps by 256, so (num+ofs2)*256 advances one plane (65536 voxels) per
					// pixel. Column x therefore shows the voxel at plane x, line ofs2, column
					// ofs1.
					int num = 0;
					do
					{
						*ptr_00 = *((byte*)c + ((num + ofs2) * 256 + ofs1) * 3);
						ptr_00[1] = *((byte*)c + ((num + ofs2) * 256 + ofs1) * 3 + 1);
						ptr_00[2] = *((byte*)c + ((num + ofs2) * 256 + ofs1) * 3 + 2);
						ptr_00 += 3;
						num += 256;
					}
					while ((uint)num < 65536u);
					num10--;
				}
				while (num10 > 0);
				break;
			}
			}
			break;
		case 1:
			switch (view_xy2)
			{
			case 0:
				Module1.draw_pic_image_3(ptr_00, (plane_rgb_t*)((byte*)c + ofs3 * 196608));
				break;
			case 1:
			{
				uint num12 = 0u;
				do
				{
					uint num11 = 0u;
					do
					{
						*ptr_00 = *((byte*)c + ((ofs3 * 256 + (int)num11) * 256 - (int)num12 + 255) * 3);
						ptr_00[1] = *((byte*)c + ((ofs3 * 256 + (int)num11) * 256 - (int)num12 + 255) * 3 + 1);
						ptr_00[2] = *((byte*)c + ((ofs3 * 256 + (int)num11) * 256 - (int)num12 + 255) * 3 + 2);
						ptr_00 += 3;
						num11++;
					}
					while (num11 < 256);
					num12++;
				}
				while (num12 < 256);
				break;
			}
			case 2:
				Module1.draw_pic_image_4(ptr_00, c, (uint)ofs3);
				break;
			case 3:
			{
				int i = 0;
				uint num3 = 256u;
				do
				{
					int num2 = i;
					uint num = 256u;
					do
					{
						*ptr_00 = *((byte*)c + (num2 + ofs3 + 65280) * 3);
						ptr_00[1] = *((byte*)c + (ofs3 + num2 + 65280) * 3 + 1);
						ptr_00[2] = *((byte*)c + (ofs3 + num2 + 65280) * 3 + 2);
						ptr_00 += 3;
						num2 += 65536;
						num--;
					}
					while (num > 0);
					i -= 256;
					num3--;
				}
				while (num3 > 0);
				break;
			}
			case 4:
			{
				// num8 = 256x makes the index 65536x + 256*ofs3 + 255 - row, that is plane x, line
				// ofs3, column 255-row.
				uint num9 = 0u;
				do
				{
					int num8 = 0;
					do
					{
						*ptr_00 = *((byte*)c + ((num8 + ofs3) * 256 - (int)num9 + 255) * 3);
						ptr_00[1] = *((byte*)c + ((num8 + ofs3) * 256 - (int)num9 + 255) * 3 + 1);
						ptr_00[2] = *((byte*)c + ((num8 + ofs3) * 256 - (int)num9 + 255) * 3 + 2);
						ptr_00 += 3;
						num8 += 256;
					}
					while ((uint)num8 < 65536u);
					num9++;
				}
				while (num9 < 256);
				break;
			}
			case 5:
				Module1.draw_pic_image_5(ptr_00, c, (uint)ofs3);
				break;
			}
			break;
		}
		bmp_3d.UnlockBits(bitmapData);
	}

	private unsafe void draw_pic_alldata_1(vol_dat_t* s, uint col)
	{
		// Works only in view_dim 0; other views keep the background.
		if (view_dim != 0)
		{
			return;
		}
		byte* p = null;
		byte* ptr;
		int plane = 0;
		byte blue;
		byte green;
		byte red;
		int x;
		Rectangle rect = new Rectangle(0, 0, 256, 256);
		BitmapData bitmapData = bmp_3d.LockBits(rect, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
		System.IntPtr scan = bitmapData.Scan0;
		ptr = (byte*)scan.ToPointer();
		switch (view_xy1)
		{
		case 0:
			Module1.draw_pic_alldata_1_1((pixel_rgb_t*)ptr, (line_dat_t*)((byte*)s + (ofs2 * 256 + ofs1) * 256), col);
			break;
		case 1:
			Module1.draw_pic_alldata_1_2((pixel_rgb_t*)ptr, (plane_dat_t*)((byte*)s + ofs1 * 65536), (uint)ofs2, col);
			break;
		case 2:
		{
			plane = 0;
			// col holds blue in its low byte, then green, then red, matching the B, G, R byte
			// order of a 24bpp pixel.
			blue = (byte)col;
			green = (byte)(col >> 8);
			red = (byte)(col >> 16);
			x = 0;
			// For each column x, the sample at plane x, line ofs2, column ofs1 becomes one dot at
			// row 255-v, so 0 lands on the bottom row. For example, v=10 at x=3 writes bytes
			// starting at (245*256+3)*3.
			do
			{
				int ofs = ofs2 + plane;
				byte v = *((byte*)s + ofs * 256 + ofs1);
				p = ptr + ((255 - v) * 256 + x) * 3;
				*p = blue;
				p[1] = green;
				p[2] = red;
				x++;
				plane += 256;
			}
			while ((uint)plane < 65536u);
			break;
		}
		}
		bmp_3d.UnlockBits(bitmapData);
	}

	private unsafe void draw_pic_alldata_2(vol_dat_t* s, uint col)
	{
		// Works only in view_dim 1; other views keep the background.
		if (view_dim != 1)
		{
			return;
		}
		byte* ptr = null;
		ushort num5 = 0;
		ushort num6 = 0;
		ushort num4 = 0;
		int num1 = 0;
		int num2 = 0;
		int num3 = 0;
		int num8 = 0;
		Rectangle rect = new Rectangle(0, 0, 256, 256);
		BitmapData bitmapData = bmp_3d.LockBits(rect, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
		System.IntPtr scan = bitmapData.Scan0;
		ptr = (byte*)scan.ToPointer();
		num4 = (ushort)((ushort)col & 0xFFu);
		num6 = (ushort)((col >> 8) & 0xFFu);
		num5 = (ushort)((col >> 16) & 0xFFu);
		// Each channel is shaded as (v*(c-255)+65025)/255, a linear blend from white at v=0 to
		// colour c at v=255. For c=0, v=128 gives (-32640+65025)/255 = 127. The numerator never
		// falls below 255*c, so the division never truncates a negative value.
		num1 = num4 - 255;
		num2 = num6 - 255;
		num3 = num5 - 255;
		switch (view_xy2)
		{
		case 0:
		{
			for (uint num7 = 0u; num7 < 256; num7++)
			{
				uint i = 0u;
				do
				{
					num8 = *((byte*)s + ((ofs3 * 256 - (int)num7 + 255) * 256 + (int)i));
					*ptr = (byte)((num8 * num1 + 65025) / 255);
					ptr[1] = (byte)((num8 * num2 + 65025) / 255);
					ptr[2] = (byte)((num8 * num3 + 65025) / 255);
					ptr += 3;
					i++;
				}
				while (i < 256);
			}
			break;
		}
		// Same plane transposed: x picks the line and row r picks column 255-r.
		case 1:
		{
			for (uint num7 = 0u; num7 < 256; num7++)
			{
				uint i = 0u;
				do
				{
					num8 = *((byte*)s + ((ofs3 * 256 + (int)i) * 256 - (int)num7 + 255));
					*ptr = (byte)((num8 * num1 + 65025) / 255);
					ptr[1] = (byte)((num8 * num2 + 65025) / 255);
					ptr[2] = (byte)((num8 * num3 + 65025) / 255);
					ptr += 3;
					i++;
				}
				while (i < 256);
			}
			break;
		}
		case 2:
		{
			// 16711680 is 255*65536, the start of plane 255. Stepping down one plane per row and
			// 256 per column makes pixel (r, x) read plane 255-r, line x, column ofs3.
			int num9 = 16711680;
			uint num19 = 256u;
			do
			{
				int num11 = num9;
				uint num17 = 256u;
				do
				{
					num8 = *((byte*)s + (ofs3 + num11));
					*ptr = (byte)((num8 * num1 + 65025) / 255);
					ptr[1] = (byte)((num8 * num2 + 65025) / 255);
					ptr[2] = (byte)((num8 * num3 + 65025) / 255);
					ptr += 3;
					num11 += 256;
					num17--;
				}
				while (num17 > 0);
				num9 -= 65536;
				num19--;
			}
			while (num19 > 0);
			break;
		}
		case 3:
		{
			int num18 = 65280;
			uint num21 = 256u;
			do
			{
				int i = num18;
				uint num13 = 256u;
				do
				{
					num8 = *((byte*)s + (ofs3 + i));
					*ptr = (byte)((num8 * num1 + 65025) / 255);
					ptr[1] = (byte)((num8 * num2 + 65025) / 255);
					ptr[2] = (byte)((num8 * num3 + 65025) / 255);
					ptr += 3;
					i += 65536;
					num13--;
				}
				while (num13 > 0);
				num18 -= 256;
				num21--;
			}
			while (num21 > 0);
			break;
		}
		case 4:
		{
			// Pixel (r, x) reads plane x, line ofs3, column 255-r.
			uint num7 = 0u;
			do
			{
				int num10 = 0;
				do
				{
					num8 = *((byte*)s + ((ofs3 + num10) * 256 - (int)num7 + 255));
					*ptr = (byte)((num8 * num1 + 65025) / 255);
					ptr[1] = (byte)((num8 * num2 + 65025) / 255);
					ptr[2] = (byte)((num8 * num3 + 65025) / 255);
					ptr += 3;
					num10 += 256;
				}
				while ((uint)num10 < 65536u);
				num7++;
			}
			while (num7 < 256);
			break;
		}
		case 5:
		{
			// Pixel (r, x) reads plane 255-r, line ofs3, column x.
			int num10 = 65280;
			uint num7 = 256u;
			do
			{
				uint i = 0u;
				do
				{
					num8 = *((byte*)s + ((ofs3 + num10) * 256 + (int)i));
					*ptr = (byte)((num8 * num1 + 65025) / 255);
					ptr[1] = (byte)((num8 * num2 + 65025) / 255);
					ptr[2] = (byte)((num8 * num3 + 65025) / 255);
					ptr += 3;
					i++;
				}
				while (i < 256);
				num10 -= 256;
				num7--;
			}
			while (num7 > 0);
			break;
		}
		}
		bmp_3d.UnlockBits(bitmapData);
	}

	/// <summary>
	/// Each point is 4 bytes b0..b3 laid out as column, line and plane, plus a value byte. SetPixel
	/// requires the bitmap to be unlocked, which holds because every other painter unlocks before
	/// returning. FromArgb takes alpha from the top byte of col.
	/// </summary>
	private unsafe void draw_pic_scatter(point4_t* d, uint elem, uint col)
	{
		System.Drawing.Color color = System.Drawing.Color.FromArgb((int)col);
		switch (view_dim)
		{
		case 0:
		{
			switch (view_xy1)
			{
			case 0:
			{
				// A point is drawn when b1 equals ofs1 and b2 equals ofs2, at x=b0 and y=255-b3,
				// so b3 is plotted as a height.
				byte* ptr7 = (byte*)d + 2;
				for (uint num10 = elem; num10 > 0; num10--)
				{
					if (ptr7[-1] == ofs1 && ptr7[0] == ofs2)
					{
						bmp_3d.SetPixel(ptr7[-2], (int)(byte)(255 - ptr7[1]), color);
					}
					ptr7 += 4;
				}
				break;
			}
			case 1:
			{
				// The test is b2 against ofs1 and b0 against ofs2; x=b1 and y=255-b3.
				byte* ptr6 = (byte*)d + 3;
				for (uint num9 = elem; num9 > 0; num9--)
				{
					if (ptr6[-1] == ofs1 && ptr6[-3] == ofs2)
					{
						bmp_3d.SetPixel(ptr6[-2], (int)(byte)(255 - ptr6[0]), color);
					}
					ptr6 += 4;
				}
				break;
			}
			case 2:
			{
				// The test is b0 against ofs1 and b1 against ofs2; x=b2 and y=255-b3.
				byte* ptr5 = (byte*)d + 3;
				for (uint num12 = elem; num12 > 0; num12--)
				{
					if (ptr5[-3] == ofs1 && ptr5[-2] == ofs2)
					{
						bmp_3d.SetPixel(ptr5[-1], (int)(byte)(255 - ptr5[0]), color);
					}
					ptr5 += 4;
				}
				break;
			}
			}
			break;
		}
		case 1:
		{
			// Only the byte matching ofs3 is tested, and two of the other three bytes give the
			// pixel. The six cases follow the same axis mapping as draw_pic_alldata_2, so points
			// line up with those shaded slices.
			switch (view_xy2)
			{
			case 0:
			{
				byte* ptr11 = (byte*)d + 1;
				for (uint num15 = elem; num15 > 0; num15--)
				{
					if (ptr11[1] == ofs3)
					{
						bmp_3d.SetPixel(ptr11[-1], 255 - ptr11[0], color);
					}
					ptr11 += 4;
				}
				break;
			}
			case 1:
			{
				byte* ptr10 = (byte*)d + 1;
				for (uint num15 = elem; num15 > 0; num15--)
				{
					if (ptr10[1] == ofs3)
					{
						bmp_3d.SetPixel(ptr10[0], 255 - ptr10[-1], color);
					}
					ptr10 += 4;
				}
				break;
			}
			case 2:
			{
				byte* ptr9 = (byte*)d + 1;
				for (uint num15 = elem; num15 > 0; num15--)
				{
					if (ptr9[-1] == ofs3)
					{
						bmp_3d.SetPixel(ptr9[0], 255 - ptr9[1], color);
					}
					ptr9 += 4;
				}
				break;
			}
			case 3:
			{
				byte* ptr8 = (byte*)d + 2;
				for (uint num15 = elem; num15 > 0; num15--)
				{
					if (ptr8[-2] == ofs3)
					{
						bmp_3d.SetPixel(ptr8[0], 255 - ptr8[-1], color);
					}
					ptr8 += 4;
				}
				break;
			}
			case 4:
			{
				byte* ptr7 = (byte*)d + 2;
				for (uint num15 = elem; num15 > 0; num15--)
				{
					if (ptr7[-1] == ofs3)
					{
						bmp_3d.SetPixel(ptr7[0], 255 - ptr7[-2], color);
					}
					ptr7 += 4;
				}
				break;
			}
			case 5:
			{
				byte* ptr6 = (byte*)d + 2;
				for (uint num15 = elem; num15 > 0; num15--)
				{
					if (ptr6[-1] == ofs3)
					{
						bmp_3d.SetPixel(ptr6[-2], 255 - ptr6[0], color);
					}
					ptr6 += 4;
				}
				break;
			}
			}
			break;
		}
		}
	}

	/// <summary>
	/// Joins consecutive points into one open polyline. It draws only when opt is the type
	/// belonging to the current orientation: 6, 7 or 8 for view_xy1 0..2, and 9, 10 or 11 for the
	/// view_xy2 pairs 0-1, 2-3 and 4-5.
	/// </summary>
	private unsafe void draw_pic_line(point2_t* d, uint elem, uint col, byte opt)
	{
		System.Drawing.Color color = System.Drawing.Color.FromArgb((int)col);
		short prevY = 0;
		short prevX = 0;
		Pen pen = new Pen(color);
		Graphics graphics = Graphics.FromImage(bmp_3d);
		uint num;
		switch (view_dim)
		{
		case 0:
			switch (view_xy1)
			{
			case 0:
			{
				if (opt != 6)
				{
					break;
				}
				num = 0u;
				if (0u >= elem)
				{
					break;
				}
				// The first point only seeds prevX and prevY, so a single point draws nothing. y
				// is flipped so that 0 is the bottom row.
				do
				{
					int x = d->x;
					int y = 255 - d->y;
					if (num != 0)
					{
						graphics.DrawLine(pen, prevX, prevY, x, y);
					}
					prevX = (short)x;
					prevY = (short)y;
					d++;
					num++;
				}
				while (num < elem);
				break;
			}
			case 1:
			{
				if (opt != 7)
				{
					break;
				}
				num = 0u;
				if (0u >= elem)
				{
					break;
				}
				do
				{
					int x = d->x;
					int y = 255 - d->y;
					if (num != 0)
					{
						graphics.DrawLine(pen, prevX, prevY, x, y);
					}
					prevX = (short)x;
					prevY = (short)y;
					d++;
					num++;
				}
				while (num < elem);
				break;
			}
			case 2:
			{
				if (opt != 8)
				{
					break;
				}
				num = 0u;
				if (0u >= elem)
				{
					break;
				}
				do
				{
					int x = d->x;
					int y = 255 - d->y;
					if (num != 0)
					{
						graphics.DrawLine(pen, prevX, prevY, x, y);
					}
					prevX = (short)x;
					prevY = (short)y;
					d++;
					num++;
				}
				while (num < elem);
				break;
			}
			}
			break;
		case 1:
			switch (view_xy2)
			{
			case 0:
			{
				if (opt != 9)
				{
					break;
				}
				num = 0u;
				if (0u >= elem)
				{
					break;
				}
				do
				{
					int x = d->x;
					int y = 255 - d->y;
					if (num != 0)
					{
						graphics.DrawLine(pen, prevX, prevY, x, y);
					}
					prevX = (short)x;
					prevY = (short)y;
					d++;
					num++;
				}
				while (num < elem);
				break;
			}
			case 1:
			{
				if (opt != 9)
				{
					break;
				}
				num = 0u;
				if (0u >= elem)
				{
					break;
				}
				// Odd view_xy2 cases swap x and y, matching the transposed slice the other
				// painters show in those orientations.
				do
				{
					int x = d->y;
					int y = 255 - d->x;
					if (num != 0)
					{
						graphics.DrawLine(pen, prevX, prevY, x, y);
					}
					prevX = (short)x;
					prevY = (short)y;
					d++;
					num++;
				}
				while (num < elem);
				break;
			}
			case 2:
			{
				if (opt != 10)
				{
					break;
				}
				num = 0u;
				if (0u >= elem)
				{
					break;
				}
				do
				{
					int x = d->x;
					int y = 255 - d->y;
					if (num != 0)
					{
						graphics.DrawLine(pen, prevX, prevY, x, y);
					}
					prevX = (short)x;
					prevY = (short)y;
					d++;
					num++;
				}
				while (num < elem);
				break;
			}
			case 3:
			{
				if (opt != 10)
				{
					break;
				}
				num = 0u;
				if (0u >= elem)
				{
					break;
				}
				do
				{
					int x = d->y;
					int y = 255 - d->x;
					if (num != 0)
					{
						graphics.DrawLine(pen, prevX, prevY, x, y);
					}
					prevX = (short)x;
					prevY = (short)y;
					d++;
					num++;
				}
				while (num < elem);
				break;
			}
			case 4:
			{
				if (opt != 11)
				{
					break;
				}
				num = 0u;
				if (0u >= elem)
				{
					break;
				}
				do
				{
					int x = d->x;
					int y = 255 - d->y;
					if (num != 0)
					{
						graphics.DrawLine(pen, prevX, prevY, x, y);
					}
					prevX = (short)x;
					prevY = (short)y;
					d++;
					num++;
				}
				while (num < elem);
				break;
			}
			case 5:
			{
				if (opt != 11)
				{
					break;
				}
				num = 0u;
				if (0u >= elem)
				{
					break;
				}
				do
				{
					int x = d->y;
					int y = 255 - d->x;
					if (num != 0)
					{
						graphics.DrawLine(pen, prevX, prevY, x, y);
					}
					prevX = (short)x;
					prevY = (short)y;
					d++;
					num++;
				}
				while (num < elem);
				break;
			}
			}
			break;
		}
		// Pen and Graphics are released on every path, including when opt did not match and
		// nothing was drawn.
		if (pen != null)
		{
			pen.Dispose();
		}
		if (graphics != null)
		{
			graphics.Dispose();
		}
	}

	/// <summary>
	/// Releases only the bitmap, and only when disposing is true; a call with false does nothing.
	/// </summary>
	protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		if (disposing)
		{
			release_bitmap();
		}
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}
}
