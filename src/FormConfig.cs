/*
 * A settings dialog for the fortune file list, the e-mail header, footer and signature-file
 * options, and the timer and close behaviour. The Set methods load values into the controls, and
 * the Get methods read them back from the controls' current state. Apply and Cancel close the form
 * through their DialogResult. CheckedChanged handlers chain the enabling: Copy enables Mix, Mix
 * enables Delete, and Period enables the "When close" group. One OpenFileDialog serves both adding
 * fortune files and picking the signature file, so the signature picker saves and restores its
 * settings.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Text;

namespace zxFortunes
{
	public class FormConfig : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel pntButtons;
		private System.Windows.Forms.Button btnApply;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.TabControl tabControl;
		private System.Windows.Forms.TabPage tabPageFiles;
		private System.Windows.Forms.TabPage tabPageEmail;
		private System.Windows.Forms.TabPage tabPageExtras;
		private System.Windows.Forms.OpenFileDialog ofn;
		private System.Windows.Forms.ListBox lbFiles;
		private System.Windows.Forms.Button btnAdd;
		private System.Windows.Forms.Button btnUp;
		private System.Windows.Forms.Button btnDown;
		private System.Windows.Forms.Button btnDelete;
		private System.Windows.Forms.ContextMenu contextMenu;
		private System.Windows.Forms.MenuItem menuItemAdd;
		private System.Windows.Forms.MenuItem menuItemSep;
		private System.Windows.Forms.MenuItem menuItemUp;
		private System.Windows.Forms.MenuItem menuItemDown;
		private System.Windows.Forms.MenuItem menuItemDelete;
		private System.Windows.Forms.TextBox txtEmailHeader;
		private System.Windows.Forms.TextBox txtEmailFooter;
		private System.Windows.Forms.Label lblEmailFooter;
		private System.Windows.Forms.Label lblEmailHeader;
		private System.Windows.Forms.CheckBox ckbPeriod;
		private System.Windows.Forms.GroupBox gbWhenClose;
		private System.Windows.Forms.RadioButton rbMinimize;
		private System.Windows.Forms.CheckBox ckbTooltip;
		private System.Windows.Forms.Label lblTimer;
		private System.Windows.Forms.NumericUpDown numericUpDown;
		private System.Windows.Forms.RadioButton rbIconbox;

		private System.Windows.Forms.CheckBox ckbMix;
		private System.Windows.Forms.CheckBox ckbCopy;
		private System.Windows.Forms.CheckBox ckbDelete;
		private System.Windows.Forms.Button btnSelectEmailSign;
		private System.Windows.Forms.RadioButton rbCloseAndProgram;
		private System.Windows.Forms.Label lblTimerUnit;
		private System.Windows.Forms.CheckBox ckbOperaMail;
		private System.Windows.Forms.CheckBox ckbOnlyOne;
		private System.Windows.Forms.GroupBox gbCodification;
		private System.Windows.Forms.RadioButton rbUnicode;
		private System.Windows.Forms.RadioButton rbASCII;
		private System.Windows.Forms.RadioButton rbUTF7;
		private System.Windows.Forms.RadioButton rbUTF8;
		private System.Windows.Forms.CheckBox m_ckbNoRebuildIndex;
		private System.Windows.Forms.CheckBox ckbMesNews;
		private System.ComponentModel.Container components = null;
	
		/// <summary>
		/// Signature file path, set by SetEmailFile or by the picker dialog. Null or empty means
		/// none has been chosen, and the picker then opens in the Personal folder.
		/// </summary>
		private string m_emailFile;
		public FormConfig()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			//
			// Change control flat mode 4 WinXP platfom if config in app manifest file
			//
			if(Environment.OSVersion.Version >= new Version(5, 1)
				& File.Exists(Application.ExecutablePath + ".manifest"))
			{
				// Runs only on OS version 5.1 or later with a manifest next to the executable.
				// Only controls whose immediate base type is ButtonBase are switched, and nested
				// controls are handled by the recursive helper.
				for(int i = 0; i < Controls.Count; i++)
				{
					if(Controls[i].GetType().BaseType == typeof(ButtonBase))
						((ButtonBase)Controls[i]).FlatStyle = FlatStyle.System;
					RecursivelyFormatForWinXP(Controls[i]);
				}
			}
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormConfig));
			this.pntButtons = new System.Windows.Forms.Panel();
			this.btnApply = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.tabControl = new System.Windows.Forms.TabControl();
			this.tabPageFiles = new System.Windows.Forms.TabPage();
			this.m_ckbNoRebuildIndex = new System.Windows.Forms.CheckBox();
			this.ckbDelete = new System.Windows.Forms.CheckBox();
			this.ckbCopy = new System.Windows.Forms.CheckBox();
			this.ckbMix = new System.Windows.Forms.CheckBox();
			this.btnDelete = new System.Windows.Forms.Button();
			this.btnDown = new System.Windows.Forms.Button();
			this.btnUp = new System.Windows.Forms.Button();
			this.btnAdd = new System.Windows.Forms.Button();
			this.lbFiles = new System.Windows.Forms.ListBox();
			this.contextMenu = new System.Windows.Forms.ContextMenu();
			this.menuItemAdd = new System.Windows.Forms.MenuItem();
			this.menuItemDelete = new System.Windows.Forms.MenuItem();
			this.menuItemSep = new System.Windows.Forms.MenuItem();
			this.menuItemUp = new System.Windows.Forms.MenuItem();
			this.menuItemDown = new System.Windows.Forms.MenuItem();
			this.tabPageEmail = new System.Windows.Forms.TabPage();
			this.gbCodification = new System.Windows.Forms.GroupBox();
			this.rbUTF8 = new System.Windows.Forms.RadioButton();
			this.rbUTF7 = new System.Windows.Forms.RadioButton();
			this.rbASCII = new System.Windows.Forms.RadioButton();
			this.rbUnicode = new System.Windows.Forms.RadioButton();
			this.btnSelectEmailSign = new System.Windows.Forms.Button();
			this.lblEmailFooter = new System.Windows.Forms.Label();
			this.txtEmailFooter = new System.Windows.Forms.TextBox();
			this.lblEmailHeader = new System.Windows.Forms.Label();
			this.txtEmailHeader = new System.Windows.Forms.TextBox();
			this.ckbOperaMail = new System.Windows.Forms.CheckBox();
			this.tabPageExtras = new System.Windows.Forms.TabPage();
			this.ckbOnlyOne = new System.Windows.Forms.CheckBox();
			this.gbWhenClose = new System.Windows.Forms.GroupBox();
			this.lblTimerUnit = new System.Windows.Forms.Label();
			this.lblTimer = new System.Windows.Forms.Label();
			this.numericUpDown = new System.Windows.Forms.NumericUpDown();
			this.rbIconbox = new System.Windows.Forms.RadioButton();
			this.rbMinimize = new System.Windows.Forms.RadioButton();
			this.ckbTooltip = new System.Windows.Forms.CheckBox();
			this.rbCloseAndProgram = new System.Windows.Forms.RadioButton();
			this.ckbPeriod = new System.Windows.Forms.CheckBox();
			this.ofn = new System.Windows.Forms.OpenFileDialog();
			this.ckbMesNews = new System.Windows.Forms.CheckBox();
			this.pntButtons.SuspendLayout();
			this.tabControl.SuspendLayout();
			this.tabPageFiles.SuspendLayout();
			this.tabPageEmail.SuspendLayout();
			this.gbCodification.SuspendLayout();
			this.tabPageExtras.SuspendLayout();
			this.gbWhenClose.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown)).BeginInit();
			this.SuspendLayout();
			// 
			// pntButtons
			// 
			this.pntButtons.Controls.Add(this.btnApply);
			this.pntButtons.Controls.Add(this.btnCancel);
			this.pntButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pntButtons.Location = new System.Drawing.Point(0, 261);
			this.pntButtons.Name = "pntButtons";
			this.pntButtons.Size = new System.Drawing.Size(520, 40);
			this.pntButtons.TabIndex = 1;
			// 
			// btnApply
			// 
			this.btnApply.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnApply.Location = new System.Drawing.Point(400, 8);
			this.btnApply.Name = "btnApply";
			this.btnApply.Size = new System.Drawing.Size(110, 23);
			this.btnApply.TabIndex = 4;
			this.btnApply.Text = "&Apply and Close";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(280, 8);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(110, 23);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "&Cancel and Close";
			// 
			// tabControl
			// 
			this.tabControl.Controls.Add(this.tabPageFiles);
			this.tabControl.Controls.Add(this.tabPageEmail);
			this.tabControl.Controls.Add(this.tabPageExtras);
			this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl.Location = new System.Drawing.Point(0, 0);
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			this.tabControl.Size = new System.Drawing.Size(520, 261);
			this.tabControl.TabIndex = 2;
			// 
			// tabPageFiles
			// 
			this.tabPageFiles.Controls.Add(m_ckbNoRebuildIndex);
			this.tabPageFiles.Controls.Add(this.ckbDelete);
			this.tabPageFiles.Controls.Add(this.ckbCopy);
			this.tabPageFiles.Controls.Add(this.ckbMix);
			this.tabPageFiles.Controls.Add(this.btnDelete);
			this.tabPageFiles.Controls.Add(this.btnDown);
			this.tabPageFiles.Controls.Add(this.btnUp);
			this.tabPageFiles.Controls.Add(this.btnAdd);
			this.tabPageFiles.Controls.Add(this.lbFiles);
			this.tabPageFiles.Location = new System.Drawing.Point(4, 22);
			this.tabPageFiles.Name = "tabPageFiles";
			this.tabPageFiles.Size = new System.Drawing.Size(512, 235);
			this.tabPageFiles.TabIndex = 0;
			this.tabPageFiles.Text = "Files";
			// 
			// m_ckbNoRebuildIndex
			// 
			this.m_ckbNoRebuildIndex.AutoSize = true;
			this.m_ckbNoRebuildIndex.Checked = true;
			this.m_ckbNoRebuildIndex.CheckState = System.Windows.Forms.CheckState.Checked;
			this.m_ckbNoRebuildIndex.Location = new System.Drawing.Point(401, 212);
			this.m_ckbNoRebuildIndex.Name = "m_ckbNoRebuildIndex";
			this.m_ckbNoRebuildIndex.Size = new System.Drawing.Size(108, 17);
			this.m_ckbNoRebuildIndex.TabIndex = 8;
			this.m_ckbNoRebuildIndex.Text = "No Rebuild Index";
			this.m_ckbNoRebuildIndex.UseVisualStyleBackColor = true;
			// 
			// ckbDelete
			// 
			this.ckbDelete.Enabled = false;
			this.ckbDelete.Location = new System.Drawing.Point(291, 208);
			this.ckbDelete.Name = "ckbDelete";
			this.ckbDelete.Size = new System.Drawing.Size(136, 24);
			this.ckbDelete.TabIndex = 7;
			this.ckbDelete.Text = "Delete original files";
			// 
			// ckbCopy
			// 
			this.ckbCopy.Location = new System.Drawing.Point(8, 208);
			this.ckbCopy.Name = "ckbCopy";
			this.ckbCopy.Size = new System.Drawing.Size(168, 24);
			this.ckbCopy.TabIndex = 6;
			this.ckbCopy.Text = "&Copy to progrma directory";
			this.ckbCopy.CheckedChanged += new System.EventHandler(this.ckbCopy_CheckedChanged);
			// 
			// ckbMix
			// 
			this.ckbMix.Enabled = false;
			this.ckbMix.Location = new System.Drawing.Point(149, 208);
			this.ckbMix.Name = "ckbMix";
			this.ckbMix.Size = new System.Drawing.Size(168, 24);
			this.ckbMix.TabIndex = 5;
			this.ckbMix.Text = "&Mix in one big fortune file";
			this.ckbMix.CheckedChanged += new System.EventHandler(this.ckbMix_CheckedChanged);
			// 
			// btnDelete
			// 
			this.btnDelete.Enabled = false;
			this.btnDelete.Location = new System.Drawing.Point(8, 136);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new System.Drawing.Size(75, 23);
			this.btnDelete.TabIndex = 4;
			this.btnDelete.Text = "&Delete";
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			// 
			// btnDown
			// 
			this.btnDown.Enabled = false;
			this.btnDown.Image = ((System.Drawing.Image)(resources.GetObject("btnDown.Image")));
			this.btnDown.Location = new System.Drawing.Point(64, 32);
			this.btnDown.Name = "btnDown";
			this.btnDown.Size = new System.Drawing.Size(25, 23);
			this.btnDown.TabIndex = 3;
			this.btnDown.Click += new System.EventHandler(this.btnDown_Click);
			// 
			// btnUp
			// 
			this.btnUp.Enabled = false;
			this.btnUp.Image = ((System.Drawing.Image)(resources.GetObject("btnUp.Image")));
			this.btnUp.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnUp.Location = new System.Drawing.Point(64, 8);
			this.btnUp.Name = "btnUp";
			this.btnUp.Size = new System.Drawing.Size(24, 23);
			this.btnUp.TabIndex = 2;
			this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
			// 
			// btnAdd
			// 
			this.btnAdd.Location = new System.Drawing.Point(8, 168);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(75, 23);
			this.btnAdd.TabIndex = 1;
			this.btnAdd.Text = "&Add";
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// lbFiles
			// 
			this.lbFiles.ContextMenu = this.contextMenu;
			this.lbFiles.Location = new System.Drawing.Point(96, 8);
			this.lbFiles.Name = "lbFiles";
			this.lbFiles.Size = new System.Drawing.Size(408, 186);
			this.lbFiles.TabIndex = 0;
			this.lbFiles.SelectedValueChanged += new System.EventHandler(this.lbFiles_SelectedIndexChanged);
			// 
			// contextMenu
			// 
			this.contextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						this.menuItemAdd,
																						this.menuItemDelete,
																						this.menuItemSep,
																						this.menuItemUp,
																						this.menuItemDown});
			this.contextMenu.Popup += new System.EventHandler(this.contextMenu_Popup);
			// 
			// menuItemAdd
			// 
			this.menuItemAdd.Index = 0;
			this.menuItemAdd.Text = "&Add";
			this.menuItemAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// menuItemDelete
			// 
			this.menuItemDelete.Index = 1;
			this.menuItemDelete.Text = "&Delete";
			this.menuItemDelete.Click += new System.EventHandler(this.btnDelete_Click);
			// 
			// menuItemSep
			// 
			this.menuItemSep.Index = 2;
			this.menuItemSep.Text = "-";
			// 
			// menuItemUp
			// 
			this.menuItemUp.Index = 3;
			this.menuItemUp.Text = "&Up";
			this.menuItemUp.Click += new System.EventHandler(this.btnUp_Click);
			// 
			// menuItemDown
			// 
			this.menuItemDown.Index = 4;
			this.menuItemDown.Text = "Do&wn";
			this.menuItemDown.Click += new System.EventHandler(this.btnDown_Click);
			// 
			// tabPageEmail
			// 
			this.tabPageEmail.Controls.Add(this.ckbMesNews);
			this.tabPageEmail.Controls.Add(this.gbCodification);
			this.tabPageEmail.Controls.Add(this.btnSelectEmailSign);
			this.tabPageEmail.Controls.Add(this.lblEmailFooter);
			this.tabPageEmail.Controls.Add(this.txtEmailFooter);
			this.tabPageEmail.Controls.Add(this.lblEmailHeader);
			this.tabPageEmail.Controls.Add(this.txtEmailHeader);
			this.tabPageEmail.Controls.Add(this.ckbOperaMail);
			this.tabPageEmail.Location = new System.Drawing.Point(4, 22);
			this.tabPageEmail.Name = "tabPageEmail";
			this.tabPageEmail.Size = new System.Drawing.Size(512, 235);
			this.tabPageEmail.TabIndex = 1;
			this.tabPageEmail.Text = "e-mail";
			// 
			// gbCodification
			// 
			this.gbCodification.Controls.Add(this.rbUTF8);
			this.gbCodification.Controls.Add(this.rbUTF7);
			this.gbCodification.Controls.Add(this.rbASCII);
			this.gbCodification.Controls.Add(this.rbUnicode);
			this.gbCodification.Location = new System.Drawing.Point(392, 24);
			this.gbCodification.Name = "gbCodification";
			this.gbCodification.Size = new System.Drawing.Size(104, 120);
			this.gbCodification.TabIndex = 6;
			this.gbCodification.TabStop = false;
			this.gbCodification.Text = "Sign File Format";
			// 
			// rbUTF8
			// 
			this.rbUTF8.Location = new System.Drawing.Point(8, 88);
			this.rbUTF8.Name = "rbUTF8";
			this.rbUTF8.Size = new System.Drawing.Size(80, 24);
			this.rbUTF8.TabIndex = 3;
			this.rbUTF8.Text = "UTF8";
			// 
			// rbUTF7
			// 
			this.rbUTF7.Location = new System.Drawing.Point(8, 64);
			this.rbUTF7.Name = "rbUTF7";
			this.rbUTF7.Size = new System.Drawing.Size(80, 24);
			this.rbUTF7.TabIndex = 2;
			this.rbUTF7.Text = "UTF7";
			// 
			// rbASCII
			// 
			this.rbASCII.Location = new System.Drawing.Point(8, 40);
			this.rbASCII.Name = "rbASCII";
			this.rbASCII.Size = new System.Drawing.Size(80, 24);
			this.rbASCII.TabIndex = 1;
			this.rbASCII.Text = "ASCII";
			// 
			// rbUnicode
			// 
			this.rbUnicode.Location = new System.Drawing.Point(8, 16);
			this.rbUnicode.Name = "rbUnicode";
			this.rbUnicode.Size = new System.Drawing.Size(80, 24);
			this.rbUnicode.TabIndex = 0;
			this.rbUnicode.Text = "Unicode";
			// 
			// btnSelectEmailSign
			// 
			this.btnSelectEmailSign.Location = new System.Drawing.Point(392, 192);
			this.btnSelectEmailSign.Name = "btnSelectEmailSign";
			this.btnSelectEmailSign.Size = new System.Drawing.Size(104, 23);
			this.btnSelectEmailSign.TabIndex = 4;
			this.btnSelectEmailSign.Text = "&Select email file";
			this.btnSelectEmailSign.Click += new System.EventHandler(this.btnSelectEmailSign_Click);
			// 
			// lblEmailFooter
			// 
			this.lblEmailFooter.AutoSize = true;
			this.lblEmailFooter.Location = new System.Drawing.Point(16, 120);
			this.lblEmailFooter.Name = "lblEmailFooter";
			this.lblEmailFooter.Size = new System.Drawing.Size(154, 13);
			this.lblEmailFooter.TabIndex = 3;
			this.lblEmailFooter.Text = "Type the &footer e-mail if desired";
			// 
			// txtEmailFooter
			// 
			this.txtEmailFooter.AcceptsReturn = true;
			this.txtEmailFooter.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtEmailFooter.Location = new System.Drawing.Point(16, 136);
			this.txtEmailFooter.Multiline = true;
			this.txtEmailFooter.Name = "txtEmailFooter";
			this.txtEmailFooter.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtEmailFooter.Size = new System.Drawing.Size(368, 80);
			this.txtEmailFooter.TabIndex = 2;
			this.txtEmailFooter.WordWrap = false;
			// 
			// lblEmailHeader
			// 
			this.lblEmailHeader.AutoSize = true;
			this.lblEmailHeader.Location = new System.Drawing.Point(16, 8);
			this.lblEmailHeader.Name = "lblEmailHeader";
			this.lblEmailHeader.Size = new System.Drawing.Size(160, 13);
			this.lblEmailHeader.TabIndex = 1;
			this.lblEmailHeader.Text = "Type the &header e-mail if desired";
			// 
			// txtEmailHeader
			// 
			this.txtEmailHeader.AcceptsReturn = true;
			this.txtEmailHeader.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtEmailHeader.Location = new System.Drawing.Point(16, 24);
			this.txtEmailHeader.Multiline = true;
			this.txtEmailHeader.Name = "txtEmailHeader";
			this.txtEmailHeader.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtEmailHeader.Size = new System.Drawing.Size(368, 80);
			this.txtEmailHeader.TabIndex = 0;
			this.txtEmailHeader.WordWrap = false;
			// 
			// ckbOperaMail
			// 
			this.ckbOperaMail.Location = new System.Drawing.Point(392, 150);
			this.ckbOperaMail.Name = "ckbOperaMail";
			this.ckbOperaMail.Size = new System.Drawing.Size(120, 24);
			this.ckbOperaMail.TabIndex = 5;
			this.ckbOperaMail.Text = "&Opera Style Mail";
			// 
			// tabPageExtras
			// 
			this.tabPageExtras.Controls.Add(this.ckbOnlyOne);
			this.tabPageExtras.Controls.Add(this.gbWhenClose);
			this.tabPageExtras.Controls.Add(this.ckbPeriod);
			this.tabPageExtras.Location = new System.Drawing.Point(4, 22);
			this.tabPageExtras.Name = "tabPageExtras";
			this.tabPageExtras.Size = new System.Drawing.Size(512, 235);
			this.tabPageExtras.TabIndex = 2;
			this.tabPageExtras.Text = "Extras";
			// 
			// ckbOnlyOne
			// 
			this.ckbOnlyOne.Location = new System.Drawing.Point(16, 40);
			this.ckbOnlyOne.Name = "ckbOnlyOne";
			this.ckbOnlyOne.Size = new System.Drawing.Size(168, 24);
			this.ckbOnlyOne.TabIndex = 2;
			this.ckbOnlyOne.Text = "Only one time each Fortune";
			// 
			// gbWhenClose
			// 
			this.gbWhenClose.Controls.Add(this.lblTimerUnit);
			this.gbWhenClose.Controls.Add(this.lblTimer);
			this.gbWhenClose.Controls.Add(this.numericUpDown);
			this.gbWhenClose.Controls.Add(this.rbIconbox);
			this.gbWhenClose.Controls.Add(this.rbMinimize);
			this.gbWhenClose.Controls.Add(this.ckbTooltip);
			this.gbWhenClose.Controls.Add(this.rbCloseAndProgram);
			this.gbWhenClose.Enabled = false;
			this.gbWhenClose.Location = new System.Drawing.Point(192, 16);
			this.gbWhenClose.Name = "gbWhenClose";
			this.gbWhenClose.Size = new System.Drawing.Size(200, 176);
			this.gbWhenClose.TabIndex = 1;
			this.gbWhenClose.TabStop = false;
			this.gbWhenClose.Text = "When close ...";
			// 
			// lblTimerUnit
			// 
			this.lblTimerUnit.AutoSize = true;
			this.lblTimerUnit.Location = new System.Drawing.Point(136, 144);
			this.lblTimerUnit.Name = "lblTimerUnit";
			this.lblTimerUnit.Size = new System.Drawing.Size(43, 13);
			this.lblTimerUnit.TabIndex = 6;
			this.lblTimerUnit.Text = "minutes";
			// 
			// lblTimer
			// 
			this.lblTimer.AutoSize = true;
			this.lblTimer.Location = new System.Drawing.Point(8, 144);
			this.lblTimer.Name = "lblTimer";
			this.lblTimer.Size = new System.Drawing.Size(61, 13);
			this.lblTimer.TabIndex = 4;
			this.lblTimer.Text = "Show each";
			// 
			// numericUpDown
			// 
			this.numericUpDown.Location = new System.Drawing.Point(74, 142);
			this.numericUpDown.Name = "numericUpDown";
			this.numericUpDown.Size = new System.Drawing.Size(56, 20);
			this.numericUpDown.TabIndex = 3;
			this.numericUpDown.Value = new decimal(new int[] {
																 1,
																 0,
																 0,
																 0});
			// 
			// rbIconbox
			// 
			this.rbIconbox.Location = new System.Drawing.Point(8, 48);
			this.rbIconbox.Name = "rbIconbox";
			this.rbIconbox.Size = new System.Drawing.Size(144, 24);
			this.rbIconbox.TabIndex = 1;
			this.rbIconbox.Text = "... send to iconbox";
			// 
			// rbMinimize
			// 
			this.rbMinimize.Location = new System.Drawing.Point(8, 24);
			this.rbMinimize.Name = "rbMinimize";
			this.rbMinimize.Size = new System.Drawing.Size(144, 24);
			this.rbMinimize.TabIndex = 0;
			this.rbMinimize.Text = "... minimize to taskbar";
			// 
			// ckbTooltip
			// 
			this.ckbTooltip.Location = new System.Drawing.Point(8, 112);
			this.ckbTooltip.Name = "ckbTooltip";
			this.ckbTooltip.Size = new System.Drawing.Size(168, 24);
			this.ckbTooltip.TabIndex = 2;
			this.ckbTooltip.Text = "Show zx Fortune as a tooltip";
			// 
			// rbCloseAndProgram
			// 
			this.rbCloseAndProgram.Location = new System.Drawing.Point(8, 72);
			this.rbCloseAndProgram.Name = "rbCloseAndProgram";
			this.rbCloseAndProgram.Size = new System.Drawing.Size(184, 24);
			this.rbCloseAndProgram.TabIndex = 5;
			this.rbCloseAndProgram.Text = "... close zxFortune && program";
			this.rbCloseAndProgram.CheckedChanged += new System.EventHandler(this.rbCloseAndProgram_CheckedChanged);
			// 
			// ckbPeriod
			// 
			this.ckbPeriod.Location = new System.Drawing.Point(16, 16);
			this.ckbPeriod.Name = "ckbPeriod";
			this.ckbPeriod.Size = new System.Drawing.Size(168, 24);
			this.ckbPeriod.TabIndex = 0;
			this.ckbPeriod.Text = "Show a Fortune periodically";
			this.ckbPeriod.CheckedChanged += new System.EventHandler(this.ckbPeriod_CheckedChanged);
			// 
			// ofn
			// 
			this.ofn.Filter = "txt files (*.txt)|*.txt|fortune files (*.fortunes;*.ftn)|*.fortunes;*.ftn|All fil" +
				"es (*.*)|*.*";
			this.ofn.FilterIndex = 2;
			this.ofn.Multiselect = true;
			// 
			// ckbMesNews
			// 
			this.ckbMesNews.Location = new System.Drawing.Point(392, 171);
			this.ckbMesNews.Name = "ckbMesNews";
			this.ckbMesNews.Size = new System.Drawing.Size(120, 24);
			this.ckbMesNews.TabIndex = 7;
			this.ckbMesNews.Text = "&MesNews Stye Mail";
			// 
			// FormConfig
			// 
			this.AcceptButton = this.btnApply;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(520, 301);
			this.Controls.Add(this.tabControl);
			this.Controls.Add(this.pntButtons);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "FormConfig";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Configuring zxFortunes";
			this.pntButtons.ResumeLayout(false);
			this.tabControl.ResumeLayout(false);
			this.tabPageFiles.ResumeLayout(false);
			this.tabPageFiles.PerformLayout();
			this.tabPageEmail.ResumeLayout(false);
			this.tabPageEmail.PerformLayout();
			this.gbCodification.ResumeLayout(false);
			this.tabPageExtras.ResumeLayout(false);
			this.gbWhenClose.ResumeLayout(false);
			this.gbWhenClose.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Shared by the Add button and the Add menu item. Several files can be picked at once, and
		/// a path already in the list by exact string equality is skipped.
		/// </summary>
		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			if(ofn.ShowDialog() == DialogResult.OK)
				foreach(string s in ofn.FileNames)
					if(!lbFiles.Items.Contains(s))
						lbFiles.Items.Add(s);

		}

		/// <summary>
		/// Hooked to SelectedValueChanged. Up and Down are enabled at the list ends too, because
		/// their handlers check the bounds themselves.
		/// </summary>
		private void lbFiles_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			bool b = lbFiles.SelectedIndex != -1;
			btnDelete.Enabled = b;
			btnUp.Enabled = b;
			btnDown.Enabled = b;
		}

		/// <summary>
		/// Moves the selection up one row first, then swaps that row with the one below it so the
		/// item and its highlight move together. With row 2 selected: the selection becomes 1, o
		/// holds item 1, row 1 gets item 2, and row 2 gets o.
		/// </summary>
		private void btnUp_Click(object sender, System.EventArgs e)
		{
			if(lbFiles.SelectedIndex > 0)
			{
				lbFiles.SelectedIndex--;
				object o = lbFiles.SelectedItem;
				lbFiles.Items[lbFiles.SelectedIndex] = lbFiles.Items[lbFiles.SelectedIndex + 1];
				lbFiles.Items[lbFiles.SelectedIndex + 1] = o;
			}
		}

		/// <summary>
		/// Mirror of btnUp_Click. Moving the selection down and swapping with the row above keeps
		/// the highlight on the moved item.
		/// </summary>
		private void btnDown_Click(object sender, System.EventArgs e)
		{
			if(lbFiles.SelectedIndex < lbFiles.Items.Count - 1)
			{
				lbFiles.SelectedIndex++;
				object o = lbFiles.SelectedItem;
				lbFiles.Items[lbFiles.SelectedIndex] = lbFiles.Items[lbFiles.SelectedIndex - 1];
				lbFiles.Items[lbFiles.SelectedIndex - 1] = o;
			}
		}

		private void btnDelete_Click(object sender, System.EventArgs e)
		{
			lbFiles.Items.Remove(lbFiles.SelectedItem);
		}

		/// <summary>
		/// Add is never disabled. Up is off at row 0, Down is off at the last row, and Delete, the
		/// separator, Up and Down are all off when nothing is selected.
		/// </summary>
		private void contextMenu_Popup(object sender, System.EventArgs e)
		{
			menuItemDelete.Enabled = lbFiles.Items.Count != 0 && lbFiles.SelectedIndex != -1;
			menuItemSep.Enabled = lbFiles.Items.Count != 0 && lbFiles.SelectedIndex != -1;
			menuItemUp.Enabled = lbFiles.SelectedIndex != 0 && lbFiles.Items.Count != 0 && lbFiles.SelectedIndex != -1;
			menuItemDown.Enabled = lbFiles.SelectedIndex < lbFiles.Items.Count - 1 && lbFiles.Items.Count != 0 && lbFiles.SelectedIndex != -1;
		}

		/// <summary>
		/// count always equals the array length. The three flags come from Checked even when a box
		/// is disabled, so a disabled Mix or Delete can still report true. Each item is cast to
		/// string, because only strings are put in the list.
		/// </summary>
		public string[] GetFortuneFiles(ref int count, ref bool bMix, ref bool bCopy, ref bool bDelete)
		{
			bMix = ckbMix.Checked;
			bCopy = ckbCopy.Checked;
			bDelete = ckbDelete.Checked;
			
			count = lbFiles.Items.Count;
			string[] str = new string[lbFiles.Items.Count];
			for(int i = 0; i < lbFiles.Items.Count; i++)
			{
				str[i] = (string)lbFiles.Items[i];
			}

			return str;
		}

		/// <summary>
		/// AddRange appends, so calling this twice duplicates entries. Trace for (mix, copy) =
		/// (true, true): setting Mix fires its handler while Mix is still disabled, so Delete stays
		/// off. Setting Copy then enables Mix and Delete. If copy is false, no event fires and the
		/// designer's disabled state stands.
		/// </summary>
		public void SetFortuneFiles(string[] str, bool bMix, bool bCopy, bool bDelete)
		{
			ckbMix.Checked = bMix;
			ckbCopy.Checked = bCopy;
			ckbDelete.Checked = bDelete;

			if(str != null)
			{
				lbFiles.Items.AddRange(str);
			}
		}

		/// <summary>
		/// Unchecking Copy disables Mix and Delete but leaves their Checked values unchanged.
		/// </summary>
		private void ckbCopy_CheckedChanged(object sender, System.EventArgs e)
		{
			ckbMix.Enabled = ckbCopy.Checked;
			ckbDelete.Enabled = ckbMix.Checked & ckbMix.Enabled;
		}

		private void ckbMix_CheckedChanged(object sender, System.EventArgs e)
		{
			ckbDelete.Enabled = ckbMix.Checked & ckbMix.Enabled;
		}

		public bool GetMesNewsMail()
		{
			return ckbMesNews.Checked;
		}

		public void SetMesNewsMail(bool b)
		{
			ckbMesNews.Checked = b;
		}

		public bool GetOperaStyle()
		{
			return ckbOperaMail.Checked;
		}

		public void SetOperaStyle(bool b)
		{
			ckbOperaMail.Checked = b;
		}

		public string GetHeaderEmail()
		{
			return txtEmailHeader.Text;
		}

		public void SetHeaderEmail(string value)
		{
			if(value != null)
				txtEmailHeader.Text = value;
		}

		public string GetFooterEmail()
		{
			return txtEmailFooter.Text;
		}

		public void SetFooterEmail(string value)
		{
			if(value != null)
				txtEmailFooter.Text = value;
		}

		public string GetEmailFile()
		{
			return m_emailFile;
		}

		public void SetEmailFile(string newFile)
		{
			m_emailFile = newFile;
		}

		/// <summary>
		/// Falls back to Unicode when no radio button is checked, which is the case until
		/// SetEmailFileEncoding selects one.
		/// </summary>
		public Encoding GetEmailFileEncoding()
		{
			if(rbUnicode.Checked)
				return Encoding.Unicode;
			else if(rbASCII.Checked)
				return Encoding.ASCII;
			else if(rbUTF7.Checked)
				return Encoding.UTF7;
			else if(rbUTF8.Checked)
				return Encoding.UTF8;

			return Encoding.Unicode;
		}

		/// <summary>
		/// Encoding has no == overload, so this compares references against the static properties.
		/// Any other instance leaves the radio buttons unchanged.
		/// </summary>
		public void SetEmailFileEncoding(Encoding e)
		{
			if(e == Encoding.ASCII)
				rbASCII.Checked = true;
			else if(e == Encoding.Unicode)
				rbUnicode.Checked = true;
			else if(e == Encoding.UTF7)
				rbUTF7.Checked = true;
			else if(e == Encoding.UTF8)
				rbUTF8.Checked = true;
		}

		private void btnSelectEmailSign_Click(object sender, System.EventArgs e)
		{
			// Saving old config
			string filename = ofn.FileName;
			// Every dialog setting changed below is captured here, so that the Add button's
			// fortune filter and multiselect still apply after the picker closes.
			string filter = ofn.Filter;
			bool multiselect = ofn.Multiselect;
			int filterIndex = ofn.FilterIndex;
			string initialDirectory = ofn.InitialDirectory;
			bool checkFileExists = ofn.CheckFileExists;

			// Config for email signature file
			ofn.Filter = "Text files (*.txt)|*.txt|All files (*.*)|*.*";
			ofn.FilterIndex = 1;
			ofn.Multiselect = false;
			// Lets the user type the name of a file that does not exist yet.
			ofn.CheckFileExists = false;
			if(m_emailFile != null && m_emailFile != "")
				ofn.FileName = m_emailFile;
			else
			{
				ofn.FileName = "";
				ofn.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			}
			// Cancelling keeps the previous m_emailFile.
			if(ofn.ShowDialog() == DialogResult.OK)
				m_emailFile = ofn.FileName;

			// Restoring old config
			ofn.FileName = filename;
			ofn.FilterIndex = filterIndex;
			ofn.Multiselect = multiselect;
			ofn.Filter = filter;
			ofn.InitialDirectory = initialDirectory;
			ofn.CheckFileExists = checkFileExists;
		}

		private void ckbPeriod_CheckedChanged(object sender, System.EventArgs e)
		{
			// The group starts disabled in the designer, so its options stay greyed out until
			// periodic display is turned on.
			gbWhenClose.Enabled = ckbPeriod.Checked;
		}

		public void GetTimerPanel(ref bool bTimer, ref bool bShowAsTooltip, ref HowToClose howClose,
			ref int eachMinutes, ref bool onlyOneFortune)
		{
			bTimer = ckbPeriod.Checked;
			bShowAsTooltip = ckbTooltip.Checked;
            // The decimal is truncated to int. The same number means days when rbCloseAndProgram
            // is checked, and minutes otherwise.
            eachMinutes = (int) numericUpDown.Value;
			
			// The first checked button wins, in this order. None checked maps to CloseToQuit.
			if(rbCloseAndProgram.Checked)
				howClose = HowToClose.CloseToProgramTask;
			else if(rbIconbox.Checked)
				howClose = HowToClose.CloseToIconbox;
			else if(rbMinimize.Checked)
				howClose = HowToClose.CloseToMinimize;
			else
				howClose = HowToClose.CloseToQuit;

			onlyOneFortune = ckbOnlyOne.Checked;
		}

		public void SetTimerPanel(bool bTimer, bool bShowAsTooltip, HowToClose howClose,
			int eachMinutes, bool onlyOneFortune)
		{
			ckbPeriod.Checked = bTimer;
			ckbTooltip.Checked = bShowAsTooltip;
			// NumericUpDown throws ArgumentOutOfRangeException outside its Minimum and Maximum,
			// which this designer code leaves at the defaults of 0 and 100.
			numericUpDown.Value = eachMinutes;
			switch(howClose)
			{
				case HowToClose.CloseToIconbox:
					rbIconbox.Checked = true;
					break;
				case HowToClose.CloseToMinimize:
					rbMinimize.Checked = true;
					break;
				case HowToClose.CloseToProgramTask:
					rbCloseAndProgram.Checked = true;
					break;
				default:
					// Clearing all three makes GetTimerPanel report CloseToQuit.
					rbIconbox.Checked = false;
					rbMinimize.Checked = false;
					rbCloseAndProgram.Checked = false;
					break;
			}
			
			ckbOnlyOne.Checked = onlyOneFortune;
		}

		/// <summary>
		/// Inverts the checkbox. The box starts checked, so this returns false unless the user
		/// unchecks it.
		/// </summary>
		public bool RebuildIndex()
		{
			return !m_ckbNoRebuildIndex.Checked;
		}

		/// <summary>
		/// Method for change all buttons in Form to System flat style when running in
		/// WinXP or upper
		/// </summary>
		/// <param name="control">Form or control to change</param>
		private void RecursivelyFormatForWinXP(Control control)
		{
			// Walks the whole control tree depth-first. Tab pages, group boxes and panels are
			// recursed into, so their buttons, checkboxes and radio buttons are reached as well.
			for(int i = 0; i < control.Controls.Count; i++)
			{
				if(control.Controls[i].GetType().BaseType == typeof(ButtonBase))
					((ButtonBase)control.Controls[i]).FlatStyle = FlatStyle.System;
				if(control.Controls.Count > 0)
					RecursivelyFormatForWinXP(control.Controls[i]);
			}
		}

		private void rbCloseAndProgram_CheckedChanged(object sender, System.EventArgs e)
		{
			// Only the label changes; the numeric value and its limits stay as they were.
			if(rbCloseAndProgram.Checked)
				lblTimerUnit.Text = "days";
			else
				lblTimerUnit.Text = "minutes";
		}

	}
}
