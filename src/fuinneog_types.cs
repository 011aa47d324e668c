using System.Runtime.InteropServices;

// The records the host fills in its own memory. An item keeps its data pointer at byte 12.
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public unsafe struct fuinneog_view1s_t
{
	public int col;
	public int elem;
	public byte type;
	public void* data;
}

[StructLayout(LayoutKind.Sequential, Pack = 4)]
public unsafe struct fuinneog_view2s_t
{
	public int col;
	public int elem;
	public byte type;
	public void* data;
}

[StructLayout(LayoutKind.Sequential, Pack = 4)]
public unsafe struct fuinneog_view3s_t
{
	public int col;
	public int elem;
	public byte type;
	public void* data;
}

public unsafe struct fuinneog_view1v_t
{
	public sbyte* var;
	public sbyte Flag_end_use;
	public int count;
	public fuinneog_view1s_t* wh;
}

public unsafe struct fuinneog_view2v_t
{
	public sbyte* var;
	public sbyte Flag_end_use;
	public int count;
	public fuinneog_view2s_t* wh;
}

public unsafe struct fuinneog_view3v_t
{
	public sbyte* var;
	public sbyte Flag_end_use;
	public int count;
	public fuinneog_view3s_t* wh;
}

[StructLayout(LayoutKind.Sequential, Pack = 4)]
public unsafe struct fuinneog_class_color_colorname_t
{
	public byte r, g, b;
	public sbyte* name;
}

// A list of font names, each a native string.
[StructLayout(LayoutKind.Sequential, Size = 48)]
public unsafe struct font_io_list_t
{
	public sbyte** name;
	public int count;
}

// Pixels as in a 24-bit bitmap row: B, G, R; 256 pixels a line, 256 lines a plane.
public struct pixel_rgb_t
{
	public byte b, g, r;
}

public unsafe struct line_rgb_t
{
	public fixed byte bgr[256 * 3];
}

public unsafe struct plane_rgb_t
{
	public fixed byte bgr[256 * 256 * 3];
}

// 256 planes, voxel (z, y, x) at ((z*256 + y)*256 + x)*3: only its address is used,
// as a value type it would pass the runtime's 1 MiB limit.
public struct vol_rgb_t
{
}

// One byte a value.
public unsafe struct line_dat_t
{
	public fixed byte val[256];
}

public unsafe struct plane_dat_t
{
	public fixed byte val[256 * 256];
}

// 256 planes of plane_dat_t, value (z, y, x) at (z*256 + y)*256 + x.
public struct vol_dat_t
{
}

public struct point2_t
{
	public byte x, y;
}

public struct point3_t
{
	public byte x, y, value;
}

public struct point4_t
{
	public byte x, y, z, value;
}
