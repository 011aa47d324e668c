/*
 * A resizable tool window shows a 256x256 picture drawn by a view object that is built from the
 * native struct the constructor receives. The user can pick the 1D or 2D tab, the horizontal axis
 * and an offset from 0 to 255, and can zoom each axis by 1 to 5. The tab, axis and offset handlers
 * copy the current selections into the view, call view.draw_pic, rebuild the zoomed copy with
 * draw_scale, and then read back the pixel at the last mouse position. The Close button sets
 * Flag_end_use in the native struct before the window closes.
 */
using System;
using System.IO; //File IO
using System.ComponentModel;
using System.Drawing; //Graphics
using System.Drawing.Drawing2D; //Graphics
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices; // Exeption

partial class View_2C : Form {
	private fuinneog_class_view2v_t view;
	private unsafe fuinneog_view2v_t *v;

	private int pic_x, pic_y, scale_x, scale_y, draw_initial;
	private Color pic_col;

	private System.Windows.Forms.ListBox SEL_1D;
	private System.Windows.Forms.TrackBar BAR_OFS1;
	private System.Windows.Forms.NumericUpDown NUM_OFS1;
	private System.Windows.Forms.TabControl TAB_3D;
	private System.Windows.Forms.PictureBox Pic_2D;
	private System.Windows.Forms.TextBox Txt_Mesg;
	private System.Windows.Forms.NumericUpDown Num_X;
	private System.Windows.Forms.NumericUpDown Num_Y;
	private System.ComponentModel.Container components;

