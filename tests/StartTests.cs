/*
 * Runs the program's entry point through reflection. Main runs the window's message loop until the
 * window closes, so the window is driven by an Answer queued before the call. Settings saved by
 * the first run are read back by the second, and a bad .cfg and the task-mode argument are also
 * checked.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace zxFortunes.Tests
{
	public class StartTests : ProgramFiles
	{
		private static void Main(params string[] args)
		{
			// The args array is wrapped so reflection passes it as Main's single string[]
			// parameter.
			Call(typeof(FormFortunes), "Main", new object[] { args });
		}

		[Fact]
		public void MainShowsTheDatedTitleAndTakesBackTheSavedSettings()
		{
			string title = null, header = null;
			Encoding encoding = null;
			HowToClose howClose = HowToClose.CloseToQuit;
			int minutes = 0;
			// These start opposite to the values expected, so defaults can't make the check pass.
			bool timer = true, tooltip = false, onlyOne = true;
			Answer<FormFortunes>(delegate(FormFortunes form)
			{
				title = form.Text;
				Configure(form, delegate(FormConfig config)
				{
					config.SetHeaderEmail("-- \r\n");
					config.SetEmailFileEncoding(Encoding.UTF8);
					config.SetTimerPanel(false, true, HowToClose.CloseToIconbox, 7, false);
				});
				Click(form, "btnClose");
			});
			Main();
			Answer<FormFortunes>(delegate(FormFortunes form)
			{
				// Queued before the Configure click, whose modal dialog this answer reads and then
				// cancels.
				Answer<FormConfig>(delegate(FormConfig config)
				{
					header = config.GetHeaderEmail();
					encoding = config.GetEmailFileEncoding();
					config.GetTimerPanel(ref timer, ref tooltip, ref howClose, ref minutes, ref onlyOne);
					Click(config, "btnCancel");
				});
				Click(form, "btnConfigure");
				Click(form, "btnClose");
			});
			Main();

			Assert.Equal("zxFortunes - " + DateTime.Now.ToShortDateString(), title);
			Assert.Equal("-- \r\n", header);
			Assert.Same(Encoding.UTF8, encoding);
			Assert.Equal(new object[] { false, true, HowToClose.CloseToIconbox, 7, false },
				new object[] { timer, tooltip, howClose, minutes, onlyOne });

			// A corrupt .cfg is replaced at once by the defaults, which ask for each quote once.
			File.WriteAllBytes(Cfg, new byte[] { 1, 2, 3 });
			FormFortunes fresh = Start();
			// Longer than the three garbage bytes, so it was rewritten.
			Assert.True(new FileInfo(Cfg).Length > 3);
			Assert.True((bool)Field(fresh, "m_bOnlyOneFortune"));
		}

		[Fact]
		public void TaskModeOnlyWritesTheSignatureAndReturns()
		{
			string file = Fortunes("f.txt", "Task mode quote"), sign = Path.Combine(Dir, "sign.txt");
			FormFortunes form = Start();
			Configure(form, delegate(FormConfig config)
			{
				config.SetFortuneFiles(new[] { file }, false, false, false);
				config.SetEmailFile(sign);
			});
			Check(form, "ckbEmailSign", true);
			Check(form, "ckbOnlyEmail", true);
			Click(form, "btnClose");
			File.Delete(sign);
			// No Answer is queued: in task mode Main is expected to return without a window to
			// close.
			Main("taskMode");
			Assert.Equal("Task mode quote", File.ReadAllText(sign, Encoding.Unicode).Trim());
		}
	}
}
