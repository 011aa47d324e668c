/*
 * Checks where the view classes put each kind of item in their bitmaps. Each test builds its items
 * in native memory and sets the view's dimension, selection and offsets. It then calls chg_view
 * and reads single pixels, where a value v is expected at row 255 - v.
 */
using System.Drawing;
using Xunit;
using static Native;

// The drawing classes on records filled as the host fills them; picture row r shows data row 255 - r.
public unsafe class ChartTests
{
	static int at(Bitmap bmp, int x, int row)
	{
		return bmp.GetPixel(x, row).ToArgb();
	}

	[Fact]
	public void view1v_draws_image_data_points_and_line()
	{
		using (Native n = new Native())
		using (fuinneog_class_view1v_t view = new fuinneog_class_view1v_t())
		{
			byte* image = n.alloc(196608);
			put(image, 10 * 256 + 20, C1);
			byte* data = n.alloc(256);
			data[30] = 200;
			view.chg_view(n.items(
				new fuinneog_view1s_t { type = 2, elem = 1, data = image },
				new fuinneog_view1s_t { type = 3, col = BLUE, data = data },
				new fuinneog_view1s_t { type = 5, elem = 1, col = RED, data = n.bytes(40, 100) },
				new fuinneog_view1s_t { type = 6, elem = 2, col = GREEN, data = n.bytes(50, 60, 52, 60) }), 4);
			// The image pixel at plane row 10 shows at row 245, and data[30] = 200 puts blue at
			// (30, 55). The type 5 point (40, 100) gives red at (40, 155), and the type 6 line
			// from (50, 60) to (52, 60) passes through (51, 195).
			Assert.Equal(C1, at(view.bmp_1d, 20, 245));
			Assert.Equal(BLUE, at(view.bmp_1d, 30, 55));
			Assert.Equal(RED, at(view.bmp_1d, 40, 155));
			Assert.Equal(GREEN, at(view.bmp_1d, 51, 195));
		}
	}

	// image pixel (y=10, x=20), data (y=10, x=30) and (y=5, x=20), points (40, 10) and (20, 40), lines along X and Y
	static Bitmap draw2(Native n, fuinneog_class_view2v_t view, int dim, int xy, int ofs)
	{
		byte* image = n.alloc(196608);
		put(image, 10 * 256 + 20, C1);
		byte* data = n.alloc(65536);
		data[10 * 256 + 30] = 200;
		data[5 * 256 + 20] = 200;
		view.view_dim = dim;
		view.view_xy = xy;
		view.ofs = ofs;
		view.chg_view(n.items(
			new fuinneog_view2s_t { type = 1, elem = 1, data = image },
			new fuinneog_view2s_t { type = 3, col = BLUE, data = data },
			new fuinneog_view2s_t { type = 5, elem = 2, col = RED, data = n.bytes(40, 10, 100, 20, 40, 100) },
			new fuinneog_view2s_t { type = 6, elem = 2, col = GREEN, data = n.bytes(50, 60, 52, 60) },
			new fuinneog_view2s_t { type = 7, elem = 2, col = GREEN, data = n.bytes(60, 70, 62, 70) }), 5);
		return view.bmp_2d;
	}

	[Theory]
	[InlineData(0, 10, 20, 30, 51, 195, 61, 185)]
	[InlineData(1, 20, 10, 5, 61, 185, 51, 195)]
	public void view2v_1d_shows_the_row_or_column_at_ofs_and_the_items_on_it(int xy, int ofs, int image_x, int data_x, int line_x, int line_row, int other_x, int other_row)
	{
		using (Native n = new Native())
		using (fuinneog_class_view2v_t view = new fuinneog_class_view2v_t())
		{
			Bitmap bmp = draw2(n, view, 0, xy, ofs);
			// The image pixel fills both row 0 and row 128, so the 1D view draws it as a
			// full-height stripe. With xy = 1, column 20 is shown and the pixel at y = 10 sits at
			// x = 10.
			Assert.Equal(C1, at(bmp, image_x, 0));
			Assert.Equal(C1, at(bmp, image_x, 128));
			Assert.Equal(BLUE, at(bmp, data_x, 55));
			Assert.Equal(RED, at(bmp, 40, 155));
			// With xy = 0 the point (20, 40) is off row 10 and is not drawn at (20, 155). With xy
			// = 1 the point (40, 10) is off column 20.
			Assert.NotEqual(RED, at(bmp, image_x, 155));
			// Type 6 lines show only in the row view and type 7 lines only in the column view, at
			// rows 255 - 60 and 255 - 70.
			Assert.Equal(GREEN, at(bmp, line_x, line_row));
			Assert.NotEqual(GREEN, at(bmp, other_x, other_row));
		}
	}

