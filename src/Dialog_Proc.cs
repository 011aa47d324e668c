/*
 * Shows a local page in a WebBrowser that fills the window and exposes this form to the page's
 * script. Script can then call the public fuinneog_ methods to open colour, font, folder and file
 * dialogs and get the choice back as a string. A timer polls the page file's last write time and
 * loads the page again whenever that time changes.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;


namespace FUINNEOG32
{
	[System.Runtime.InteropServices.ComVisible(true)]
	public partial class fuinneog_main : Form
	{
		private string page;

		private DateTime page_time;

		private System.Windows.Forms.WebBrowser DSP;

		private System.Windows.Forms.Timer TIM;

		private System.Windows.Forms.ColorDialog DLG_SelColor;

		private System.Windows.Forms.FolderBrowserDialog DLG_SelFolder;

		private System.Windows.Forms.FontDialog DLG_SelFont;

		private System.Windows.Forms.OpenFileDialog DLG_SelOFN;

		private System.Windows.Forms.SaveFileDialog DLG_SelSFN;

		private System.ComponentModel.IContainer components;

		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing && this.components != null)
				{
					this.components.Dispose();
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		public fuinneog_main(string page)
		{
			this.InitializeComponent();
			this.page = page;
			// The object given to ObjectForScripting must be COM-visible, which the ComVisible
			// attribute on the class provides.
			this.DSP.ObjectForScripting = this;
			this.show_page();
			this.TIM.Start();
		}

		private void show_page()
		{
			// The time is recorded before navigating, so a write made while the page loads shows
			// up as a difference on the next tick and reloads the page again.
			this.page_time = System.IO.File.GetLastWriteTime(this.page);
			this.DSP.Navigate(this.page);
		}

		private void TIM_Tick(object sender, EventArgs e)
		{
			// Any difference, earlier or later, counts as a change; the timer keeps its default
			// interval because none is set.
			if (System.IO.File.GetLastWriteTime(this.page) != this.page_time)
			{
				this.show_page();
			}
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.DSP = new System.Windows.Forms.WebBrowser();
			this.TIM = new System.Windows.Forms.Timer(this.components);
			this.DLG_SelColor = new System.Windows.Forms.ColorDialog();
			this.DLG_SelFolder = new System.Windows.Forms.FolderBrowserDialog();
			this.DLG_SelFont = new System.Windows.Forms.FontDialog();
			this.DLG_SelOFN = new System.Windows.Forms.OpenFileDialog();
			this.DLG_SelSFN = new System.Windows.Forms.SaveFileDialog();
			base.SuspendLayout();
			this.DSP.Dock = System.Windows.Forms.DockStyle.Fill;
			this.DSP.Location = new System.Drawing.Point(0, 0);
			this.DSP.Margin = new System.Windows.Forms.Padding(2);
			this.DSP.MinimumSize = new System.Drawing.Size(23, 25);
			this.DSP.Name = "DSP";
			this.DSP.ScrollBarsEnabled = false;
			this.DSP.Size = new System.Drawing.Size(331, 326);
			this.DSP.TabIndex = 0;
			this.TIM.Tick += new System.EventHandler(this.TIM_Tick);
			base.AutoScaleDimensions = new System.Drawing.SizeF(7f, 15f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.AutoScroll = true;
			base.ClientSize = new System.Drawing.Size(331, 326);
			base.Controls.Add(this.DSP);
			base.Font = new System.Drawing.Font("Arial", 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			base.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			base.MaximizeBox = false;
			base.Name = "fuinneog_main";
			base.ShowIcon = false;
			base.ResumeLayout(false);
		}

		public string fuinneog_Color(int full, int any, int solid)
		{
			this.DLG_SelColor.AllowFullOpen = (full != 0);
			this.DLG_SelColor.FullOpen = (full != 0);
			this.DLG_SelColor.AnyColor = (any != 0);
			this.DLG_SelColor.SolidColorOnly = (solid != 0);
			// The dialog result is ignored, so on Cancel the current colour is returned. The
			// string comes from Color.ToString(), for example "Color [Red]".
			this.DLG_SelColor.ShowDialog();
			return this.DLG_SelColor.Color.ToString();
		}

		public string fuinneog_Font(int fixedonly)
		{
			this.DLG_SelFont.FixedPitchOnly = (fixedonly != 0);
			this.DLG_SelFont.ShowDialog();
			return this.DLG_SelFont.Font.Name;
		}

		public string fuinneog_Folder(string title, string path, int newfolder)
		{
			this.DLG_SelFolder.Description = title;
			this.DLG_SelFolder.SelectedPath = path;
			this.DLG_SelFolder.ShowNewFolderButton = (newfolder != 0);
			this.DLG_SelFolder.ShowDialog();
			return this.DLG_SelFolder.SelectedPath;
		}

		public string fuinneog_ofn(string title, string path, string filter)
		{
			this.DLG_SelOFN.Title = title;
			this.DLG_SelOFN.FileName = path;
			this.DLG_SelOFN.Filter = filter;
			this.DLG_SelOFN.ShowDialog();
			return this.DLG_SelOFN.FileName;
		}

		public string fuinneog_sfn(string title, string path, string filter)
		{
			this.DLG_SelSFN.Title = title;
			this.DLG_SelSFN.FileName = path;
			this.DLG_SelSFN.Filter = filter;
			this.DLG_SelSFN.ShowDialog();
			return this.DLG_SelSFN.FileName;
		}
	}
}
