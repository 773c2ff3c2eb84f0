/*
 * Tests the main window with the timer on: a tick's tooltip or signature, each Close button style,
 * the daily task written on close, the per-session Run value and the About box. Ticks and icon
 * clicks are made by calling the private handlers through reflection instead of waiting for the
 * timer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace zxFortunes.Tests
{
	public class WindowTests : ProgramFiles
	{
		/// <summary>
		/// Three quotes, timer on every 3 units with each quote once; the unit is minutes, or days
		/// for the task style.
		/// </summary>
		private FormFortunes StartWithTimer(HowToClose howClose, bool tooltip)
		{
			string file = Fortunes("f.txt", "First quote here", "Second quote here", "Third quote here");
			FormFortunes form = Start();
			Configure(form, delegate(FormConfig config)
			{
				config.SetFortuneFiles(new[] { file }, false, false, false);
				config.SetTimerPanel(true, tooltip, howClose, 3, true);
			});
			return form;
		}

		[Fact]
		public void TimerTickShowsTheQuoteAsATooltip()
		{
			FormFortunes form = StartWithTimer(HowToClose.CloseToMinimize, true);
			Timer timer = (Timer)Field(form, "timer");
			Assert.True(timer.Enabled);
			// 3 minutes in milliseconds: 3 * 60 * 1000 = 180000.
			Assert.Equal(3 * 60 * 1000, timer.Interval);
			string shown = null;
			Answer<FormTooltip>(delegate(FormTooltip tooltip)
			{
				shown = tooltip.rtbFortune.Text;
				tooltip.Close();
			});
			Call(form, "timer_Tick", timer, EventArgs.Empty);
			Assert.Equal(Quote(form), shown);
		}

		[Fact]
		public void SignatureOnlyTicksWriteTheQuoteEachTickDraws()
		{
			string sign = Path.Combine(Dir, "sign.txt");
			FormFortunes form = StartWithTimer(HowToClose.CloseToIconbox, false);
			Configure(form, config => config.SetEmailFile(sign));
			Check(form, "ckbEmailSign", true);
			Check(form, "ckbOnlyEmail", true);
			Click(form, "btnClose");
			HashSet<string> signatures = new HashSet<string>();
			for(int i = 0; i < 2; i++)
			{
				// With each quote once, two ticks must draw two different quotes, so the signature
				// file changes; the window stays hidden because Close sent it to the icon box.
				Call(form, "timer_Tick", null, EventArgs.Empty);
				Assert.True(signatures.Add(File.ReadAllText(sign)));
			}
			Assert.False(form.Visible);
		}

		[Fact]
		public void CloseQuitsOrMinimizesWithTheTimerOn()
		{
			FormFortunes form = StartWithTimer(HowToClose.CloseToQuit, false);
			Click(form, "btnClose");
			Assert.True(form.IsDisposed);
			form = StartWithTimer(HowToClose.CloseToMinimize, false);
			// Without a window manager under Xvfb the window can't be seen minimized; it stays open.
			Click(form, "btnClose");
			Assert.True(form.Visible && !form.IsDisposed);
			// The window's own close box asks first.
			foreach(DialogResult answer in new[] { DialogResult.No, DialogResult.Yes })
			{
				// Answer<Form> takes the newest open form, which is the question box that Close
				// opens.
				Answer<Form>(box => box.DialogResult = answer);
				form.Close();
				Assert.Equal(answer == DialogResult.Yes, form.IsDisposed);
			}
		}

		[Fact]
		public void CloseToIconboxHidesTheWindowUntilTheIconIsClicked()
		{
			FormFortunes form = StartWithTimer(HowToClose.CloseToIconbox, false);
			NotifyIcon icon = (NotifyIcon)Field(form, "notifyIcon");
			Click(form, "btnClose");
			Assert.True(icon.Visible && !form.Visible);
			Call(form, "notifyIcon_Click", icon, EventArgs.Empty);
			Assert.True(form.Visible);
		}

		[Fact]
		public void CloseAndProgramReplacesTheDailyTask()
		{
			string task = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Tasks", "zxFortune Sheduler.job");
			Directory.CreateDirectory(Path.GetDirectoryName(task));
			// A task of the same name already exists and must be replaced, not kept.
			File.WriteAllText(task, "an older task");
			FormFortunes form = StartWithTimer(HowToClose.CloseToProgramTask, false);
			Answer<FormPassword>(delegate(FormPassword password)
			{
				Find<TextBox>(password, "txtUser").Text = "alice";
				Find<TextBox>(password, "txtPass").Text = "secret";
				Click(password, "btnOK");
			});
			// The trigger time is read during the click, so the expected hour and minute are taken
			// before and after it in case the minute turns.
			DateTime before = DateTime.Now;
			Click(form, "btnClose");
			DateTime after = DateTime.Now;
			string saved = File.ReadAllText(task);
			File.Delete(task);
			Assert.True(form.IsDisposed);
			// The path is quoted, and the task runs the program with the taskMode argument.
			Assert.StartsWith("ApplicationName=\"" + Application.ExecutablePath + "\"\nParameters=taskMode\n", saved.Replace("\r", ""));
			Assert.Contains("User=alice", saved);
			// The task file records the user but never the password.
			Assert.DoesNotContain("secret", saved);
			// The timer value 3 becomes the trigger's day interval.
			Assert.Contains(new[] { before, after }, now => saved.Contains("Daily=" + now.Hour + ":" + now.Minute.ToString("00") + " every 3 days"));
		}

		[Fact]
		public void OnEachSessionInitSetsAndRemovesTheRunValue()
		{
			FormFortunes form = Start();
			string run = "HKEY_CURRENT_USER\\Software\\Microsoft\\Windows\\CurrentVersion\\Run";
			Check(form, "ckbOnEachSession", true);
			// Checking the box writes a Run value holding the quoted exe path; clearing it deletes
			// the value, which GetValue then reports as null.
			Assert.Equal("\"" + Application.ExecutablePath + "\"", Registry.GetValue(run, "zxFortunes", null));
			Check(form, "ckbOnEachSession", false);
			Assert.Null(Registry.GetValue(run, "zxFortunes", null));
		}

		[Fact]
		public void AboutOpensTheAboutDialog()
		{
			FormFortunes form = Start();
			string title = null;
			Answer<FormAbout>(delegate(FormAbout about)
			{
				title = about.Text;
				Click(about, "btnOK");
			});
			Click(form, "btnAbout");
			Assert.Equal("About zxFortunes", title);
		}
	}
}
