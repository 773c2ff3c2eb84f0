/*
 * Drives FormConfig directly, without the main window: the Files tab's reordering, deleting and
 * chained options, and the e-mail and Extras setters read back through their getters.
 */
using System;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace zxFortunes.Tests
{
	public class ConfigTests : ProgramFiles
	{
		private static string[] FileList(FormConfig config, out bool mix, out bool copy, out bool delete)
		{
			int count = 0;
			mix = copy = delete = false;
			return config.GetFortuneFiles(ref count, ref mix, ref copy, ref delete);
		}

		[Fact]
		public void FilesTabReordersDeletesAndChainsItsOptions()
		{
			FormConfig config = new FormConfig();
			config.Show();
			Assert.Equal(new[] { "Files", "e-mail", "Extras" },
				Array.ConvertAll(new[] { "tabPageFiles", "tabPageEmail", "tabPageExtras" }, n => Find<TabPage>(config, n).Text));
			bool mix, copy, delete;
			// The flags are mix, copy and delete; mix without copy leaves the mix box disabled.
			config.SetFortuneFiles(new[] { "a", "b", "c" }, true, false, false);
			Assert.False(Find<CheckBox>(config, "ckbMix").Enabled);
			ListBox list = Find<ListBox>(config, "lbFiles");
			list.SelectedIndex = 2;
			// Up on the last entry: a, b, c becomes a, c, b.
			Click(config, "btnUp");
			Assert.Equal(new[] { "a", "c", "b" }, FileList(config, out mix, out copy, out delete));
			list.SelectedIndex = 0;
			// Down on the first gives c, a, b, and the selection follows the moved entry, so the
			// context-menu delete below removes a.
			Click(config, "btnDown");
			Assert.Equal(new[] { "c", "a", "b" }, FileList(config, out mix, out copy, out delete));
			// Delete from the list's context menu.
			list.ContextMenu.MenuItems[1].PerformClick();
			Assert.Equal(new[] { "c", "b" }, FileList(config, out mix, out copy, out delete));

			// Copy enables mix and delete; clearing mix disables delete, and the list then reports
			// copy only.
			Check(config, "ckbCopy", true);
			Assert.True(Find<CheckBox>(config, "ckbMix").Enabled && Find<CheckBox>(config, "ckbDelete").Enabled);
			Check(config, "ckbMix", false);
			Assert.False(Find<CheckBox>(config, "ckbDelete").Enabled);
			FileList(config, out mix, out copy, out delete);
			Assert.True(copy && !mix && !delete);

			// No rebuild is asked while the no-rebuild box is checked, as it is by default.
			Assert.False(config.RebuildIndex());
			Check(config, "m_ckbNoRebuildIndex", false);
			Assert.True(config.RebuildIndex());
		}

		[Fact]
		public void EmailAndExtrasTabsGiveBackWhatWasSet()
		{
			FormConfig config = new FormConfig();
			foreach(Encoding e in new[] { Encoding.ASCII, Encoding.UTF8, Encoding.UTF7, Encoding.Unicode })
			{
				config.SetEmailFileEncoding(e);
				// Same rather than Equal: the getter must return the very instance that was set.
				Assert.Same(e, config.GetEmailFileEncoding());
			}
			bool timer = false, tooltip = false, onlyOne = false;
			int minutes = 0;
			HowToClose howClose = HowToClose.CloseToQuit;
			foreach(HowToClose style in new[] { HowToClose.CloseToProgramTask, HowToClose.CloseToIconbox, HowToClose.CloseToMinimize, HowToClose.CloseToQuit })
			{
				config.SetTimerPanel(true, false, style, 5, true);
				// Only the scheduled-task style counts in days; ending with CloseToQuit checks
				// that the label switches back to minutes.
				Assert.Equal(style == HowToClose.CloseToProgramTask ? "days" : "minutes", Find<Label>(config, "lblTimerUnit").Text);
				config.GetTimerPanel(ref timer, ref tooltip, ref howClose, ref minutes, ref onlyOne);
				Assert.Equal(style, howClose);
			}
		}
	}
}
