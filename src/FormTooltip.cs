using System;
using System.Windows.Forms;

namespace zxFortunes
{
	/// <summary>
	/// Popup that shows a quote on a timer tick. The caller places it and closes nothing: the user
	/// closes it with its own close box.
	/// </summary>
	public class FormTooltip : System.Windows.Forms.Form
	{
		public System.Windows.Forms.RichTextBox rtbFortune;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FormTooltip()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.rtbFortune = new System.Windows.Forms.RichTextBox();
			this.SuspendLayout();
			// 
			// rtbFortune
			// 
			this.rtbFortune.Dock = System.Windows.Forms.DockStyle.Fill;
			this.rtbFortune.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.rtbFortune.Location = new System.Drawing.Point(0, 0);
			this.rtbFortune.Name = "rtbFortune";
			this.rtbFortune.ReadOnly = true;
			this.rtbFortune.Size = new System.Drawing.Size(400, 160);
			this.rtbFortune.TabIndex = 0;
			this.rtbFortune.Text = "";
			// 
			// FormTooltip
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(400, 160);
			this.Controls.Add(this.rtbFortune);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "FormTooltip";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.TopMost = true;
			this.ResumeLayout(false);
		}
		#endregion
	}
}
