/*
 * Tests how Apply indexes fortune files and how quotes are drawn from them. The index is read back
 * as ints from files/fortunes.idx, and quotes from the main window's text box.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace zxFortunes.Tests
{
	public class FortuneTests : ProgramFiles
	{
		private static readonly string[] Quotes = { "First quote here", "Second quote,\r\non two lines", "Third quote here", "Fourth quote here" };

		/// <summary>
		/// Lets CR LF and LF quotes, and surrounding blank lines, compare equal.
		/// </summary>
		private static string Normal(string text)
		{
			return text.Replace("\r\n", "\n").Trim();
		}

		/// <summary>
		/// Each four bytes of the index become one int, in machine byte order.
		/// </summary>
		private static int[] Index()
		{
			byte[] bytes = File.ReadAllBytes(Path.Combine(Files, "fortunes.idx"));
			int[] index = new int[bytes.Length / 4];
			Buffer.BlockCopy(bytes, 0, index, 0, bytes.Length);
			return index;
		}

		[Fact]
		public void ApplyRebuildsTheIndexAndCopiesOrMixesTheFiles()
		{
			string a = Fortunes("a.txt", "Alpha quote one", "Alpha quote two");
			string b = Fortunes("b.txt", "Beta quote one");
			string both = File.ReadAllText(a) + File.ReadAllText(b);
			FormFortunes form = Start();
			Configure(form, config => config.SetFortuneFiles(new[] { a, b }, false, false, false));
			// One (file, offset) pair a file, then one a '%'.
			Assert.Equal(new[] { 0, 0, 0, 0, 0, 20, 0, 40, 1, 0, 1, 0, 1, 19 }, Index());
			Assert.Equal(5, File.ReadAllBytes(Path.Combine(Files, "fortunes.swd")).Length);

			File.Delete(Cfg);
			form = Start();
			// Copy without mix: b.txt lands unchanged in files/, and with delete off the source a
			// stays.
			Configure(form, config => config.SetFortuneFiles(new[] { a, b }, false, true, false));
			Assert.Equal(File.ReadAllText(b), File.ReadAllText(Path.Combine(Files, "b.txt")));
			Assert.True(File.Exists(a));

			File.Delete(Cfg);
			form = Start();
			// Mixed, all pairs point at file 0 and b's offsets move by a's 43 bytes: 0 + 43 and 19
			// + 43.
			Configure(form, config => config.SetFortuneFiles(new[] { a, b }, true, true, true));
			Assert.Equal(both, File.ReadAllText(Path.Combine(Files, "fortunes.fff")));
			Assert.Equal(new[] { 0, 0, 0, 0, 0, 20, 0, 40, 0, 43, 0, 62 }, Index());
			Assert.False(File.Exists(a) || File.Exists(b));

			// A missing file stops the mix, but what was mixed before it is kept.
			string c = Fortunes("c.txt", "Gamma quote one"), cText = File.ReadAllText(c), missing = Path.Combine(Dir, "missing.txt");
			File.Delete(Cfg);
			form = Start();
			// The missing file's exception comes out through the Apply click.
			Assert.Throws<FileNotFoundException>(() => Configure(form, config => config.SetFortuneFiles(new[] { c, missing }, true, true, true)));
			Assert.Equal(cText, File.ReadAllText(Path.Combine(Files, "fortunes.fff")));
		}

		[Fact]
		public void GetOneShowsOneQuoteOfTheFile()
		{
			string file = Fortunes("f.txt", Quotes);
			FormFortunes form = Start();
			Configure(form, config => config.SetFortuneFiles(new[] { file }, false, false, false));
			// Cleared so the text checked can only come from the click.
			Find<System.Windows.Forms.RichTextBox>(form, "richTextBox").Text = "";
			Click(form, "btnGetFortune");
			Assert.Contains(Normal(Quote(form)), Array.ConvertAll(Quotes, Normal));
			Assert.True(form.Visible);

			// Plain LF line ends, even after blank lines, come out whole as CR LF.
			File.WriteAllText(file, "%\n\n\nFirst line here\nsecond line\n%\n");
			// An empty edit re-applies, rebuilding the index of the rewritten file; the quote
			// checked is the one Apply leaves shown.
			Configure(form, config => { });
			Assert.Equal("First line here\r\nsecond line\r\n", Quote(form).TrimStart());
		}

		[Fact]
		public void OnlyOneTimeEachFortuneGivesEveryQuoteBeforeAnyComesAgain()
		{
			string file = Fortunes("f.txt", Quotes);
			FormFortunes form = Start();
			Configure(form, config => config.SetFortuneFiles(new[] { file }, false, false, false));
			HashSet<string> seen = new HashSet<string>();
			// The first pass reads the quote Apply showed, so it makes no click.
			for(int i = 0; i < Quotes.Length * 2; i++)
			{
				if(i > 0)
					Click(form, "btnGetFortune");
				// Once every quote is read the status file starts anew and the draws go on.
				Assert.True(seen.Add(Normal(Quote(form))) || i >= Quotes.Length);
			}
			Assert.Equal(Quotes.Length, seen.Count);
		}
	}
}
