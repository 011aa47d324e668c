/*
 * Checks the colour helper's palette swatches and its four-corner blend, and checks that a freed
 * font-name list is left empty.
 */
using System.Drawing;
using System.Runtime.InteropServices;
using FUINNEOG32;
using Xunit;
using static Native;

public unsafe class HelperTests
{
	[Theory]
	[InlineData(0)]
	[InlineData(1)]
	public void palette_draws_a_swatch_per_table_row(int japanese)
	{
		using (Native n = new Native())
		{
			fuinneog_class_color_colorname_t* table = n.items(
				new fuinneog_class_color_colorname_t { r = 255, name = (sbyte*)n.bytes(82, 101, 100, 0) },
				new fuinneog_class_color_colorname_t { g = 128, b = 64, name = (sbyte*)n.bytes(71, 0) },
				new fuinneog_class_color_colorname_t { r = 1, g = 2, b = 3, name = (sbyte*)n.bytes(66, 0) });
			using (fuinneog_class_color_t color = new fuinneog_class_color_t(table, 3, japanese))
			{
				// Three table rows give a 60-pixel-high palette, sampled at y = 10, 30 and 50, for
				// both values of the language flag.
				Assert.Equal(60, color.bmp_palette.Height);
				Assert.Equal(Color.FromArgb(255, 0, 0), color.bmp_palette.GetPixel(30, 10));
				Assert.Equal(Color.FromArgb(0, 128, 64), color.bmp_palette.GetPixel(30, 30));
				Assert.Equal(Color.FromArgb(1, 2, 3), color.bmp_palette.GetPixel(30, 50));
			}
		}
	}

	[Fact]
	public void work2_blends_the_four_corner_colours()
	{
		using (Native n = new Native())
		using (fuinneog_class_color_t color = new fuinneog_class_color_t(n.items(new fuinneog_class_color_colorname_t { name = (sbyte*)n.bytes(0) }), 1, 0))
		{
			color.color2 = n.items(0x0000F0u, 0x00F000u, 0xF00000u, 0x404040u);
			color.draw_work2();
			// Corner colours are given as 0xRRGGBB. Pixel (0, 0) keeps 0x0000F0 exactly, and the
			// centre (64, 64) mixes all four corners to 76 per channel.
			Assert.Equal(Color.FromArgb(0, 0, 240), color.bmp_work2.GetPixel(0, 0));
			Assert.Equal(Color.FromArgb(0, 238, 2), color.bmp_work2.GetPixel(127, 0));
			Assert.Equal(Color.FromArgb(238, 0, 2), color.bmp_work2.GetPixel(0, 127));
			Assert.Equal(Color.FromArgb(76, 76, 76), color.bmp_work2.GetPixel(64, 64));
		}
	}

	[Fact]
	public void font_list_is_released_and_freed_on_dispose()
	{
		font_io_list_t* list = (font_io_list_t*)Marshal.AllocHGlobal(48);
		list->count = 2;
		list->name = (sbyte**)Marshal.AllocHGlobal(2 * sizeof(sbyte*));
		list->name[0] = (sbyte*)Marshal.StringToHGlobalAnsi("Arial");
		list->name[1] = (sbyte*)Marshal.StringToHGlobalAnsi("Courier");
		Module1.free_font_names(list);
		// A count of two drives both name frees. Afterwards name is null and count is zero, and
		// the font object's Dispose runs on the emptied list.
		Assert.True(list->name == null && list->count == 0);
		new fuinneog_class_font_t { list = list }.Dispose();
	}
}
