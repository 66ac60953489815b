using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;

namespace TELVORIX.PaveIR.PPM.SDK {
	/// <summary>
	/// As stopwatches are the tool that is to be used for high precision timing. 
	/// Thereby we should use the stopwatch also to steer the ActivityTimeTracker class that is there for tracking the timestamps and thereby durations of time that a paver 
	/// has spent in a specific kind of activity. 
	/// </summary>
	public class ActivityTimeTracker {
		private readonly Stopwatch _totalProcessStopwatch = new Stopwatch();
		/// <summary>
		/// Keys are activity names and values are accumulated milliseconds. A name gets an entry
		/// only once a span has been credited to it.
		/// </summary>
		private readonly Dictionary<string, long> _elapsedActivityTimes = new Dictionary<string, long>();
		private string _currentActivity;
		private long _timeOfLastActivity;

		/// <summary>
		/// Starts the total time tracking process. 
		/// </summary>
		/// <param name="activity">The activity which is to be assigned the measured timespan. If null, then the last activity will be assigned the time span</param>
		public void Start(string activity = null) {
			// _timeOfLastActivity is not reset here. On a first Start the first span is measured
			// from stopwatch zero.
			_currentActivity = activity;
			_totalProcessStopwatch.Start();
		}

		/// <summary>
		/// Selects the activity to which the timespan since the last activity selection shall be assigned.
		/// </summary>
		/// <param name="activity">Activity.</param>
		public void SelectActivity(string activity)
		{
			// The span since the last selection is credited to the activity that was current, not
			// the new one. Example: select "A" at 100 ms, then "B" at 350 ms, and A gains 250 ms.
			var currentTime = _totalProcessStopwatch.ElapsedMilliseconds;
			if (_currentActivity != null)
			{
				var timeSpan = currentTime - _timeOfLastActivity;
				long accumulatedTime = 0;
				if (_elapsedActivityTimes.ContainsKey(_currentActivity))
				{
					accumulatedTime = _elapsedActivityTimes[_currentActivity];
				}

				_elapsedActivityTimes[_currentActivity] = accumulatedTime + timeSpan;
			}
			_currentActivity = activity;
			_timeOfLastActivity = currentTime;
		}

		/// <summary>
		/// Stops the recording and assigns the last timespan to the current activity, if any has been selected.
		/// </summary>
		public void Stop() {
			// Passing null credits the final span and leaves no current activity, so a later
			// selection adds nothing to it.
			SelectActivity(null);
            _totalProcessStopwatch.Stop();
		}

        /// <summary>
        /// Creates a string form visualising the durations per activity and in total.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
	        _elapsedActivityTimes.ToList().ForEach(entry => { sb.AppendFormat("{0}: {1}ms",entry.Key, entry.Value).AppendLine();});
	        // Total also covers time with no activity selected, so it can exceed the sum of the
	        // entries.
	        sb.AppendFormat("Total: {0}ms", _totalProcessStopwatch.ElapsedMilliseconds).AppendLine();
            return sb.ToString();
        }
    }
}
