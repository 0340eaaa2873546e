using System.Diagnostics;

namespace Win32
{
    /// <summary>
    /// Times one stretch of work: Duration is the seconds from the last Start to the last Stop.
    /// </summary>
    public class HiPerfTimer
    {
        private Stopwatch m_stopwatch = new Stopwatch();

        public void Start()
        {
            m_stopwatch.Restart();
        }

        public void Stop()
        {
            m_stopwatch.Stop();
        }

        public double Duration
        {
            get { return m_stopwatch.Elapsed.TotalSeconds; }
        }
    }
}
