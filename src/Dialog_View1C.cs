/*
 * Displays a 256-pixel-square picture from a view object built from the caller's structure. The
 * picture is enlarged by separate whole-number X and Y factors from 1 to 5, and the position and
 * RGB of the pixel under the mouse are reported. Buttons save it as BMP, copy it, copy the whole
 * window, or close the form after setting a flag in that structure.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;

namespace FUINNEOG32
{
	internal partial class View_1C : Form
	{
		private fuinneog_class_view1v_t view;

		private unsafe fuinneog_view1v_t* v;

		private int pic_x;

		private int scale_x;

		private int scale_y;

		private Color pic_col;

		private System.Windows.Forms.PictureBox Pic_1D;

		private System.Windows.Forms.TextBox Txt_Mesg;

		private System.Windows.Forms.NumericUpDown Num_Y;

		private System.Windows.Forms.NumericUpDown Num_X;

		private System.ComponentModel.Container components;

		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing)
				{
					if (this.view != null)
					{
						this.view.Dispose();
					}
					if (this.components != null)
					{
						this.components.Dispose();
					}
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		/// <summary>
		/// If any step throws, the form is disposed before the exception leaves.
		/// </summary>
		public unsafe View_1C(fuinneog_view1v_t* p)
		{
			bool done = false;
			try
			{
				this.InitializeComponent();
				this.v = p;
				this.view = new fuinneog_class_view1v_t();
				this.view.chg_view(p->wh, (uint)p->count);
				base.Text = new string(this.v->var);
				this.pic_x = 0;
				this.scale_x = 1;
				this.scale_y = 1;
				this.view.draw_pic();
				this.draw_scale();
				done = true;
			}
			finally
			{
				if (!done)
				{
					base.Dispose(true);
				}
			}
		}

		private void InitializeComponent()
		{
			this.Pic_1D = new System.Windows.Forms.PictureBox();
			this.Txt_Mesg = new System.Windows.Forms.TextBox();
			this.Num_Y = new System.Windows.Forms.NumericUpDown();
			this.Num_X = new System.Windows.Forms.NumericUpDown();
			System.Windows.Forms.Button Btn_Save = new System.Windows.Forms.Button();
			System.Windows.Forms.Button Btn_AllCopy = new System.Windows.Forms.Button();
			System.Windows.Forms.Button Btn_Copy = new System.Windows.Forms.Button();
			System.Windows.Forms.Button Btn_Close = new System.Windows.Forms.Button();
			System.Windows.Forms.Label Lbl_Mesg1 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)this.Pic_1D).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.Num_Y).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.Num_X).BeginInit();
			base.SuspendLayout();
			Btn_Save.Location = new System.Drawing.Point(4, 234);
			Btn_Save.Name = "Btn_Save";
			Btn_Save.Size = new System.Drawing.Size(60, 22);
			Btn_Save.TabIndex = 2;
			Btn_Save.Text = "Save";
			Btn_Save.UseMnemonic = false;
			Btn_Save.UseVisualStyleBackColor = false;
			Btn_Save.Click += new System.EventHandler(this.Btn_Save_Click);
			Btn_AllCopy.Location = new System.Drawing.Point(69, 234);
			Btn_AllCopy.Name = "Btn_AllCopy";
			Btn_AllCopy.Size = new System.Drawing.Size(60, 22);
			Btn_AllCopy.TabIndex = 3;
			Btn_AllCopy.Text = "All Copy";
			Btn_AllCopy.UseMnemonic = false;
			Btn_AllCopy.UseVisualStyleBackColor = false;
			Btn_AllCopy.Click += new System.EventHandler(this.Btn_AllCopy_Click);
			Btn_Copy.Location = new System.Drawing.Point(134, 234);
			Btn_Copy.Name = "Btn_Copy";
			Btn_Copy.Size = new System.Drawing.Size(60, 22);
			Btn_Copy.TabIndex = 4;
			Btn_Copy.Text = "Copy";
			Btn_Copy.UseMnemonic = false;
			Btn_Copy.UseVisualStyleBackColor = false;
			Btn_Copy.Click += new System.EventHandler(this.Btn_Copy_Click);
			Btn_Close.Location = new System.Drawing.Point(199, 234);
			Btn_Close.Name = "Btn_Close";
			Btn_Close.Size = new System.Drawing.Size(60, 22);
			Btn_Close.TabIndex = 5;
			Btn_Close.Text = "Close";
			Btn_Close.UseMnemonic = false;
			Btn_Close.UseVisualStyleBackColor = false;
			Btn_Close.Click += new System.EventHandler(this.Btn_Close_Click);
			Lbl_Mesg1.AutoSize = true;
			Lbl_Mesg1.Location = new System.Drawing.Point(4, 212);
			Lbl_Mesg1.Name = "Lbl_Mesg1";
			Lbl_Mesg1.Size = new System.Drawing.Size(34, 14);
			Lbl_Mesg1.TabIndex = 11;
			Lbl_Mesg1.Text = "Scale";
			Lbl_Mesg1.UseMnemonic = false;
			this.Pic_1D.BackColor = System.Drawing.Color.Snow;
			this.Pic_1D.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.Pic_1D.Location = new System.Drawing.Point(270, 4);
			this.Pic_1D.Name = "Pic_1D";
			this.Pic_1D.Size = new System.Drawing.Size(256, 256);
			this.Pic_1D.TabIndex = 0;
			this.Pic_1D.TabStop = false;
			this.Pic_1D.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Pic_1D_MouseMove);
			this.Txt_Mesg.BackColor = System.Drawing.Color.White;
			this.Txt_Mesg.ForeColor = System.Drawing.Color.Navy;
			this.Txt_Mesg.Location = new System.Drawing.Point(4, 4);
			this.Txt_Mesg.Multiline = true;
			this.Txt_Mesg.Name = "Txt_Mesg";
			this.Txt_Mesg.ReadOnly = true;
			this.Txt_Mesg.Size = new System.Drawing.Size(250, 200);
			this.Txt_Mesg.TabIndex = 10;
			this.Txt_Mesg.TabStop = false;
			this.Num_Y.BackColor = System.Drawing.Color.White;
			this.Num_Y.ForeColor = System.Drawing.Color.Navy;
			this.Num_Y.Location = new System.Drawing.Point(110, 208);
			this.Num_Y.Maximum = new decimal(new int[]
			{
				5,
				0,
				0,
				0
			});
			this.Num_Y.Minimum = new decimal(new int[]
			{
				1,
				0,
				0,
				0
			});
			this.Num_Y.Name = "Num_Y";
			this.Num_Y.Size = new System.Drawing.Size(50, 20);
			this.Num_Y.TabIndex = 1;
			this.Num_Y.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.Num_Y.Value = new decimal(new int[]
			{
				1,
				0,
				0,
				0
			});
			this.Num_Y.ValueChanged += new System.EventHandler(this.Num_Scale_ValueChanged);
			this.Num_X.BackColor = System.Drawing.Color.White;
			this.Num_X.ForeColor = System.Drawing.Color.Navy;
			this.Num_X.Location = new System.Drawing.Point(50, 208);
			this.Num_X.Maximum = new decimal(new int[]
			{
				5,
				0,
				0,
				0
			});
			this.Num_X.Minimum = new decimal(new int[]
			{
				1,
				0,
				0,
				0
			});
			this.Num_X.Name = "Num_X";
			this.Num_X.Size = new System.Drawing.Size(50, 20);
			this.Num_X.TabIndex = 0;
			this.Num_X.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.Num_X.Value = new decimal(new int[]
			{
				1,
				0,
				0,
				0
			});
			this.Num_X.ValueChanged += new System.EventHandler(this.Num_Scale_ValueChanged);
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 14f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.AutoScroll = true;
			base.BackColor = System.Drawing.Color.White;
			base.ClientSize = new System.Drawing.Size(534, 265);
			base.Controls.Add(Lbl_Mesg1);
			base.Controls.Add(this.Num_Y);
			base.Controls.Add(this.Num_X);
			base.Controls.Add(Btn_Save);
			base.Controls.Add(Btn_AllCopy);
			base.Controls.Add(Btn_Copy);
			base.Controls.Add(Btn_Close);
			base.Controls.Add(this.Txt_Mesg);
			base.Controls.Add(this.Pic_1D);
			base.Font = new System.Drawing.Font("Arial", 8f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			base.ForeColor = System.Drawing.Color.Navy;
			base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			base.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			base.Name = "View_1C";
			base.ShowInTaskbar = false;
			((System.ComponentModel.ISupportInitialize)this.Pic_1D).EndInit();
			((System.ComponentModel.ISupportInitialize)this.Num_Y).EndInit();
			((System.ComponentModel.ISupportInitialize)this.Num_X).EndInit();
			base.ResumeLayout(false);
			base.PerformLayout();
		}

		private void draw_scale()
		{
			Size size = new Size(this.scale_x * 256, this.scale_y * 256);
			this.Pic_1D.Size = size;
			// A fresh bitmap of the scaled size is drawn each time, and nearest-neighbour keeps
			// each source pixel a sharp block; a scale of 3×2 gives a 768×512 image made of 3×2
			// blocks.
			this.Pic_1D.Image = new Bitmap(size.Width, size.Height);
			Graphics graphics = Graphics.FromImage(this.Pic_1D.Image);
			graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
			graphics.ScaleTransform(this.scale_x, this.scale_y, MatrixOrder.Prepend);
			graphics.DrawImage(this.view.bmp_1d, 0, 0);
			if (graphics != null)
			{
				graphics.Dispose();
			}
			this.Pic_1D.Refresh();
		}

		private void Pic_1D_MouseMove(object sender, MouseEventArgs e)
		{
			// Dividing by the scale maps back to source pixels, so scale_x 2 with e.X 101 gives
			// 50. Clamping keeps the read within 0..255 when the mouse leaves the picture. Neither
			// scale can be zero, because both spin boxes have a minimum of 1.
			this.pic_x = Math.Min(Math.Max(e.X / this.scale_x, 0), 255);
			int y = Math.Min(Math.Max(e.Y / this.scale_y, 0), 255);
			this.pic_col = this.view.bmp_1d.GetPixel(this.pic_x, y);
			// Y is shown as 255 - y, so the bottom row reads 0.
			this.Txt_Mesg.Text = string.Format("X={0} Y={1}\r\nR={2} G={3} B={4}", this.pic_x, 255 - y, this.pic_col.R, this.pic_col.G, this.pic_col.B);
		}

		private void Num_Scale_ValueChanged(object sender, EventArgs e)
		{
			this.scale_x = decimal.ToInt32(this.Num_X.Value);
			this.scale_y = decimal.ToInt32(this.Num_Y.Value);
			this.draw_scale();
		}

		private void Btn_Save_Click(object sender, EventArgs e)
		{
			SaveFileDialog saveFileDialog = new SaveFileDialog();
			saveFileDialog.Filter = "Bitmap (*.bmp)|*.bmp";
			if (saveFileDialog.ShowDialog() == DialogResult.OK)
			{
				this.view.bmp_1d.Save(saveFileDialog.FileName, System.Drawing.Imaging.ImageFormat.Bmp);
			}
			saveFileDialog.Dispose();
		}

		private void Btn_Copy_Click(object sender, EventArgs e)
		{
			this.view.copy_pic();
		}

		private void Btn_AllCopy_Click(object sender, EventArgs e)
		{
			// Sends Alt+Print Screen, which copies an image of the active window to the clipboard.
			SendKeys.Send("%{PRTSC}");
		}

		private unsafe void Btn_Close_Click(object sender, EventArgs e)
		{
			this.v->Flag_end_use = 1;
			this.Close();
		}
	}
}
