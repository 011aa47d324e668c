/*
 * Holds the entry points the host calls with a pointer to its window record. Each entry point
 * returns at once, because its window runs its own message loop on a new STA thread. The other
 * routines fill a 256 by 256 picture buffer with 3 bytes per pixel from native images and value
 * arrays, and they free native font-name lists.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using FUINNEOG32;

public static unsafe class Module1
{
	// what the host calls: each window runs on its own thread, the host waits for Flag_end_use
	public static void fuinneog_view1v(fuinneog_view1v_t* p)
	{
		run_window(() => new View_1C(p));
	}

	public static void fuinneog_view2v(fuinneog_view2v_t* p)
	{
		run_window(() => new View_2C(p));
	}

	public static void fuinneog_view3v(fuinneog_view3v_t* p)
	{
		run_window(() => new View_3C(p));
	}

	private static void run_window(Func<Form> make)
	{
		// A new thread is a foreground thread, so the process stays up while the window is open;
		// the record behind p must outlive it.
		Thread thread = new Thread(() => Application.Run(make()));
		thread.SetApartmentState(ApartmentState.STA);
		thread.Start();
	}

	// picture row r, pixel i takes src + r * step_r + i * step_i
	private static void draw_rows(byte* ptr, byte* src, int step_i, int step_r)
	{
		for (int r = 0; r < 256; r++)
		{
			byte* s = src + r * step_r;
			for (int i = 0; i < 256; i++)
			{
				ptr[0] = s[0];
				ptr[1] = s[1];
				ptr[2] = s[2];
				ptr += 3;
				s += step_i;
			}
		}
	}

	public static void draw_pic_image_1(byte* ptr, line_rgb_t* c)
	{
		draw_rows(ptr, (byte*)c, 3, 0);
	}

	public static void draw_pic_image_2(byte* ptr, plane_rgb_t* c, uint x)
	{
		draw_rows(ptr, (byte*)c + x * 3, 768, 0);
	}

	public static void draw_pic_image_3(byte* ptr, plane_rgb_t* c)
	{
		// The negative row step starts at the plane's last row, so picture row 0 shows plane row
		// 255 and the plane appears upside down.
		draw_rows(ptr, (byte*)c + 255 * 768, 3, -768);
	}

	public static void draw_pic_image_4(byte* ptr, vol_rgb_t* c, uint x)
	{
		// Row r takes plane 255 - r of the volume (196608 bytes each), and pixel i takes row i at
		// column x. This gives the Y-Z slice at x.
		draw_rows(ptr, (byte*)c + (255 * 65536 + x) * 3, 768, -196608);
	}

	public static void draw_pic_image_5(byte* ptr, vol_rgb_t* c, uint y)
	{
		draw_rows(ptr, (byte*)c + (255 * 65536 + y * 256) * 3, 3, -196608);
	}

	// the value v at i is the point (i, 255 - v) in col
	private static void draw_point(pixel_rgb_t* ptr, uint i, byte v, uint col)
	{
		// Example: value 200 at i = 30 lands in row 55, column 30.
		pixel_rgb_t* p = ptr + (255 - v) * 256 + i;
		p->b = (byte)col;
		p->g = (byte)(col >> 8);
		p->r = (byte)(col >> 16);
	}

	private static void draw_data(pixel_rgb_t* ptr, byte* s, int step, uint col)
	{
		for (uint i = 0; i < 256; i++, s += step)
		{
			draw_point(ptr, i, *s, col);
		}
	}

	public static void draw_pic_alldata_1_1(pixel_rgb_t* ptr, line_dat_t* s, uint col)
	{
		draw_data(ptr, (byte*)s, 1, col);
	}

	public static void draw_pic_alldata_1_2(pixel_rgb_t* ptr, plane_dat_t* s, uint x, uint col)
	{
		draw_data(ptr, (byte*)s + x, 256, col);
	}

	// image values: B, G and R of each pixel as points in blue, green and red
	private static void draw_values(byte* ptr, byte* c, int step)
	{
		draw_data((pixel_rgb_t*)ptr, c, step, 0x0000FF);
		draw_data((pixel_rgb_t*)ptr, c + 1, step, 0x00FF00);
		// Red is drawn last, so where two channels hold the same value the point shows red.
		draw_data((pixel_rgb_t*)ptr, c + 2, step, 0xFF0000);
	}

	public static void draw_pic_image_val_1(byte* ptr, plane_rgb_t* c, uint y)
	{
		draw_values(ptr, (byte*)c + y * 768, 3);
	}

	public static void draw_pic_image_val_2(byte* ptr, plane_rgb_t* c, uint x)
	{
		draw_values(ptr, (byte*)c + x * 3, 768);
	}

	public static void free_font_names(font_io_list_t* list)
	{
		for (int i = 0; i < list->count; i++)
		{
			Marshal.FreeHGlobal((IntPtr)list->name[i]);
		}
		Marshal.FreeHGlobal((IntPtr)list->name);
		// Clearing both leaves the list empty. A later call then frees only the null array, which
		// FreeHGlobal ignores.
		list->name = null;
		list->count = 0;
	}

	public static void delete(void* p, uint size)
	{
		Marshal.FreeHGlobal((IntPtr)p);
	}
}