	[Fact]
	public void view2v_2d_shows_the_plane_upside_down()
	{
		using (Native n = new Native())
		using (fuinneog_class_view2v_t view = new fuinneog_class_view2v_t())
		{
			Bitmap bmp = draw2(n, view, 1, 0, 0);
			Assert.Equal(C1, at(bmp, 20, 245));
			Assert.Equal(RED, at(bmp, 40, 245));
			Assert.NotEqual(BLUE, at(bmp, 30, 55));
		}
	}

	[Theory]
	[InlineData(0, 10, 20)]
	[InlineData(1, 20, 10)]
	public void view2v_image_values_plot_b_g_r_of_row_or_column_ofs(int xy, int ofs, int x)
	{
		using (Native n = new Native())
		using (fuinneog_class_view2v_t view = new fuinneog_class_view2v_t())
		{
			byte* image = n.alloc(196608);
			put(image, 10 * 256 + 20, C1);
			view.view_xy = xy;
			view.ofs = ofs;
			view.chg_view(n.items(new fuinneog_view2s_t { type = 2, elem = 1, data = image }), 1);
			// C1 holds B=3, G=2 and R=1, so its channels plot at rows 252, 253 and 254 in blue,
			// green and red.
			Assert.Equal(BLUE, at(view.bmp_2d, x, 255 - 3));
			Assert.Equal(GREEN, at(view.bmp_2d, x, 255 - 2));
			Assert.Equal(RED, at(view.bmp_2d, x, 255 - 1));
		}
	}

	// voxel (z=10, y=20, x=30): where each 1D axis and each 2D plane puts it
	[Theory]
	[InlineData(0, 0, 20, 10, 0, 30, 0)]
	[InlineData(0, 1, 10, 30, 0, 20, 0)]
	[InlineData(0, 2, 30, 20, 0, 10, 0)]
	[InlineData(1, 0, 0, 0, 10, 30, 235)]
	[InlineData(1, 1, 0, 0, 10, 20, 225)]
	[InlineData(1, 2, 0, 0, 30, 20, 245)]
	[InlineData(1, 3, 0, 0, 30, 10, 235)]
	[InlineData(1, 4, 0, 0, 20, 10, 225)]
	[InlineData(1, 5, 0, 0, 20, 30, 245)]
	public void view3v_puts_a_voxel_where_its_axis_or_plane_shows_it(int dim, int xy, int ofs1, int ofs2, int ofs3, int x, int row)
	{
		using (Native n = new Native())
		using (fuinneog_class_view3v_t view = new fuinneog_class_view3v_t())
		{
			byte* image = n.alloc(50331648);
			put(image, (10 * 256 + 20) * 256 + 30, C1);
			byte* data = n.alloc(16777216);
			data[(10 * 256 + 20) * 256 + 30] = 200;
			view.view_dim = dim;
			view.view_xy1 = view.view_xy2 = xy;
			view.ofs1 = ofs1;
			view.ofs2 = ofs2;
			view.ofs3 = ofs3;
			view.chg_view(n.items(
				new fuinneog_view3s_t { type = 1, elem = 1, data = image },
				new fuinneog_view3s_t { type = 3, col = BLUE, data = data }), 2);
			// In 2D the first named axis runs across and the second runs up, so X-Y at Z=10 puts
			// the voxel at x 30, row 255-20 = 235. In 1D, ofs1 and ofs2 fix the other two axes: Y
			// then Z for X, Z then X for Y, and X then Y for Z.
			Assert.Equal(C1, at(view.bmp_3d, x, row));
			if (dim == 0)
			{
				Assert.Equal(C1, at(view.bmp_3d, x, 128));
				Assert.Equal(BLUE, at(view.bmp_3d, x, 55));
			}
		}
	}

	[Fact]
	public void view3v_draws_points_and_lines_in_the_plane_that_holds_them()
	{
		using (Native n = new Native())
		using (fuinneog_class_view3v_t view = new fuinneog_class_view3v_t())
		{
			view.view_dim = 1;
			view.view_xy2 = 2;
			view.ofs3 = 30;
			view.chg_view(n.items(
				new fuinneog_view3s_t { type = 5, elem = 2, col = RED, data = n.bytes(30, 20, 10, 0, 31, 40, 10, 0) },
				new fuinneog_view3s_t { type = 10, elem = 2, col = GREEN, data = n.bytes(50, 60, 52, 60) },
				new fuinneog_view3s_t { type = 9, elem = 2, col = GREEN, data = n.bytes(60, 70, 62, 70) }), 3);
			// Each point here takes four bytes. The first point has x = 30, equal to ofs3, and
			// shows at (20, 245); the second has x = 31 and is left out. Type 10 lines are drawn
			// in this Y-Z plane, and type 9 lines are not.
			Assert.Equal(RED, at(view.bmp_3d, 20, 245));
			Assert.NotEqual(RED, at(view.bmp_3d, 40, 245));
			Assert.Equal(GREEN, at(view.bmp_3d, 51, 195));
			Assert.NotEqual(GREEN, at(view.bmp_3d, 61, 185));
		}
	}
}
