using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace zxFortunes
{
	/// <summary>
	/// Main window and the whole program. It keeps the settings, builds and reads the quote index
	/// under "files" beside the executable, and writes each quote into the signature files.
	/// </summary>
	public class FormFortunes : System.Windows.Forms.Form
	{
		private const string TASK_NAME = "zxFortune Sheduler";

		#region zxFortunes Attributes
		// GENERAL STORAGE
		private string[] m_fortuneFiles;
		/// <summary>
		/// The following fields are loaded and saved in a fixed binary order. LoadConfiguration and
		/// SaveConfiguration must list them identically, or every later field is read shifted.
		/// </summary>
		private bool	m_bCopyToFortuneDirectory;
		private bool	m_bMixInOneFile;
		private int		m_numFortuneFiles;
		private bool	m_bDeleteOnMix;
		private bool	m_bTimer;
		private int		m_eachMinutes;
		private bool	m_bShowAsTooltip;
		private HowToClose m_howClose;
		// EMAIL SIGN
		private string	m_emailFile;
		private string	m_headerEmail;
		private string	m_footerEmail;
		// FUNCTIONALITIES
		private Random	m_random;
		private bool	m_bOnlyOneFortune;
		private bool	m_bOperaMailStyle;
		private bool	m_bMesNewsStyle;
		private System.Text.Encoding  m_emailEncoding;
		/// <summary>
		/// Counts '%' separators across all files, not index entries. The index holds this many
		/// entries plus one leading entry per file.
		/// </summary>
		private int		m_numFortunes;
		#endregion
		private System.Windows.Forms.Panel pntButtons;
		private System.Windows.Forms.CheckBox ckbOnEachSession;
		private System.Windows.Forms.CheckBox ckbEmailSign;
		private System.Windows.Forms.Button btnConfigure;
		private System.Windows.Forms.Button btnAbout;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.Button btnGetFortune;
		private System.Windows.Forms.RichTextBox richTextBox;
		private System.Windows.Forms.CheckBox ckbOnlyEmail;
		private System.Windows.Forms.Timer timer;
		private System.Windows.Forms.NotifyIcon notifyIcon;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		
		public FormFortunes()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			//
			if(System.Environment.OSVersion.Version>=new System.Version(5,1) &&
				 System.IO.File.Exists(Application.ExecutablePath+".manifest"))
			{
				for(int i=0;i<this.Controls.Count;i++)
				{
					if(this.Controls[i].GetType().BaseType == typeof(System.Windows.Forms.ButtonBase))
						((System.Windows.Forms.ButtonBase)this.Controls[i]).FlatStyle = System.Windows.Forms.FlatStyle.System;
					this.RecursivelyFormatForWinXP(this.Controls[i]);
				}
			}
			LoadConfiguration();

			// INITIALIZE THE RANDOM VARIABLE
			m_random =  new Random();

			this.notifyIcon.Text = this.Text;
			// GET ONE FORTUNE
			GetOneFortune(false);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			this.notifyIcon.Visible = false;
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
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FormFortunes));
			this.pntButtons = new System.Windows.Forms.Panel();
			this.ckbOnlyEmail = new System.Windows.Forms.CheckBox();
			this.btnGetFortune = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.btnAbout = new System.Windows.Forms.Button();
			this.btnConfigure = new System.Windows.Forms.Button();
			this.ckbEmailSign = new System.Windows.Forms.CheckBox();
			this.ckbOnEachSession = new System.Windows.Forms.CheckBox();
			this.richTextBox = new System.Windows.Forms.RichTextBox();
			this.timer = new System.Windows.Forms.Timer(this.components);
			this.notifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
			this.pntButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// pntButtons
			// 
			this.pntButtons.Controls.Add(this.ckbOnlyEmail);
			this.pntButtons.Controls.Add(this.btnGetFortune);
			this.pntButtons.Controls.Add(this.btnClose);
			this.pntButtons.Controls.Add(this.btnAbout);
			this.pntButtons.Controls.Add(this.btnConfigure);
			this.pntButtons.Controls.Add(this.ckbEmailSign);
			this.pntButtons.Controls.Add(this.ckbOnEachSession);
			this.pntButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pntButtons.Location = new System.Drawing.Point(0, 231);
			this.pntButtons.Name = "pntButtons";
			this.pntButtons.Size = new System.Drawing.Size(634, 40);
			this.pntButtons.TabIndex = 0;
			// 
			// ckbOnlyEmail
			// 
			this.ckbOnlyEmail.Enabled = false;
			this.ckbOnlyEmail.Location = new System.Drawing.Point(216, 8);
			this.ckbOnlyEmail.Name = "ckbOnlyEmail";
			this.ckbOnlyEmail.Size = new System.Drawing.Size(112, 24);
			this.ckbOnlyEmail.TabIndex = 6;
			this.ckbOnlyEmail.Text = "On&ly email sign";
			// 
			// btnGetFortune
			// 
			this.btnGetFortune.Location = new System.Drawing.Point(480, 10);
			this.btnGetFortune.Name = "btnGetFortune";
			this.btnGetFortune.TabIndex = 5;
			this.btnGetFortune.Text = "&Get One";
			this.btnGetFortune.Click += new System.EventHandler(this.btnGetFortune_Click);
			// 
			// btnClose
			// 
			this.btnClose.Location = new System.Drawing.Point(554, 10);
			this.btnClose.Name = "btnClose";
			this.btnClose.TabIndex = 4;
			this.btnClose.Text = "&Close";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// btnAbout
			// 
			this.btnAbout.Location = new System.Drawing.Point(406, 10);
			this.btnAbout.Name = "btnAbout";
			this.btnAbout.TabIndex = 3;
			this.btnAbout.Text = "A&bout";
			this.btnAbout.Click += new System.EventHandler(this.btnAbout_Click);
			// 
			// btnConfigure
			// 
			this.btnConfigure.Location = new System.Drawing.Point(330, 10);
			this.btnConfigure.Name = "btnConfigure";
			this.btnConfigure.TabIndex = 2;
			this.btnConfigure.Text = "Con&figure";
			this.btnConfigure.Click += new System.EventHandler(this.btnConfigure_Click);
			// 
			// ckbEmailSign
			// 
			this.ckbEmailSign.Enabled = false;
			this.ckbEmailSign.Location = new System.Drawing.Point(136, 8);
			this.ckbEmailSign.Name = "ckbEmailSign";
			this.ckbEmailSign.Size = new System.Drawing.Size(88, 24);
			this.ckbEmailSign.TabIndex = 1;
			this.ckbEmailSign.Text = "&Email Sign";
			// 
			// ckbOnEachSession
			// 
			this.ckbOnEachSession.Location = new System.Drawing.Point(8, 8);
			this.ckbOnEachSession.Name = "ckbOnEachSession";
			this.ckbOnEachSession.Size = new System.Drawing.Size(136, 24);
			this.ckbOnEachSession.TabIndex = 0;
			this.ckbOnEachSession.Text = "&On each Session Init";
			this.ckbOnEachSession.CheckedChanged += new System.EventHandler(this.ckbOnEachSession_CheckedChanged);
			// 
			// richTextBox
			// 
			this.richTextBox.BulletIndent = 5;
			this.richTextBox.Cursor = System.Windows.Forms.Cursors.Arrow;
			this.richTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.richTextBox.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.richTextBox.Location = new System.Drawing.Point(0, 0);
			this.richTextBox.Name = "richTextBox";
			this.richTextBox.ReadOnly = true;
			this.richTextBox.Size = new System.Drawing.Size(634, 231);
			this.richTextBox.TabIndex = 1;
			this.richTextBox.Text = "";
			// 
			// timer
			// 
			this.timer.Tick += new System.EventHandler(this.timer_Tick);
			// 
			// notifyIcon
			// 
			this.notifyIcon.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon.Icon")));
			this.notifyIcon.Text = "";
			this.notifyIcon.Click += new System.EventHandler(this.notifyIcon_Click);
			// 
			// FormFortunes
			// 
			this.AcceptButton = this.btnGetFortune;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(634, 271);
			this.Controls.Add(this.richTextBox);
			this.Controls.Add(this.pntButtons);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "FormFortunes";
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "zxFortunes - ";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.FormFortunes_Closing);
			this.pntButtons.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main(string[] args) 
		{
			// The scheduled task starts the program with "taskMode". The constructor has already
			// drawn one quote and written the signatures once.
			if(args.Length>0 && args[0]=="taskMode")
			{
				FormFortunes fortunes = new FormFortunes();
				// Unless only the signature is wanted, the first instance is thrown away and a
				// normal interactive window is run.
				if(!fortunes.OnlyEmail)
				{
					fortunes.Dispose();
					Application.Run(new FormFortunes());
					return;
				}
				// Signature-only run: nothing is shown, the signature is refreshed and the process
				// ends without a message loop.
				fortunes.Visible = false;
				fortunes.GetOneFortune(true);
				fortunes.Dispose();
			}
			else
				Application.Run(new FormFortunes());
		}

		#region Event Handlers Implementations
		/// <summary>
		/// Settings are saved before any branch, so every close style keeps the window position and
		/// options.
		/// </summary>
		private void btnClose_Click(object sender, System.EventArgs e)
		{
			SaveConfiguration();
			if(!m_bTimer)
			{
				Close();
				return;
			}
			// With the timer on, "Close" only hides the window, unless the style hands repetition
			// over to the task scheduler or quits.
			switch(m_howClose)
			{
				case HowToClose.CloseToMinimize:
					this.WindowState = FormWindowState.Minimized;
					break;
				case HowToClose.CloseToIconbox:
					this.notifyIcon.Visible = true;
					this.Visible = false;
					break;
				case HowToClose.CloseToProgramTask:
					ProgramTask();
					Close();
					break;
				case HowToClose.CloseToQuit: 
					Close();
					break;
			}
		}
		private void FormFortunes_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Without the timer, closing is never blocked.
			if(m_bTimer)
			{
				if(m_howClose == HowToClose.CloseToMinimize || m_howClose == HowToClose.CloseToIconbox)
				{
					if(MessageBox.Show(this,"If you close now, zxFortunes can't be able to show more Fortunes "+
						"until you restart the program\nReally want to close?",
						this.Text,MessageBoxButtons.YesNo)== DialogResult.Yes)
					{
						// The position is saved from the normal state so that the saved Left and
						// Top are not those of a minimized window.
						if(this.WindowState != FormWindowState.Normal)
							this.WindowState = FormWindowState.Normal;
						SaveConfiguration();
					}
					else
						e.Cancel = true;

					return;
				}
				if(m_howClose == HowToClose.CloseToProgramTask)
				{
					e.Cancel = false;
					return;
				}
			}
		}
		private void ckbOnEachSession_CheckedChanged(object sender, System.EventArgs e)
		{
			// Per-user Run key. Starting at login needs the quoted executable path as the value,
			// so paths with spaces still work.
			Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Run");
			if(this.ckbOnEachSession.Checked)
			{
				string launchFortunes = "\""+System.Windows.Forms.Application.ExecutablePath+"\"";
				key.SetValue("zxFortunes",launchFortunes);
			}
			else
				key.DeleteValue("zxFortunes",false);
			key.Close();
		}

		/// <summary>
		/// Both signature checkboxes are usable only when at least one destination exists: a plain
		/// file, the Opera profile or MesNews.
		/// </summary>
		private void TestEmailCheckboxes()
		{
			bool e = false;
			if((m_emailFile != null && m_emailFile != "") || 
				m_bOperaMailStyle || 
				m_bMesNewsStyle)
				e = true;
			this.ckbEmailSign.Enabled = e;
			this.ckbOnlyEmail.Enabled = e;
		}
		#endregion
		#region OnlyEmail Property
		public bool OnlyEmail
		{
			get
			{
				return this.ckbOnlyEmail.Checked;
			}
		}
		#endregion
		#region Main Methods Implementations
		private void LoadConfiguration()
		{ 
			// TITLE WITH THE ACTUAL DATE
			this.Text= this.Text + System.DateTime.Now.ToShortDateString();
			// DETERMINE THE CONFIGURATION FILE
			string configurationFile = System.IO.Path.ChangeExtension(System.Windows.Forms.Application.ExecutablePath,"cfg");
			// A missing or unreadable file falls back to defaults. An unreadable one is also
			// overwritten at once with the defaults.
			if(System.IO.File.Exists(configurationFile))
			{
				// IF CONFIGURATION FILE EXISTS, LOAD IT!!
				System.IO.FileStream fs = new System.IO.FileStream(configurationFile,System.IO.FileMode.Open);
				System.IO.BinaryReader br = new System.IO.BinaryReader(fs);
				try
				{
					this.Left = br.ReadInt32();
					this.Top = br.ReadInt32();
					this.ckbOnEachSession.Checked = br.ReadBoolean();
					this.ckbEmailSign.Enabled = br.ReadBoolean();
					this.ckbEmailSign.Checked = br.ReadBoolean();
					this.m_bTimer = br.ReadBoolean();
					this.m_bShowAsTooltip = br.ReadBoolean();
					this.m_howClose = (HowToClose) br.ReadInt32();
					this.m_eachMinutes = br.ReadInt32();
					this.m_numFortunes = br.ReadInt32();
					this.m_numFortuneFiles = br.ReadInt32();
					// A count of zero leaves m_fortuneFiles unchanged, here null from
					// construction.
					if(m_numFortuneFiles!=0)
					{
						m_fortuneFiles = new string[m_numFortuneFiles];
						for(int i=0;i<m_numFortuneFiles;i++)
							m_fortuneFiles[i] = br.ReadString();
					}
					this.ckbOnlyEmail.Checked = br.ReadBoolean();
					this.m_emailFile = br.ReadString();
					this.m_headerEmail = br.ReadString();
					this.m_footerEmail = br.ReadString();
					this.m_bOnlyOneFortune = br.ReadBoolean();
					this.m_bOperaMailStyle = br.ReadBoolean();
					this.m_bMesNewsStyle = br.ReadBoolean();
					// Encoding code as written by SaveConfiguration: 1 Unicode, 2 ASCII, 3 UTF8, 4
					// UTF7. Any other value reads as Unicode.
					int idx = br.ReadInt32();
					switch(idx)
					{ 
						case 2:
							this.m_emailEncoding = System.Text.Encoding.ASCII;
							break;
						case 3:
							this.m_emailEncoding = System.Text.Encoding.UTF8;
							break;
						case 4:
							this.m_emailEncoding = System.Text.Encoding.UTF7;
							break;
						default:  //1
							this.m_emailEncoding = System.Text.Encoding.Unicode;
							break;
					}
					// The file options come last, so a file saved without them still loads.
					if(fs.Position<fs.Length)
					{
						this.m_bCopyToFortuneDirectory = br.ReadBoolean();
						this.m_bMixInOneFile = br.ReadBoolean();
						this.m_bDeleteOnMix = br.ReadBoolean();
					}

					br.Close();
					fs.Close();

				}
				catch(System.Exception)
				{ 
					InitConfiguration();
					br.Close();
					fs.Close();
					SaveConfiguration();
				} 
			}
			else
				InitConfiguration();
			TestEmailCheckboxes();
		}
		private void InitConfiguration()
		{
			this.ckbEmailSign.Enabled		= false;
			this.m_numFortunes				= 0;
			this.m_fortuneFiles				= null;
			this.m_numFortuneFiles			= 0;
			this.m_bCopyToFortuneDirectory	= false;
			this.m_bMixInOneFile			= false;
			this.m_bTimer					= false;
			this.m_bShowAsTooltip			= false;
			this.m_howClose					= HowToClose.CloseToQuit;
			this.m_eachMinutes				= 0;
			this.m_bDeleteOnMix				= false;
			this.ckbOnlyEmail.Checked		= false;
			this.m_emailFile				= "";
			this.m_headerEmail				= "";
			this.m_footerEmail				= "";
			this.m_bOnlyOneFortune			= true;
			this.m_bOperaMailStyle			= false;
			this.m_bMesNewsStyle			= false;
			this.m_emailEncoding			= System.Text.Encoding.Unicode;

			TestEmailCheckboxes();
		}
		private void SaveConfiguration()
		{
			string configurationFile = System.IO.Path.ChangeExtension(System.Windows.Forms.Application.ExecutablePath,"cfg");
			System.IO.FileStream fs = new System.IO.FileStream(configurationFile,System.IO.FileMode.Create);
			System.IO.BinaryWriter bw = new System.IO.BinaryWriter(fs);
			
			bw.Write(this.Left);
			bw.Write(this.Top);
			bw.Write(this.ckbOnEachSession.Checked);
			bw.Write(this.ckbEmailSign.Enabled);
			bw.Write(this.ckbEmailSign.Checked);
			bw.Write(this.m_bTimer);
			bw.Write(this.m_bShowAsTooltip);
			bw.Write((int)this.m_howClose);
			bw.Write(this.m_eachMinutes);
			bw.Write(m_numFortunes);
			bw.Write(m_numFortuneFiles);
			for(int i=0;i<m_numFortuneFiles;i++)
				bw.Write(m_fortuneFiles[i]);
			bw.Write(this.ckbOnlyEmail.Checked);
			bw.Write(this.m_emailFile);
			bw.Write(this.m_headerEmail);
			bw.Write(this.m_footerEmail);
			bw.Write(this.m_bOnlyOneFortune);
			bw.Write(this.m_bOperaMailStyle);
			bw.Write(this.m_bMesNewsStyle);
			// Any encoding outside the four known ones is stored as 1 and comes back as Unicode.
			int idx;
			if(this.m_emailEncoding==System.Text.Encoding.Unicode)
				idx = 1;
			else if(this.m_emailEncoding==System.Text.Encoding.ASCII)
				idx = 2;
			else if(this.m_emailEncoding==System.Text.Encoding.UTF8)
				idx = 3;
			else if(this.m_emailEncoding==System.Text.Encoding.UTF7)
				idx = 4;
			else
				idx = 1;
			bw.Write(idx);
			bw.Write(this.m_bCopyToFortuneDirectory);
			bw.Write(this.m_bMixInOneFile);
			bw.Write(this.m_bDeleteOnMix);

			bw.Close();
			fs.Close();
		}
		private void btnConfigure_Click(object sender, System.EventArgs e)
		{
			// PREPARE THE CONFIGURATION DIALOG TO SHOW THE ACTUAL CONFIGURATION
			FormConfig config = new FormConfig();
			config.SetFortuneFiles(m_fortuneFiles,m_bMixInOneFile,m_bCopyToFortuneDirectory,m_bDeleteOnMix);
			config.SetHeaderEmail(m_headerEmail);
			config.SetFooterEmail(m_footerEmail);
			config.SetEmailFile(m_emailFile);
			config.SetOperaStyle(m_bOperaMailStyle);
			config.SetMesNewsMail(m_bMesNewsStyle);
			config.SetEmailFileEncoding(m_emailEncoding);
			config.SetTimerPanel(this.m_bTimer,
								 this.m_bShowAsTooltip,
								 this.m_howClose, 
								 this.m_eachMinutes,
								 this.m_bOnlyOneFortune);
			// SHOW THE CONFIGURATION DIALOG						 
			if(config.ShowDialog()==DialogResult.OK)
			{
				m_fortuneFiles = config.GetFortuneFiles(ref m_numFortuneFiles,
														ref m_bMixInOneFile,
														ref m_bCopyToFortuneDirectory,
														ref m_bDeleteOnMix);
				m_emailFile    = config.GetEmailFile();
				m_headerEmail  = config.GetHeaderEmail();
				m_footerEmail  = config.GetFooterEmail();
				m_emailEncoding= config.GetEmailFileEncoding();
				config.GetTimerPanel(ref this.m_bTimer,
									 ref this.m_bShowAsTooltip,
									 ref this.m_howClose, 
									 ref this.m_eachMinutes,
									 ref this.m_bOnlyOneFortune);
				this.m_bOperaMailStyle = config.GetOperaStyle();
				this.m_bMesNewsStyle = config.GetMesNewsMail();
				// The index is rebuilt only on request. Saving before ProcessConfiguration keeps
				// the new choices if processing throws. Saving after stores the moved file list
				// and the new quote count.
				if(config.RebuildIndex())
				{
					SaveConfiguration();
					ProcessConfiguration();
					SaveConfiguration();
				}

				TestEmailCheckboxes();

				// A new quote is drawn at once so the window and signatures reflect the new
				// settings.
				GetOneFortune(false);
			}
			config.Dispose();
		}
		/// <summary>
		/// Optionally copies or merges the chosen files into "files", then always rewrites
		/// fortunes.idx. Every existing index and read-status file becomes invalid after this.
		/// </summary>
		private void ProcessConfiguration()
		{
			// HOW THE PATH OF THE FILES ARE PACKED
			string path = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath) + "\\files\\";
			// IS NECESARY TO EXIST THE DESTINATION DIRECTORY?
			if(!System.IO.Directory.Exists(path))
				System.IO.Directory.CreateDirectory(path);
			// HAVE TO COPY THE SELECTED FILES IN FORTUNES DESTINATION DIRECTORY?
			if(m_bCopyToFortuneDirectory)
			{
				// IF HAVE TO PACK ALL FILES IN ONE FILE
				if(m_bMixInOneFile)
				{
					// DEFINE THE FILE DESTINATION
					string fileDestination = path + "fortunes.fff";
					// Single File Selected in Pack: the progras jump this step IF THE FILE IS IN THE CORRECT PLACE
					if(m_numFortuneFiles!=1 || m_fortuneFiles[0] != fileDestination)
					{
						if(System.IO.File.Exists(fileDestination))
							System.IO.File.Delete(fileDestination);
						System.IO.StreamWriter wfs = new System.IO.StreamWriter(fileDestination,false);
						try
						{
							foreach(string fileSource in m_fortuneFiles)
							{
								// The destination was truncated above, so reading it as a source would
								// add nothing.
								if(fileSource == fileDestination)
									continue;
								System.IO.StreamReader rfs = new System.IO.StreamReader(fileSource);
								wfs.Write(rfs.ReadToEnd());
								rfs.Close();
								if(m_bDeleteOnMix)
									System.IO.File.Delete(fileSource);
							}
						}
						finally
						{
							// What was mixed before a file that can't be read is still written out.
							wfs.Close();
						}
						// MAINTAIN THE CONFIGURATION UPDATED
						m_fortuneFiles		= new string[1];
						m_fortuneFiles[0]	= fileDestination;
						m_numFortuneFiles	= 1;
					}
				}
				else	// NOT PACK FILES, ONLY COPY THE FILES
				{
					for(int i=0;i<m_numFortuneFiles;i++)
					{
						string fileDestination = path + System.IO.Path.GetFileName(m_fortuneFiles[i]);
						if(m_fortuneFiles[i]!=fileDestination)
						{
							System.IO.File.Copy(m_fortuneFiles[i],fileDestination,true);
							m_fortuneFiles[i] = fileDestination;
						}
					}
				}
			}
			// TAKE OR NOT THE FILES, ALWAYS BUILD THE INDEXES
			{
				// ABSOLUTE PATH OF INDEXES FILE
				string fileIndex = path + "fortunes.idx";
				// Index layout: pairs of Int32 (file number, byte offset). Each file gets a pair
				// at offset 0, then one pair per '%' byte. Example: file 0 "%\nA\n%\nB" gives
				// (0,0),(0,0),(0,4).
				System.IO.FileStream fs = new System.IO.FileStream(fileIndex,System.IO.FileMode.Create);
				// BINARY SUPPORT
				System.IO.BinaryWriter bw = new System.IO.BinaryWriter(fs,System.Text.Encoding.ASCII);
				m_numFortunes = 0;
				try
				{
					// FOR EACH FORTUNE FILE
					for(int i=0;i<m_numFortuneFiles;i++)
					{
						// PREPARE TO READ THE FORTUNE FILE
						System.IO.FileStream ffs = new System.IO.FileStream(m_fortuneFiles[i],System.IO.FileMode.Open);
						// INITIALIZE THE OFFSET AND WRITE THE FILE INDEX
						int offset = 0;
						bw.Write(i);
						bw.Write(offset);
						// FOR EACH CHARACTER OF THE FILE, READ IT AND CHECK IF IS A '%' (INDICATES NEW FORTUNE)
						for(;offset<ffs.Length;offset++)
						{
							// Scanning is byte-wise, so the offsets are byte positions. Multi-byte
							// text still splits correctly only because '%' is a single byte.
							char c = (char) ffs.ReadByte();
							if(c=='%')
							{
								// IF IS A FORTUNE, APPEND THE CORRESPONDING INDEXES AND INCREASE THE CONTADOR
								bw.Write(i);
								bw.Write(offset);
								m_numFortunes++;
							}
						}
						// FINISH TO READ A FORTUNE FILE
						ffs.Close();
					}
				}
				finally
				{
					// FINISH TO WRITE INDEXES
					bw.Close();
					fs.Close();
				}
				// IF THE USER WANTS NO SHOW THE SAME FORTUNE MORE THAN ONCE, PERFORMS NECESARY INITS
				if(m_bOnlyOneFortune)
					OnlyOneFortuneInit(path);
			}
		}
		/// <summary>
		/// bInTimer marks a timer tick. With "only email sign" checked, a tick then updates the
		/// signatures without showing anything.
		/// </summary>
		private void GetOneFortune(bool bInTimer)
		{
			int	fileIndex	= 0;		// SELECTED FILE

			// IF NO FILE SELECTED THEN EXIT
			if(m_numFortunes==0)
				return;

			int iSel, nextFile, nextOffset;
			// CALCULATE A RANDOM FORTUNE
			int iFortune = m_random.Next(0,m_numFortunes+1);
			// IF ONLY SHOW ONE TIME EACH FORTUNE, VALIDATE IS THE SELECTED FORTUNE IS VALID
			if(m_bOnlyOneFortune)
				iFortune = OnlyOneFortuneGetNextUnread(iFortune);
			// PREPARE TO READ THE SELECTED FORTUNE	
			int indexPosition = 2*iFortune*Marshal.SizeOf(fileIndex); // 2 : Number of postion each fortune [fileIndex][posInFile] 
			string fileIndexPath = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath) + "\\files\\fortunes.idx";
			System.IO.FileStream fsi = new System.IO.FileStream(fileIndexPath,System.IO.FileMode.Open);
			System.IO.BinaryReader bri = new System.IO.BinaryReader(fsi);
			bri.BaseStream.Position = indexPosition;
			fileIndex  = bri.ReadInt32();
			iSel	   = bri.ReadInt32();
			// The following entry gives the end of this quote. The last entry has none, so the
			// quote runs to the end of its file.
			if(iFortune<m_numFortunes)
			{
				// NOT LAST
				nextFile = bri.ReadInt32();
				nextOffset = bri.ReadInt32();
			}
			else
			{
				// IS LAST
				nextFile = fileIndex;
				nextOffset = -1;
			}
			// A following entry in another file means this quote also runs to the end of its own
			// file.
			if(fileIndex!=nextFile)
				// END OF THE FORTUNE
				nextOffset = -1;
			bri.Close();
			fsi.Close();
			// ESTIMATE WHERE THE FORTUNE BEGIN IN THE FILE READED
			iSel = iSel+2; // HAVE TO JUMP THE INIT '%\n' OF THE NEXT FORTUNE
			// START TO READ THE SELECTED FORTUNE
			fsi = new System.IO.FileStream(m_fortuneFiles[fileIndex],System.IO.FileMode.Open);
			fsi.Position = iSel;
			// COUNT THE CHARACTER OF THE SELECTED FORTUNE
			int charCount;
			if(nextOffset==-1)
				charCount = (int)fsi.Length-iSel;
			else
				charCount = nextOffset-iSel-1; // THE -1 DELETE TE END OF LINE OF THE LAST FORTUNE
			// IF THE FILE CAN'T CONTAIN A FORTUNE
			if(charCount<10)
			{
				fsi.Close();
				GetOneFortune(bInTimer);
				return;
			}
			// ALLOCATE TEMPORARY STORAGE TO CHARACTERS
			char c, cLast=' ';
			StringBuilder strBuilder = new StringBuilder(charCount+10);
			// THE FIRST CHAR IS OFTEN A '\n', SO, IS IGNORED IF IS THIS
			c = (char) fsi.ReadByte();
			if(c!='\n')
				strBuilder.Append(c);
			// READ THE REST OF FORTUNE FILE
			while(charCount-->0)
			{
				// Bytes are taken as chars one to one, so only single-byte text comes out as
				// written.
				c = (char) fsi.ReadByte();
				// ONLY ASCII
				if(c=='\n' && cLast!='\r')
					strBuilder.Append('\r');
				// APPEND THE CHARACTER
				if(m_emailEncoding==System.Text.Encoding.ASCII)
				{
					// The accented vowels are folded to plain letters only when the signature
					// encoding is ASCII, because ASCII would lose them.
					switch(c)
					{
						case 'á':
							c = 'a';
							break;
						case 'é':
							c = 'e';
							break;
						case 'í':
							c = 'i';
							break;
						case 'ó':
							c = 'o';
							break;
						case 'ú':
							c = 'u';
							break;
					}
				}

				strBuilder.Append(c);
				cLast = c;
			}
			// FINISH TO READ
			fsi.Close();
			// CLEAR SPECIAL CASE: LAST RETURN THE CURSOR TO THE BEGIN OF LINE
			if(strBuilder[strBuilder.Length-2]!='\r' && strBuilder[strBuilder.Length-2]!='\n')
				strBuilder[strBuilder.Length-1]  = ' ';

			this.richTextBox.Text = strBuilder.ToString();
			// The window or popup is shown for manual requests, and for ticks unless only the
			// signature is wanted.
			if(!bInTimer || bInTimer &&!this.ckbOnlyEmail.Checked)
			{
				// SHOW THE FORTUNE TO THE USER
				if(bInTimer && m_bShowAsTooltip)
				{
					FormTooltip ttip = new FormTooltip();
					ttip.Text = this.Text;
					ttip.rtbFortune.Text = this.richTextBox.Text;
					// The popup goes to the bottom-right corner of the primary screen.
					ttip.Top = System.Windows.Forms.SystemInformation.PrimaryMonitorSize.Height- ttip.Height;
					ttip.Left = System.Windows.Forms.SystemInformation.PrimaryMonitorSize.Width - ttip.Width;
					ttip.ShowDialog();
					ttip.Dispose();

				}
				else  // ALREADY APPERAS IN SAME LOCATION
				{
					if(this.WindowState!=FormWindowState.Normal)
						this.WindowState = FormWindowState.Normal;
					this.Visible = true;
				}
			}
			// The signatures are written from richTextBox.Text, which holds the quote just drawn.
			ProcessEmailSign();
			// Each draw restarts the timer, so a manual draw also pushes back the next automatic
			// one.
			ProgramTimer();
		}
		private void ProgramTimer()
		{
			if(m_bTimer)
			{
				// The setting is in minutes and Interval is in milliseconds. Example: 15 becomes
				// 900000.
				timer.Interval = m_eachMinutes*60*1000;
				timer.Enabled = true;
			}
			else
				timer.Enabled = false;
		}
		private void ProcessEmailSign()
		{
			if(this.ckbEmailSign.Checked)
			{
				if(m_bOperaMailStyle)
					this.ProcessOperaEmailSign();
				if(m_bMesNewsStyle)
					this.ProcessMesNewsSign();
				if(m_emailFile != null && m_emailFile != "")
				{
					// The signature file is overwritten each time: header, quote, footer, with no
					// separators added.
					System.IO.StreamWriter sw = new System.IO.StreamWriter(m_emailFile,false,m_emailEncoding);
					if(m_headerEmail != null && m_headerEmail != "")
						sw.Write(m_headerEmail);
					sw.Write(richTextBox.Text);
					if(m_footerEmail != null && m_footerEmail != "")
						sw.Write(m_footerEmail);
					sw.Close();
				}
			}
		}
		private void ProcessMesNewsSign()
		{
			// SEARCH THE MESNEWS READER
			string configFile = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFiles);
			configFile += "\\MesNews\\Mesnews2_data.ini";
			// IF NOT EXISTS DOES THE MESNEWS USER HAS IT IN OTHER PLACE?
			if(!System.IO.File.Exists(configFile))
			{
				try
				{
					// The registry command may be quoted. When it starts with a quote, the first
					// and last characters are stripped before the directory is taken.
					Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software\\Clients\\News\\Mesnews\\Shell\\Open\\command", false);
					string command = (string)key.GetValue(null);
					if(command != null && command != "")
					{
						if(command.StartsWith("\""))
							command = command.Substring(1,command.Length-2);
						configFile = System.IO.Path.GetDirectoryName(command) + "\\MesNews2_data.ini";
					}
				}
				catch(System.Exception)
				{
					configFile = "";
				}
			}

			string signaturesFile=null;
			// IF FINALY EXISTS, DETERMINE WHERE THE EMAIL ACCOUNTS ARE
			if(System.IO.File.Exists(configFile))
			{
				string line;
				System.IO.StreamReader readOn = new System.IO.StreamReader(configFile);
				// With several EmplacementData lines, the last one wins.
				while((line=readOn.ReadLine())!=null)
				{
					if(!line.StartsWith("EmplacementData"))
						continue;
					signaturesFile = line.Substring(line.LastIndexOf('=') + 1) + "\\Config\\Signatures.arn";
				}
				readOn.Close();
			}
			// IF FOUND, WRITE THE SIGNATURE FILE
			if(System.IO.File.Exists(signaturesFile))
			{
				// Code page 1252 gives one byte per character, which ConvertToMesNewsFormat then
				// writes one char per byte.
				System.Text.Encoding etext = System.Text.Encoding.GetEncoding(1252);

				byte[] tbytes;
				System.IO.StreamWriter writeOn = new System.IO.StreamWriter(signaturesFile,false,etext);
				if(m_headerEmail != null && m_headerEmail != "")
				{
					tbytes = etext.GetBytes(m_headerEmail);
					// The header is marked with "#DEBUT#". The footer is set off by the same 0x02
					// 0x01 pair that stands for CR LF.
					writeOn.Write(@"#DEBUT#");
					this.ConvertToMesNewsFormat(writeOn,tbytes);
					writeOn.Write("\r\n");
				}
				tbytes = etext.GetBytes(richTextBox.Text);
				this.ConvertToMesNewsFormat(writeOn,tbytes);
				if(m_footerEmail != null && m_footerEmail != "")
				{
					writeOn.Write('\x0002');
					writeOn.Write('\x0001');
					tbytes = etext.GetBytes(m_footerEmail);
					this.ConvertToMesNewsFormat(writeOn,tbytes);
				}
				writeOn.Close();
			}
		}
		/// <summary>
		/// The signature format stores CR as 0x02 and LF as 0x01. Every other byte is written
		/// unchanged.
		/// </summary>
		private void ConvertToMesNewsFormat(System.IO.StreamWriter sw,byte[] text)
		{
			for(int i=0;i<text.Length;i++)
			{
				byte b = text[i];
				if(b==0x0D)
					b = 0x2;
				if(b==0x0A)
					b = 0x1;
				sw.Write((char)b);
			}
		}
		private void ProcessOperaEmailSign()
		{
			// SEARCH THE OPERA BROWSER
			string configFile = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
			configFile += "\\Opera\\Opera\\profile\\opera6.ini";
			// IF NOT EXISTS DOES THE OPERA USER HAS IT IN OTHER PLACE?
			if(!System.IO.File.Exists(configFile))
			{
				try
				{
					Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\Opera Software");
					string command;
					// "Last Directory3" is preferred. Otherwise the directory of the first
					// space-separated token of the last command line is used.
					command = (string)key.GetValue("Last Directory3");
					if(command == null || command == "")
					{
						command = (string)key.GetValue("Last CommandLine v2");
						string[] process = command.Split(' ');
						command = System.IO.Path.GetDirectoryName(process[0]);
					}
					configFile = command + "\\profile\\opera6.ini";
				}
				catch(System.Exception)
				{
					configFile = "";
				}
			}
			if(System.IO.File.Exists(configFile))
			{
				string line;
				System.IO.StreamReader readOn = new System.IO.StreamReader(configFile);
				while((line=readOn.ReadLine())!=null)
				{
					if(!line.StartsWith("Mail Root Directory"))
						continue;
					configFile = line.Substring(line.LastIndexOf('=') + 1);
					break;
				}
				readOn.Close();

				// line is non-null only when the loop stopped at a break, meaning the key was
				// found.
				if(line!=null) // IF Mail Root Directory: FOUND!!!
				{
					configFile += "\\accounts.ini";
					readOn = new System.IO.StreamReader(configFile);
					// Every "Signature File" entry, one per account, gets the same signature.
					while((line=readOn.ReadLine())!=null)
					{
						if(!line.StartsWith("Signature File"))
							continue;

						string cfgSign = line.Substring(line.LastIndexOf("=")+1);
						System.IO.StreamWriter writeOn = new System.IO.StreamWriter(cfgSign,false,m_emailEncoding);
						if(m_headerEmail != null && m_headerEmail != "")
							writeOn.Write(m_headerEmail);
						writeOn.Write(richTextBox.Text);
						if(m_footerEmail != null && m_footerEmail != "")
							writeOn.Write(m_footerEmail);
						writeOn.Close();
					}
					readOn.Close();
				}
			}
		}
		#endregion
		#region Events Handlers
		private void btnGetFortune_Click(object sender, System.EventArgs e)
		{
			GetOneFortune(false);
		}
		private void timer_Tick(object sender, System.EventArgs e)
		{
			GetOneFortune(true);
		}
		private void notifyIcon_Click(object sender, System.EventArgs e)
		{
			if(this.WindowState!=FormWindowState.Normal)
				this.WindowState = FormWindowState.Normal;
			this.Visible = true;
		}
		#endregion
		#region Auxiliar Methods Implementations
		/// <summary>
		/// Replaces any task of the same name with a daily task running "taskMode" under the
		/// entered account, starting now and repeating every m_eachMinutes days, the unit that the
		/// settings dialog shows for this close style.
		/// </summary>
		private void ProgramTask()
		{
			FormPassword password = new FormPassword();
			password.Text = this.Text;
			if(password.ShowDialog()==DialogResult.OK)
			{
				TaskScheduler.ScheduledTasks sched = new TaskScheduler.ScheduledTasks();
				TaskScheduler.Task taskOpen = sched.OpenTask(TASK_NAME);
				if(taskOpen!=null)
					sched.DeleteTask(TASK_NAME);
				TaskScheduler.Task task=sched.CreateTask(TASK_NAME);
				task.ApplicationName = "\"" + System.Windows.Forms.Application.ExecutablePath+ "\"";
				task.Parameters = "taskMode";
				task.Comment = "Launchs a session of zxFortunes";
				task.SetAccountInformation(password.User,password.Pass);
				task.IdleWaitMinutes = 0;
				task.Priority = ProcessPriorityClass.Normal;
				DateTime date = DateTime.Now;
				task.Triggers.Add(new TaskScheduler.DailyTrigger((short) date.Hour, (short)date.Minute,(short)m_eachMinutes));
				task.Save();
				task.Close();
				sched.Dispose();
			}
			password.Dispose();
		}
		private void btnAbout_Click(object sender, System.EventArgs e)
		{
			FormAbout about = new FormAbout();
			about.ShowDialog();
			about.Dispose();
		}
		/// <summary>
		/// The BaseType check matches only direct subclasses of ButtonBase, such as Button and
		/// CheckBox, not deeper ones.
		/// </summary>
		private void RecursivelyFormatForWinXP(System.Windows.Forms.Control control)
		{
			for(int i=0;i<control.Controls.Count;i++)
			{
				if(control.Controls[i].GetType().BaseType == typeof(System.Windows.Forms.ButtonBase))
					((System.Windows.Forms.ButtonBase)control.Controls[i]).FlatStyle = System.Windows.Forms.FlatStyle.System;
				if(control.Controls.Count>0)
					this.RecursivelyFormatForWinXP(control.Controls[i]);
			}
		}
		/// <summary>
		/// fortunes.swd holds one byte per quote, indexed by quote number: 0 unread, 1 read.
		/// Rebuilding resets all to unread.
		/// </summary>
		private void OnlyOneFortuneInit(string path)
		{
			// WRITE THE STATUS OF EACH FORTUNE OF THE SELECTED FILES: NOT READ=0, READ=1
			bool bNotRead = false;
			int i = this.m_numFortunes;
			// CREATE THE QUEUE FILE
			System.IO.FileStream fs = new System.IO.FileStream(path + "fortunes.swd",System.IO.FileMode.Create);
			System.IO.BinaryWriter bw = new System.IO.BinaryWriter(fs);
			// INITIALICES EACH FORTUNE TO NOT-READ
			for(;i!=0;i--)
				bw.Write(bNotRead);
			bw.Close();
			fs.Close();
		}
		/// <summary>
		/// Walks forward from iFortune, wrapping at the end, to the first unread quote. That one is
		/// marked read and returned. Example: with 3 quotes, 1 read and 2 unread, iFortune 1
		/// returns 2.
		/// </summary>
		private int OnlyOneFortuneGetNextUnread(int iFortune)
		{
			// FILE PATH
			string path = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath) + "\\files\\";
			// swd FILE PATH
			string fileSwd = path + "fortunes.swd";
			// A CHOOSEN FORTUNE OUT OF THE QUEUE STARTS FROM THE FIRST ONE
			if(iFortune>=m_numFortunes)
				iFortune = 0;
			// iFortune stays fixed as the starting point, so the scan can tell when it has come
			// full circle.
			int iNext = iFortune;
			// OPEN THE RANGE
			System.IO.FileStream fs = new System.IO.FileStream(fileSwd,System.IO.FileMode.Open);
			System.IO.BinaryReader br = new System.IO.BinaryReader(fs);
			// GO TO THE CHOOSEN ITEM
			fs.Seek(iNext,System.IO.SeekOrigin.Begin);
			// LOOK FOR THE FIRST NOT-USED VALUE
			// SEARCH THE NEXT FORTUNE NOT-READ
			while(br.ReadBoolean())
			{
				// BECAUE IS A QUEUE, INDEX IS INCREMENTED *IN CIRCULAR MODE*
				iNext++;
				// CHECK
				if(iNext>=m_numFortunes)
				{
					iNext = 0;
					// The stream is moved back together with the index, so the next ReadBoolean
					// reads quote 0.
					fs.Seek(0,System.IO.SeekOrigin.Begin);
				}
				// Every quote is read. The status file is reset and the starting quote is returned
				// as it stands, without being marked read.
				if(iNext==iFortune)
				{
					// BECAUSE IS IN CIRCULAR MODE: IF THE ITEM IS THE SAME, HAVE TO BROCK TO NOT LOOP INFINITE
					br.Close();
					fs.Close();
					// INIT THE QUEUE
					this.OnlyOneFortuneInit(path);
					return iFortune;
				}
			}
			// CLOSE THE QUEUE ACCESING TO KEEP RESOURCES
			br.Close();
			fs.Close();
			// SO, IT FOUNDS FIRST; OPEN THE QUEUE TO BE ACCESSED IN WRITTING MODE
			fs = new System.IO.FileStream(fileSwd,System.IO.FileMode.Open);
			// PREPARE FOR BINARY OPERATIONS
			System.IO.BinaryWriter bw = new System.IO.BinaryWriter(fs);
			// GO TO THE FOUND ITEM
			bw.Seek(iNext,System.IO.SeekOrigin.Begin);
			// UPDATE THE QUEUE TO INDICATES THE ITEM IS NOW READ ::= true
			bw.Write(true);
			// CLOSE RESOURCES
			bw.Close();
			fs.Close();
			// RETURN THE FORTUNE TO DISPLAY
			return iNext;
		}
		#endregion
	}
}