    /// <summary>
    /// If any step throws, done stays false and the finally disposes the partly built form before
    /// the exception leaves.
    /// </summary>
    public unsafe View_2C(fuinneog_view2v_t *p) {
		bool done = false;
		try {
			InitializeComponent();

			v = p;

			view = new fuinneog_class_view2v_t();

			view.chg_view(v->wh, (uint)v->count);

			this.Text = new string(v->var); // New string input
			pic_x = 0;
			pic_y = 0;
			scale_x = 1;
			scale_y = 1;
			draw_initial = 1;
			// This fires SEL_PICT_SelectedIndexChanged, which uses view, so view must be created
			// before this line.
			SEL_1D.SelectedIndex = 0;

			view.draw_pic();
			draw_scale();
			done = true;
		}
		finally { if (!done) base.Dispose(true); }
	}
	private void free_objects() {
		if (view != null) view.Dispose();
		if (components != null) components.Dispose();
	}
	private void InitializeComponent() {
		BAR_OFS1 = new System.Windows.Forms.TrackBar();
		NUM_OFS1 = new System.Windows.Forms.NumericUpDown();
		SEL_1D = new System.Windows.Forms.ListBox();

		Pic_2D = new System.Windows.Forms.PictureBox();
		Txt_Mesg = new System.Windows.Forms.TextBox();
		TAB_3D = new System.Windows.Forms.TabControl();
		System.Windows.Forms.TabPage tab_1d = new System.Windows.Forms.TabPage();
		System.Windows.Forms.TabPage tab_2d = new System.Windows.Forms.TabPage();
		Num_X = new System.Windows.Forms.NumericUpDown();
		Num_Y = new System.Windows.Forms.NumericUpDown();
		System.Windows.Forms.Label lbl_mesg1 = new System.Windows.Forms.Label();

		System.Windows.Forms.Button btn_save	 = new System.Windows.Forms.Button();
		System.Windows.Forms.Button btn_allcopy	 = new System.Windows.Forms.Button();
		System.Windows.Forms.Button btn_copy	 = new System.Windows.Forms.Button();
		System.Windows.Forms.Button btn_clear 	 = new System.Windows.Forms.Button();
		System.Windows.Forms.Button btn_close 	 = new System.Windows.Forms.Button();

		tab_1d.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this.BAR_OFS1)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.NUM_OFS1)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.Pic_2D)).BeginInit();
		TAB_3D.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this.Num_X)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.Num_Y)).BeginInit();
		this.SuspendLayout();
		//Btn_Save
		btn_save.Location		= new System.Drawing.Point(  4, 230);
		btn_save.Name			= "Btn_Save";
		btn_save.Size			= new System.Drawing.Size(60,22);
		btn_save.TabIndex		= 3;
		btn_save.Text           = "Save";
		btn_save.UseMnemonic	= false;
		btn_save.UseVisualStyleBackColor = false;
		btn_save.Click		+= new System.EventHandler(this.Btn_Save_Click);
		//Btn_AllCopy
		btn_allcopy.Location	= new System.Drawing.Point( 69, 230);
		btn_allcopy.Name		= "Btn_AllCopy";
		btn_allcopy.Size		= new System.Drawing.Size(60,22);
		btn_allcopy.TabIndex	= 4;
		btn_allcopy.Text		= "All Copy";
		btn_allcopy.UseMnemonic	= false;
		btn_allcopy.UseVisualStyleBackColor = false;
		btn_allcopy.Click	+= new System.EventHandler(this.Btn_AllCopy_Click);
		//Btn_Copy
		btn_copy.Location		= new System.Drawing.Point(134, 230);
		btn_copy.Name			= "Btn_Copy";
		btn_copy.Size			= new System.Drawing.Size(60,22);
		btn_copy.TabIndex		= 5;
		btn_copy.Text			= "Copy";
		btn_copy.UseMnemonic	= false;
		btn_copy.UseVisualStyleBackColor = false;
		btn_copy.Click		+= new System.EventHandler(this.Btn_Copy_Click);
		//Btn_Clear
		btn_clear.Location		= new System.Drawing.Point(199, 230);
		btn_clear.Name			= "Btn_Clear";
		btn_clear.Size			= new System.Drawing.Size(60,22);
		btn_clear.TabIndex		= 6;
		btn_clear.Text			= "Clear";
		btn_clear.UseMnemonic	= false;
		btn_clear.UseVisualStyleBackColor = false;
		btn_clear.Click		+= new System.EventHandler(this.Btn_Clear_Click);
		//Btn_Close
		btn_close.Location		= new System.Drawing.Point(264, 230);
		btn_close.Name			= "Btn_Close";
		btn_close.Size			= new System.Drawing.Size(60,22);
		btn_close.TabIndex		= 7;
		btn_close.Text			= "Close";
		btn_close.UseMnemonic	= false;
		btn_close.UseVisualStyleBackColor = false;
		btn_close.Click		+= new System.EventHandler(this.Btn_Close_Click);
		// TAB_1D
		tab_1d.BackColor		= System.Drawing.Color.Transparent;
		tab_1d.Controls.Add(this.BAR_OFS1);
		tab_1d.Controls.Add(this.NUM_OFS1);
		tab_1d.Controls.Add(this.SEL_1D);
		tab_1d.Location			= new System.Drawing.Point(4, 23);
		tab_1d.Name				= "TAB_1D";
		tab_1d.Padding			= new System.Windows.Forms.Padding(3);
		tab_1d.Size				= new System.Drawing.Size(312, 93);
		tab_1d.TabIndex			= 0;
		tab_1d.Text				= "1D";
		tab_1d.UseVisualStyleBackColor = true;
		// BAR_OFS1
		BAR_OFS1.BackColor		= Color.White;
		BAR_OFS1.Location		= new System.Drawing.Point(60,40);
		BAR_OFS1.Maximum		= 255;
		BAR_OFS1.Name			= "BAR_OFS1";
		BAR_OFS1.Size			= new System.Drawing.Size(250,45);
		BAR_OFS1.TabIndex		= 2;
		BAR_OFS1.TickFrequency	= 0;
		BAR_OFS1.ValueChanged	+= new System.EventHandler(this.BAR_OFS_ValueChanged);
		// NUM_OFS1
		NUM_OFS1.Location		= new System.Drawing.Point(2,40);
		NUM_OFS1.Maximum		= new decimal(new int[] {255,0,0,0});
		NUM_OFS1.Name			= "NUM_OFS1";
		NUM_OFS1.Size			= new System.Drawing.Size(50,20);
		NUM_OFS1.TabIndex		= 1;
		NUM_OFS1.TextAlign		= System.Windows.Forms.HorizontalAlignment.Right;
		NUM_OFS1.ValueChanged	+= new System.EventHandler(this.NUM_OFS_ValueChanged);
		// SEL_1D
		SEL_1D.BackColor		= System.Drawing.Color.White;
		SEL_1D.ForeColor		= System.Drawing.Color.Navy;
		SEL_1D.FormattingEnabled= true;
		SEL_1D.ItemHeight		= 14;
		SEL_1D.Items.AddRange(new object [] { "Horizontal Axes=X", "Horizontal Axes=Y"});
		SEL_1D.Location			= new System.Drawing.Point(2, 2);
		SEL_1D.Margin			= new System.Windows.Forms.Padding(2);
		SEL_1D.Name				= "SEL_1D";
		SEL_1D.Size				= new System.Drawing.Size(120,32);
		SEL_1D.TabIndex			= 0;
		SEL_1D.SelectedIndexChanged += new System.EventHandler(this.SEL_PICT_SelectedIndexChanged);
		// TAB_2D
		tab_2d.BackColor		= System.Drawing.Color.Transparent;
		tab_2d.Location			= new System.Drawing.Point(4, 23);
		tab_2d.Name				= "TAB_2D";
		tab_2d.Padding			= new System.Windows.Forms.Padding(3);
		tab_2d.Size				= new System.Drawing.Size(312, 93);
		tab_2d.TabIndex			= 1;
		tab_2d.Text				= "2D";
		tab_2d.UseVisualStyleBackColor = true;
		// Lbl_Mesg1
		lbl_mesg1.AutoSize		= true;
		lbl_mesg1.Location		= new System.Drawing.Point(  4, 210);
		lbl_mesg1.Name			= "Lbl_Mesg1";
		lbl_mesg1.Size			= new System.Drawing.Size(34,14);
		lbl_mesg1.TabIndex		= 11;
		lbl_mesg1.Text			= "Scale";
		lbl_mesg1.UseMnemonic	= false;
		// Pic_2D
		Pic_2D.BackColor		= System.Drawing.Color.Snow;
		Pic_2D.BorderStyle		= System.Windows.Forms.BorderStyle.FixedSingle;
		Pic_2D.Location			= new System.Drawing.Point(340, 4);
		Pic_2D.Name				= "Pic_2D";
		Pic_2D.Size				= new System.Drawing.Size(256, 256);
		Pic_2D.TabIndex			= 0;
		Pic_2D.TabStop			= false;
		Pic_2D.MouseMove		+= new System.Windows.Forms.MouseEventHandler(this.Pic_2D_MouseMove);
		// Txt_Mesg
		Txt_Mesg.BackColor		= System.Drawing.Color.White;
		Txt_Mesg.ForeColor		= System.Drawing.Color.Navy;
		Txt_Mesg.Location		= new System.Drawing.Point(  4, 130);
		Txt_Mesg.Multiline		= true;
		Txt_Mesg.Name			= "Txt_Mesg";
		Txt_Mesg.ReadOnly		= true;
		Txt_Mesg.Size			= new System.Drawing.Size(320, 70);
		Txt_Mesg.TabIndex		= 10;
		Txt_Mesg.TabStop		= false;
		// TAB_3D
		TAB_3D.Controls.Add(tab_1d);
		TAB_3D.Controls.Add(tab_2d);
		TAB_3D.Location			= new System.Drawing.Point(  4,  4);
		TAB_3D.Name				= "TAB_3D";
		TAB_3D.SelectedIndex	= 0;
		TAB_3D.Size				= new System.Drawing.Size(320, 120);
		TAB_3D.TabIndex			= 0;
		TAB_3D.SelectedIndexChanged += new System.EventHandler(this.SEL_PICT_SelectedIndexChanged);
		// Num_X
		Num_X.BackColor			= System.Drawing.Color.White;
		Num_X.ForeColor			= System.Drawing.Color.Navy;
		Num_X.Location			= new System.Drawing.Point( 54, 206);
		Num_X.Maximum			= new decimal(new int[] {5,0,0,0});
		Num_X.Minimum			= new decimal(new int[] {1,0,0,0});
		Num_X.Name				= "Num_X";
		Num_X.Size				= new System.Drawing.Size(50,20);
		Num_X.TabIndex			= 1;
		Num_X.TextAlign			= System.Windows.Forms.HorizontalAlignment.Right;
		Num_X.Value				= new decimal(new int[] {1,0,0,0});
		Num_X.ValueChanged		+= new System.EventHandler(this.Num_Scale_ValueChanged);
		// Num_Y
		Num_Y.BackColor			= System.Drawing.Color.White;
		Num_Y.ForeColor			= System.Drawing.Color.Navy;
		Num_Y.Location			= new System.Drawing.Point(110, 206);
		Num_Y.Maximum			= new decimal(new int[] {5,0,0,0});
		Num_Y.Minimum			= new decimal(new int[] {1,0,0,0});
		Num_Y.Name				= "Num_Y";
		Num_Y.Size				= new System.Drawing.Size(50,20);
		Num_Y.TabIndex			= 2;
		Num_Y.TextAlign			= System.Windows.Forms.HorizontalAlignment.Right;
		Num_Y.Value				= new decimal(new int[] {1,0,0,0});
		Num_Y.ValueChanged		+= new System.EventHandler(this.Num_Scale_ValueChanged);
		// View_2C
		this.AutoScaleDimensions= new System.Drawing.SizeF(6F, 14F);
		this.AutoScaleMode		= System.Windows.Forms.AutoScaleMode.Font;
		this.AutoScroll			= true;
		this.BackColor			= System.Drawing.Color.White;
		this.ClientSize			= new System.Drawing.Size(602, 265);
		this.Controls.Add(lbl_mesg1);
		this.Controls.Add(this.Num_Y);
		this.Controls.Add(this.Num_X);
		this.Controls.Add(this.TAB_3D);
		this.Controls.Add(btn_save);
		this.Controls.Add(btn_allcopy);
		this.Controls.Add(btn_copy);
		this.Controls.Add(btn_clear);
		this.Controls.Add(btn_close);
		this.Controls.Add(this.Txt_Mesg);
		this.Controls.Add(this.Pic_2D);
		this.Font				= new System.Drawing.Font("Arial", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
		this.ForeColor			= System.Drawing.Color.Navy;
		this.FormBorderStyle	= System.Windows.Forms.FormBorderStyle.SizableToolWindow;
		this.Margin				= new System.Windows.Forms.Padding(3, 4, 3, 4);
		this.Name				= "View_2C";
		this.ShowInTaskbar		= false;
		tab_1d.ResumeLayout(false);
		tab_1d.PerformLayout();
		((System.ComponentModel.ISupportInitialize)(this.BAR_OFS1)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.NUM_OFS1)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.Pic_2D)).EndInit();
		TAB_3D.ResumeLayout(false);
		((System.ComponentModel.ISupportInitialize)(this.Num_X)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.Num_Y)).EndInit();
		this.ResumeLayout(false);
		this.PerformLayout();
	}
	private void draw_scale() {
		// A scale of 3x2 gives a 768x512 picture, and nearest-neighbour drawing turns each source
		// pixel into a solid 3x2 block.
		Size pic_scale = new Size(scale_x * 256, scale_y * 256);
		Pic_2D.Size = pic_scale;
		Pic_2D.Image = new Bitmap(pic_scale.Width, pic_scale.Height);
		Graphics g = Graphics.FromImage(Pic_2D.Image);
		g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
		g.ScaleTransform(scale_x, scale_y);
		g.DrawImage(view.bmp_2d, 0, 0);
		g.Dispose();
		Pic_2D.Refresh();

	}
	private void SEL_PICT_SelectedIndexChanged(
		object sender, System.EventArgs e) {
		view.view_dim = TAB_3D.SelectedIndex;
		view.view_xy = SEL_1D.SelectedIndex;

		view.ofs = BAR_OFS1.Value;
		view.draw_pic();
		draw_scale();

		// pic_y counts upward from the bottom, but bitmap rows run top-down, so it is flipped back
		// with 255 - pic_y.
		pic_col = view.bmp_2d.GetPixel(pic_x, 255 - pic_y);

		draw_pos();
   	}
	private void NUM_OFS_ValueChanged(object sender, System.EventArgs e) {
		// This raises BAR_OFS_ValueChanged, which sets NUM_OFS1 to the value it already holds, so
		// no further event follows.
		BAR_OFS1.Value = decimal.ToInt32(NUM_OFS1.Value);

		view.view_dim = TAB_3D.SelectedIndex;
		view.view_xy = SEL_1D.SelectedIndex;

		view.ofs = BAR_OFS1.Value;
		view.draw_pic();
		draw_scale();

		pic_col = view.bmp_2d.GetPixel(pic_x, 255 - pic_y);

		draw_pos();
	}
	private void BAR_OFS_ValueChanged(object sender, System.EventArgs e) {
		NUM_OFS1.Value = BAR_OFS1.Value;

		view.view_dim = TAB_3D.SelectedIndex;
		view.view_xy = SEL_1D.SelectedIndex;

		view.ofs = BAR_OFS1.Value;
		view.draw_pic();
		draw_scale();

		pic_col = view.bmp_2d.GetPixel(pic_x, 255 - pic_y);

		draw_pos();
	}
   	private void Num_Scale_ValueChanged(object sender, System.EventArgs e) {
		scale_x = decimal.ToInt32(Num_X.Value);
		scale_y = decimal.ToInt32(Num_Y.Value);
		draw_scale();
 	}
	private void Pic_2D_MouseMove(object sender, MouseEventArgs e) {
		// Screen pixels are divided by the zoom and clamped to 0..255, so e.X=700 at scale 3 gives
		// 233, and Y is inverted so that 0 is the bottom row.
		pic_x = Math.Min(Math.Max(e.X / scale_x, 0), 255);
		pic_y = 255 - Math.Min(Math.Max(e.Y / scale_y, 0), 255);
		pic_col = view.bmp_2d.GetPixel(pic_x, 255 - pic_y);
		draw_pos();
	}
	private void draw_pos() {
		Txt_Mesg.Text = string.Format("X={0} Y={1}\r\nR={2} G={3} B={4}", pic_x, pic_y, pic_col.R, pic_col.G, pic_col.B);
	}
	private void Btn_Save_Click(object sender, System.EventArgs e) {
		SaveFileDialog dlg = new SaveFileDialog();
		dlg.Filter = "Bitmap (*.bmp)|*.bmp";
		if (dlg.ShowDialog() == DialogResult.OK) view.bmp_2d.Save(dlg.FileName, System.Drawing.Imaging.ImageFormat.Bmp);
		dlg.Dispose();
	}
	private void Btn_AllCopy_Click(object sender, System.EventArgs e) {
		// This sends Alt+PrintScreen, which copies the active window to the clipboard.
		SendKeys.Send("%{PRTSC}");
	}
	private void Btn_Copy_Click(object sender, System.EventArgs e) {
		view.copy_pic();
	}
	private void Btn_Clear_Click(object sender, System.EventArgs e) {
			Graphics g = Graphics.FromImage(Pic_2D.Image);
			// Only the displayed image is blanked, while view.bmp_2d keeps its picture for Save
			// and for the pixel readout.
			g.FillRectangle(new SolidBrush(Color.White), 0, 0, scale_x * 256, scale_y * 256);
			Pic_2D.Refresh();
			g.Dispose();

		Txt_Mesg.Text = "";
		draw_initial = 1; //count clear
  	}
	private unsafe void Btn_Close_Click(object sender, System.EventArgs e) {
		v->Flag_end_use = 1;
		Close();
 	}
   	/// <summary>
   	/// When disposing, the view and components are freed first, and the finally still disposes the
   	/// base form if that throws.
   	/// </summary>
   	[HandleProcessCorruptedStateExceptions] // trap Access violation
   	protected override unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
		if (disposing) {
			try {	free_objects();
			} finally {	base.Dispose(true);	}
		}
		else
		base.Dispose(false);
   	}
}
