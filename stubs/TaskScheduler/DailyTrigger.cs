// Stand-in for the Windows Task Scheduler: a start time each day, repeated every DaysInterval days.
namespace TaskScheduler
{
	public class DailyTrigger
	{
		public readonly short Hour;
		public readonly short Minutes;
		public readonly short DaysInterval;

		public DailyTrigger(short hour, short minutes, short daysInterval)
		{
			Hour = hour;
			Minutes = minutes;
			DaysInterval = daysInterval;
		}
	}
}
