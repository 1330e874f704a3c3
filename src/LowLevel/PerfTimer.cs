using System;
using System.Runtime.InteropServices;		// Needed for DLLImports...

namespace LowLevel
{
	/// <summary>
	/// Measures elapsed milliseconds since Start using the high-resolution counter.
	/// </summary>
	public class PerfTimer
	{
		//............................................................
		//	Win32 APIs for Performance Query.

		[DllImport("coredll.dll", EntryPoint="QueryPerformanceCounter")]
		private static extern int QueryPerformanceCounter(ref long perfCounter);

		[DllImport("coredll.dll", EntryPoint="QueryPerformanceFrequency")]
		private static extern int QueryPerformanceFrequency(ref long frequency);

		//............................................................
		//	Variables...

		static long m_frequency;
		private long m_start;

		//............................................................
		//	Static Constructor...

		static PerfTimer()
		{
			// A zero return means the query failed; throwing here leaves the whole type unusable.
			if(QueryPerformanceFrequency(ref m_frequency) == 0)
				throw new ApplicationException();
			// Integer division, so 3,579,545 counts per second becomes 3579 per millisecond and
			// the remainder is dropped.
			m_frequency /= 1000;		// Changing from: "counts per second" to: "counts / millisecond"
		}

		//............................................................
		//	Methods...

		public void Start()
		{
			// Start the clock...
			if(QueryPerformanceCounter(ref m_start) == 0)
				throw new ApplicationException();
		}

		/// <summary>
		/// Call Start first; m_start is never reset here, so Stop and Time both measure from the
		/// last Start.
		/// </summary>
		public long Stop()
		{
			long end = 0;
			// Get finish count...
			if(QueryPerformanceCounter(ref end) == 0)
				throw new ApplicationException();	

			// Return time taken, in milliseconds...
			return ((end-m_start) / m_frequency);
		}

		public long Time()
		// Return time taken, in milliseconds...
		{
			long end = 0;
			// Get finish count...
			if(QueryPerformanceCounter(ref end) == 0)
				throw new ApplicationException();	

			// Return time taken, in milliseconds...
			return ((end-m_start) / m_frequency);
		}
	}
}
