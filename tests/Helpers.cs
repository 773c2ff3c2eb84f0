using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace zxFortunes.Tests
{
	/// <summary>
	/// Each test starts and ends without the program's .cfg and files/ (beside the test host's
	/// exe), and gets a temporary folder of its own.
	/// </summary>
	public class ProgramFiles : IDisposable
	{
		public static readonly string Cfg = Path.ChangeExtension(Application.ExecutablePath, "cfg");
		public static readonly string Files = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "files");
		public readonly string Dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

		public ProgramFiles()
		{
			Clean();
		}

		public void Dispose()
		{
			for(int i = Application.OpenForms.Count - 1; i >= 0; i--)
				Application.OpenForms[i].Dispose();
			Clean();
			Directory.Delete(Dir, true);
		}

		private static void Clean()
		{
			File.Delete(Cfg);
			if(Directory.Exists(Files))
				Directory.Delete(Files, true);
		}

		/// <summary>
		/// A fortune file as the index expects it: a '%' line before each quote and one after
		/// the last, CR LF, one byte a character.
		/// </summary>
		public string Fortunes(string name, params string[] quotes)
		{
			string path = Path.Combine(Dir, name);
			File.WriteAllText(path, "%\r\n" + string.Join("\r\n%\r\n", quotes) + "\r\n%\r\n", Encoding.GetEncoding(28591));
			return path;
		}

		/// <summary>
		/// The main window as Main makes it, shown as Application.Run shows it.
		/// </summary>
		public static FormFortunes Start()
		{
			FormFortunes form = new FormFortunes();
			form.Show();
			return form;
		}

		public static object Field(object o, string name)
		{
			return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
		}

		public static object Call(object o, string name, params object[] args)
		{
			Type type = o as Type ?? o.GetType();
			return type.GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance).Invoke(o is Type ? null : o, args);
		}

		public static T Find<T>(Control parent, string name) where T : Control
		{
			return (T)parent.Controls.Find(name, true)[0];
		}

		public static void Click(Control parent, string name)
		{
			Find<Button>(parent, name).PerformClick();
		}

		public static void Check(Control parent, string name, bool value)
		{
			Find<CheckBox>(parent, name).Checked = value;
		}

		public static string Quote(FormFortunes form)
		{
			return Find<RichTextBox>(form, "richTextBox").Text;
		}

		/// <summary>
		/// Answers the next form of type T that opens (a modal dialog) from the UI thread.
		/// </summary>
		public static void Answer<T>(Action<T> answer) where T : Form
		{
			Timer timer = new Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				// The newest form first: a dialog opens after the form that opens it.
				for(int i = Application.OpenForms.Count - 1; i >= 0; i--)
				{
					if(Application.OpenForms[i] is T)
					{
						timer.Dispose();
						answer((T)Application.OpenForms[i]);
						return;
					}
				}
			};
			timer.Start();
		}

		/// <summary>
		/// Configure, edit the dialog, clear "No Rebuild Index" and Apply.
		/// </summary>
		public static void Configure(FormFortunes form, Action<FormConfig> edit)
		{
			Answer<FormConfig>(delegate(FormConfig config)
			{
				edit(config);
				Check(config, "m_ckbNoRebuildIndex", false);
				Click(config, "btnApply");
			});
			Click(form, "btnConfigure");
		}
	}
}
