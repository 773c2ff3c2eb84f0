// Stand-in for the Windows Task Scheduler: each task is a text file in one tasks folder under the
// user's application data.
using System;
using System.IO;

namespace TaskScheduler
{
	public class ScheduledTasks : IDisposable
	{
		private string m_folder;

		public ScheduledTasks()
		{
			m_folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Tasks");
		}

		/// <summary>
		/// The task of that name, or null when there is none.
		/// </summary>
		public Task OpenTask(string name)
		{
			string file = FileOf(name);
			return File.Exists(file) ? new Task(file) : null;
		}

		public void DeleteTask(string name)
		{
			File.Delete(FileOf(name));
		}

		public Task CreateTask(string name)
		{
			return new Task(FileOf(name));
		}

		public void Dispose()
		{
			// Nothing is held open between calls.
		}

		private string FileOf(string name)
		{
			return Path.Combine(m_folder, name + ".job");
		}
	}
}
