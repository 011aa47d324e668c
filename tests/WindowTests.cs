/*
 * Drives the window classes, the entry points and the main window through their own controls.
 * Controls are found by Name, and mouse moves are raised by reflection. The tests then check the
 * message text, picture pixels, paired offset controls and the host record's end flag.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using FUINNEOG32;
using Xunit;
using static Native;

// The windows through their own controls, as a user works them.
public unsafe class WindowTests
{
	static T control<T>(Form form, string name) where T : Control
	{
		// Searches child controls too and takes the first match; a missing name throws.
		return (T)form.Controls.Find(name, true)[0];
	}

	// the mouse moving over a picture, as Windows Forms reports it
	static void move(PictureBox pic, MouseButtons button, int x, int y)
	{
		// Calls the protected OnMouseMove, so the picture's MouseMove handlers run as they would
		// for a real move.
		typeof(Control).GetMethod("OnMouseMove", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(pic, new object[] { new MouseEventArgs(button, 0, x, y, 0) });
	}

	// a window record over one image item whose pixel at index i is C1
	static byte* record(Native n, long size, int i, string title)
	{
		byte* image = n.alloc(size);
		put(image, i, C1);
		// A 768-byte image is one line and gets type 2; larger blocks get type 1. The same bytes
		// also serve as view1v and view2v records, whose fields match view3v's.
		byte* wh = (byte*)n.items(new fuinneog_view3s_t { type = (byte)(size == 768 ? 2 : 1), elem = 1, data = image });
		return (byte*)n.items(new fuinneog_view3v_t { var = (sbyte*)n.bytes(System.Text.Encoding.ASCII.GetBytes(title + "\0")), count = 1, wh = (fuinneog_view3s_t*)wh });
	}

	[Fact]
	public void view2c_reads_out_the_pixel_under_the_mouse_at_scale_2_and_keeps_offset_bar_and_number_equal()
	{
		using (Native n = new Native())
		using (View_2C form = new View_2C((fuinneog_view2v_t*)record(n, 196608, 10 * 256 + 20, "2D")))
		{
			form.Show();
			control<TabControl>(form, "TAB_3D").SelectedIndex = 1;
			control<NumericUpDown>(form, "Num_X").Value = 2;
			control<NumericUpDown>(form, "Num_Y").Value = 2;
			PictureBox pic = control<PictureBox>(form, "Pic_2D");
			// At scale 2, (41, 491) divides to (20, 245), and Y counts up from the bottom, so Y =
			// 255 - 245 = 10 names the C1 pixel.
			move(pic, MouseButtons.None, 41, 491);
			Assert.Equal("X=20 Y=10\r\nR=1 G=2 B=3", control<TextBox>(form, "Txt_Mesg").Text);

			control<TabControl>(form, "TAB_3D").SelectedIndex = 0;
			control<NumericUpDown>(form, "NUM_OFS1").Value = 10;
			Assert.Equal(10, control<TrackBar>(form, "BAR_OFS1").Value);
			// Row 10 is now shown, and the pixel at x = 20 is enlarged over columns 40 and 41.
			Assert.Equal(C1, ((Bitmap)pic.Image).GetPixel(41, 0).ToArgb());
			control<TrackBar>(form, "BAR_OFS1").Value = 30;
			Assert.Equal(30, control<NumericUpDown>(form, "NUM_OFS1").Value);
		}
	}

	[Fact]
	public void view3c_shows_the_axis_or_plane_its_selection_names_at_its_offsets()
	{
		using (Native n = new Native())
		using (View_3C form = new View_3C((fuinneog_view3v_t*)record(n, 50331648, (10 * 256 + 20) * 256 + 30, "3D")))
		{
			form.Show();
			PictureBox pic = control<PictureBox>(form, "Pic_3D");
			control<ListBox>(form, "SEL_1D").SelectedIndex = 2;
			control<NumericUpDown>(form, "NUM_OFS1").Value = 30;
			control<TrackBar>(form, "BAR_OFS2").Value = 20;
			Assert.Equal(20, control<NumericUpDown>(form, "NUM_OFS2").Value);
			// SEL_1D index 2 runs along Z at X = 30 and Y = 20, so the voxel at Z = 10 shows at
			// column 10.
			Assert.Equal(C1, ((Bitmap)pic.Image).GetPixel(10, 0).ToArgb());

			control<TabControl>(form, "TAB_3D").SelectedIndex = 1;
			control<ListBox>(form, "SEL_2D").SelectedIndex = 2;
			control<NumericUpDown>(form, "NUM_OFS3").Value = 30;
			Assert.Equal(30, control<TrackBar>(form, "BAR_OFS3").Value);
			Assert.Equal(C1, ((Bitmap)pic.Image).GetPixel(20, 245).ToArgb());
		}
	}

	[Theory]
	[InlineData(1)]
	[InlineData(2)]
	[InlineData(3)]
	public void an_entry_point_opens_its_window_and_its_close_button_sets_flag_end_use(int dim)
	{
		using (Native n = new Native())
		{
			byte* p = record(n, dim == 1 ? 768 : 196608, 0, "entry " + dim);
			if (dim == 1) Module1.fuinneog_view1v((fuinneog_view1v_t*)p);
			if (dim == 2) Module1.fuinneog_view2v((fuinneog_view2v_t*)p);
			if (dim == 3) Module1.fuinneog_view3v((fuinneog_view3v_t*)p);
			Form form = null;
			// The entry point returns before its window exists, so the test polls the open forms
			// for the title for up to ten seconds.
			for (int t = 0; form == null && t < 100; t++)
			{
				Thread.Sleep(100);
				foreach (Form f in Application.OpenForms) if (f.Text == "entry " + dim) form = f;
			}
			Assert.Equal(0, ((fuinneog_view3v_t*)p)->Flag_end_use);
			// Invoke runs the move on the window's own thread. The position (-40, 1000) is
			// expected to clamp to the corner read out as X=0 Y=0.
			form.Invoke(new Action(() => move(control<PictureBox>(form, "Pic_" + dim + "D"), MouseButtons.Left, -40, 1000)));
			Assert.StartsWith("X=0 Y=0\r\n", control<TextBox>(form, "Txt_Mesg").Text);
			form.Invoke(new Action(() => control<Button>(form, "Btn_Close").PerformClick()));
			// The record is read as view3v for every dim, because Flag_end_use has the same place
			// in all three record types.
			Assert.Equal(1, ((fuinneog_view3v_t*)p)->Flag_end_use);
		}
	}

	[Fact]
	public void main_window_shows_its_page_again_only_after_the_file_changed()
	{
		string page = Path.GetTempFileName();
		using (fuinneog_main form = new fuinneog_main(page))
		{
			FieldInfo shown = typeof(fuinneog_main).GetField("page_time", BindingFlags.Instance | BindingFlags.NonPublic);
			DateTime first = (DateTime)shown.GetValue(form);
			Action tick = () => { for (int t = 0; t < 5; t++) { Application.DoEvents(); Thread.Sleep(100); } };
			tick();
			// Pumping messages without a file change leaves page_time as it was. Once the file's
			// write time is moved back a day, page_time takes that time.
			Assert.Equal(first, shown.GetValue(form));
			File.SetLastWriteTime(page, first.Date.AddDays(-1));
			tick();
			Assert.Equal(first.Date.AddDays(-1), shown.GetValue(form));
		}
		File.Delete(page);
	}
}
