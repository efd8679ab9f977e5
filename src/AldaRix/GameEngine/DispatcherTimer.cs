using System;

namespace AldaRix.GameEngine
{
    /// <summary>
    /// A named timer that raises Tick every Interval while started. It is ticked once a frame by
    /// DispatcherTimerDriver; Tick gets the timer itself as the sender.
    /// </summary>
    public class DispatcherTimer
    {
        private double m_Elapsed;
        private bool m_Enabled;

        public DispatcherTimerEventHandler Tick;

        public DispatcherTimer(string name)
        {
            Name = name;
            DispatcherTimerDriver.Add(this);
        }

        public string Name { get; private set; }

        public TimeSpan Interval { get; set; }

        public void Start()
        {
            m_Elapsed = 0;
            m_Enabled = true;
        }

        public void Stop()
        {
            m_Enabled = false;
        }

        public void Dispose()
        {
            Stop();
            DispatcherTimerDriver.Remove(this);
        }

        internal void Update(double deltaSeconds)
        {
            if (!m_Enabled)
            {
                return;
            }
            m_Elapsed += deltaSeconds;
            if (m_Elapsed < Interval.TotalSeconds)
            {
                return;
            }
            m_Elapsed = 0;
            if (Tick != null)
            {
                Tick(this, EventArgs.Empty);
            }
        }
    }
}
