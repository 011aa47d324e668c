/*
 * Fills records in unmanaged memory and hands them to the FUINNEOG32 library, or runs one of its
 * dialogs, chosen by the first argument (view2 when absent). For view1 to view3 it builds four
 * item records, each pointing at generated bytes, wraps them in a header with a title and count,
 * calls the matching Module1 entry, then polls the header's Flag_end_use byte. Other arguments
 * write a small HTML page to the temp folder, build a fuinneog_main on it and run it as a window
 * or print one dialog's result.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using FUINNEOG32;

// Does the Fortran program's part: fills the records in native memory, calls the library,
// waits for Flag_end_use, prints each dialog's answer.
static unsafe class Host
{
	/// <summary>
	/// Colors are ARGB with full alpha; unchecked is needed because these hex values exceed
	/// int.MaxValue.
	/// </summary>
	const int Blue = unchecked((int)0xFF0000FF), Red = unchecked((int)0xFFFF0000), Green = unchecked((int)0xFF008000);

	static byte* alloc(long size)
	{
		return (byte*)Marshal.AllocHGlobal((IntPtr)size);
	}

	static sbyte* text(string s)
	{
		return (sbyte*)Marshal.StringToHGlobalAnsi(s);
	}

	static byte wave(int a, int b)
	{
		// Sine scaled by 100 around 128 keeps results in 28..228, so the byte cast never wraps;
		// wave(0, 0) is 128.
		return (byte)(128 + 100 * Math.Sin(a / 20.0 + b / 30.0));
	}

	// image: B = x, G = y, R = z
	static byte* image(int planes)
	{
		// One plane is 256 by 256 pixels at 3 bytes each, so 196608 bytes a plane.
		byte* c = alloc(planes * 196608L);
		for (int i = 0; i < planes * 65536; i++)
		{
			// Bytes of i give x, y and z; i = 0x010203 yields B = 3, G = 2, R = 1.
			c[i * 3] = (byte)i;
			c[i * 3 + 1] = (byte)(i >> 8);
			c[i * 3 + 2] = (byte)(i >> 16);
		}
		return c;
	}

	static byte* data(int planes)
	{
		byte* s = alloc(planes * 65536L);
		for (int i = 0; i < planes * 65536; i++)
		{
			s[i] = wave(i & 255, (i >> 8) + (i >> 16));
		}
		return s;
	}

	// points on a circle, each of size bytes: x, y, then z and value as far as size goes
	static byte* points(int size)
	{
		byte* d = alloc(256 * size);
		for (int t = 0; t < 256; t++)
		{
			byte* p = d + t * size;
			p[0] = (byte)(128 + 100 * Math.Cos(t * Math.PI / 128));
			p[1] = (byte)(128 + 100 * Math.Sin(t * Math.PI / 128));
			// Size 2 writes only x and y; sizes 3 and 4 fill the remaining bytes with t, matching
			// point3_t and point4_t.
			for (int k = 2; k < size; k++) p[k] = (byte)t;
		}
		return d;
	}

	static byte* line()
	{
		byte* d = alloc(512);
		for (int x = 0; x < 256; x++)
		{
			d[x * 2] = (byte)x;
			// y = x²/256 stays below 256; x = 255 gives 254.
			d[x * 2 + 1] = (byte)(x * x / 256);
		}
		return d;
	}

	/// <summary>
	/// Blocks the calling thread, checking every 100 ms, so Main cannot return while the byte is
	/// still zero.
	/// </summary>
	static void wait(sbyte* flag)
	{
		while (*flag == 0) Thread.Sleep(100);
		Console.WriteLine("window closed");
	}

	/// <summary>
	/// Windows Forms windows and common dialogs need a single-threaded apartment.
	/// </summary>
	[STAThread]
	static void Main(string[] args)
	{
		string what = args.Length > 0 ? args[0] : "view2";
		if (what == "view1")
		{
			fuinneog_view1s_t* wh = (fuinneog_view1s_t*)alloc(4 * sizeof(fuinneog_view1s_t));
			wh[0] = new fuinneog_view1s_t { type = 2, elem = 1, data = image(1) };
			wh[1] = new fuinneog_view1s_t { type = 3, elem = 256, col = Blue, data = data(1) };
			wh[2] = new fuinneog_view1s_t { type = 5, elem = 256, col = Red, data = points(2) };
			wh[3] = new fuinneog_view1s_t { type = 6, elem = 256, col = Green, data = line() };
			fuinneog_view1v_t* v = (fuinneog_view1v_t*)alloc(sizeof(fuinneog_view1v_t));
			*v = new fuinneog_view1v_t { var = text("1D chart"), count = 4, wh = wh };
			Module1.fuinneog_view1v(v);
			wait(&v->Flag_end_use);
		}
		else if (what == "view2")
		{
			fuinneog_view2s_t* wh = (fuinneog_view2s_t*)alloc(4 * sizeof(fuinneog_view2s_t));
			wh[0] = new fuinneog_view2s_t { type = 1, elem = 1, data = image(1) };
			wh[1] = new fuinneog_view2s_t { type = 3, elem = 65536, col = Blue, data = data(1) };
			wh[2] = new fuinneog_view2s_t { type = 5, elem = 256, col = Red, data = points(3) };
			wh[3] = new fuinneog_view2s_t { type = 9, elem = 256, col = Green, data = line() };
			fuinneog_view2v_t* v = (fuinneog_view2v_t*)alloc(sizeof(fuinneog_view2v_t));
			*v = new fuinneog_view2v_t { var = text("2D chart"), count = 4, wh = wh };
			Module1.fuinneog_view2v(v);
			wait(&v->Flag_end_use);
		}
		else if (what == "view3")
		{
			fuinneog_view3s_t* wh = (fuinneog_view3s_t*)alloc(4 * sizeof(fuinneog_view3s_t));
			wh[0] = new fuinneog_view3s_t { type = 1, elem = 1, data = image(256) };
			// 16777216 is 256³, one value per voxel of the 256 planes from data(256).
			wh[1] = new fuinneog_view3s_t { type = 3, elem = 16777216, col = Blue, data = data(256) };
			wh[2] = new fuinneog_view3s_t { type = 5, elem = 256, col = Red, data = points(4) };
			wh[3] = new fuinneog_view3s_t { type = 9, elem = 256, col = Green, data = line() };
			fuinneog_view3v_t* v = (fuinneog_view3v_t*)alloc(sizeof(fuinneog_view3v_t));
			*v = new fuinneog_view3v_t { var = text("3D chart"), count = 4, wh = wh };
			Module1.fuinneog_view3v(v);
			wait(&v->Flag_end_use);
		}
		else
		{
			string page = Path.Combine(Path.GetTempPath(), "fuinneog_host.html");
			File.WriteAllText(page, "<html><body><p>FUINNEOG32 main window</p></body></html>");
			fuinneog_main main = new fuinneog_main(page);
			switch (what)
			{
			case "main": Application.Run(main); break;
			case "color": Console.WriteLine(main.fuinneog_Color(1, 1, 0)); break;
			case "font": Console.WriteLine(main.fuinneog_Font(0)); break;
			case "folder": Console.WriteLine(main.fuinneog_Folder("Folder", Path.GetTempPath(), 1)); break;
			case "open": Console.WriteLine(main.fuinneog_ofn("Open", page, "HTML (*.html)|*.html|All (*.*)|*.*")); break;
			case "save": Console.WriteLine(main.fuinneog_sfn("Save", page, "HTML (*.html)|*.html|All (*.*)|*.*")); break;
			default: Console.WriteLine("usage: Host view1|view2|view3|main|color|font|folder|open|save"); break;
			}
		}
	}
}
