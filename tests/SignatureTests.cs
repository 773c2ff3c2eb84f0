/*
 * Tests that a drawn quote is written as an e-mail signature between the configured header and
 * footer: to a plain file in a chosen encoding, or to the signature files of two mail programs
 * found through registry keys and ini files made in the temporary folder. Those keys are removed
 * in finally blocks.
 */
using System;
using System.IO;
using System.Text;
using Microsoft.Win32;
using Xunit;

namespace zxFortunes.Tests
{
	public class SignatureTests : ProgramFiles
	{
		/// <summary>
		/// Applies one fortune file with header and footer plus the caller's edits, then turns
		/// signing on and draws a quote.
		/// </summary>
		private FormFortunes StartSigning(Action<FormConfig> edit, params string[] quotes)
		{
			string file = Fortunes("f.txt", quotes);
			FormFortunes form = Start();
			Configure(form, delegate(FormConfig config)
			{
				config.SetFortuneFiles(new[] { file }, false, false, false);
				config.SetHeaderEmail("Header\r\n");
				config.SetFooterEmail("Footer");
				edit(config);
			});
			Check(form, "ckbEmailSign", true);
			Click(form, "btnGetFortune");
			return form;
		}

		[Fact]
		public void GetOneWritesTheSignatureFileInTheChosenEncoding()
		{
			string sign = Path.Combine(Dir, "sign.txt");
			FormFortunes form = Start();
			// With no signature target configured, the signing box starts disabled.
			Assert.False(Find<System.Windows.Forms.CheckBox>(form, "ckbEmailSign").Enabled);
			foreach(Encoding encoding in new[] { Encoding.ASCII, Encoding.UTF8 })
			{
				File.Delete(Cfg);
				form = StartSigning(delegate(FormConfig config)
				{
					config.SetEmailFile(sign);
					config.SetEmailFileEncoding(encoding);
				}, "Un caf\u00e9 s\u00ed, dijo \u00e9l");
				// ASCII would lose the accented vowels, so they are folded to plain letters.
				string quote = encoding == Encoding.ASCII ? "Un cafe si, dijo el" : "Un caf\u00e9 s\u00ed, dijo \u00e9l";
				Assert.Equal(quote, Quote(form).Trim());
				Assert.Equal("Header\r\n" + Quote(form) + "Footer", File.ReadAllText(sign, encoding));
				// The bytes beyond the text are just the preamble: none for ASCII, the byte order
				// mark for UTF-8.
				Assert.Equal(encoding.GetPreamble().Length, File.ReadAllBytes(sign).Length - encoding.GetByteCount("Header\r\n" + Quote(form) + "Footer"));
			}
		}

		[Fact]
		public void OperaStyleSignsEveryAccount()
		{
			Directory.CreateDirectory(Path.Combine(Dir, "profile"));
			// opera6.ini names the folder of accounts.ini, which lists two accounts with a
			// signature file each.
			File.WriteAllText(Path.Combine(Dir, "profile", "opera6.ini"), "[Mail]\r\nMail Root Directory=" + Dir + "\r\n");
			File.WriteAllText(Path.Combine(Dir, "accounts.ini"), "[Account1]\r\nSignature File=" + Dir + "/one.sig\r\n[Account2]\r\nSignature File=" + Dir + "/two.sig\r\n");
			RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\Opera Software");
			key.SetValue("Last Directory3", Dir);
			try
			{
				FormFortunes form = StartSigning(config => config.SetOperaStyle(true), "Opera quote here");
				// Both files get the same UTF-16 text.
				Assert.Equal("Header\r\n" + Quote(form) + "Footer", File.ReadAllText(Path.Combine(Dir, "one.sig"), Encoding.Unicode));
				Assert.Equal(File.ReadAllText(Path.Combine(Dir, "one.sig")), File.ReadAllText(Path.Combine(Dir, "two.sig")));
			}
			finally
			{
				Registry.CurrentUser.DeleteSubKeyTree("Software\\Opera Software");
			}
		}

		[Fact]
		public void MesNewsStyleCodesLineEnds()
		{
			Directory.CreateDirectory(Path.Combine(Dir, "Config"));
			string sign = Path.Combine(Dir, "Config", "Signatures.arn");
			File.WriteAllText(sign, "");
			// The data ini and the news client's open command both point into the temporary
			// folder, where Config/Signatures.arn already exists.
			File.WriteAllText(Path.Combine(Dir, "MesNews2_data.ini"), "[Data]\r\nEmplacementData=" + Dir + "\r\n");
			RegistryKey key = Registry.LocalMachine.CreateSubKey("Software\\Clients\\News\\Mesnews\\Shell\\Open\\command");
			key.SetValue(null, "\"" + Path.Combine(Dir, "mesnews.exe") + "\"");
			try
			{
				FormFortunes form = StartSigning(config => config.SetMesNewsMail(true), "MesNews quote\r\non two lines");
				string quote = Quote(form).Replace("\r", "\u0002").Replace("\n", "\u0001");
				Assert.Equal("#DEBUT#Header\u0002\u0001\r\n" + quote + "\u0002\u0001Footer", File.ReadAllText(sign, Encoding.GetEncoding(1252)));
				Assert.Contains("MesNews quote\u0002\u0001on two lines", quote);
			}
			finally
			{
				Registry.LocalMachine.DeleteSubKeyTree("Software\\Clients\\News\\Mesnews");
			}
		}
	}
}
