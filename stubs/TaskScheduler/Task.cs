// Stand-in for the Windows Task Scheduler: Save writes the task as a text file; the password is
// never stored.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace TaskScheduler
{
	public class Task
	{
		private string m_file;
		private string m_user;

		public string ApplicationName;
		public string Parameters;
		public string Comment;
		public int IdleWaitMinutes;
		public ProcessPriorityClass Priority = ProcessPriorityClass.Normal;
		public List<DailyTrigger> Triggers = new List<DailyTrigger>();

		internal Task(string file)
		{
			m_file = file;
		}

		public void SetAccountInformation(string user, string password)
		{
			m_user = user;
		}

		public void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(m_file));
			StreamWriter sw = new StreamWriter(m_file, false);
			sw.WriteLine("ApplicationName=" + ApplicationName);
			sw.WriteLine("Parameters=" + Parameters);
			sw.WriteLine("Comment=" + Comment);
			sw.WriteLine("User=" + m_user);
			sw.WriteLine("Priority=" + Priority);
			foreach(DailyTrigger trigger in Triggers)
				sw.WriteLine("Daily=" + trigger.Hour + ":" + trigger.Minutes.ToString("00") + " every " + trigger.DaysInterval + " days");
			sw.Close();
		}

		public void Close()
		{
			// The task file is closed by Save.
		}
	}
}
