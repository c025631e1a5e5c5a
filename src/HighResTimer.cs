/*
 * Measures the elapsed time between a Start and a Stop call using the Windows performance counter,
 * read through kernel32 calls. The counter frequency is fetched in the constructor into a static
 * field shared by all instances, and it converts tick differences into seconds. Duration then
 * reports the result in milliseconds. Calls must alternate as Start, Stop, then Duration.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace AlmeNia
{
    public class HighResTimer
    {
        [DllImport("kernel32.dll")]
        extern static bool QueryPerformanceCounter(out long lpPerformanceCount);

        [DllImport("kernel32.dll")]
        extern static bool QueryPerformanceFrequency(out long lpPerformanceFreq);

        static long freq;
        long startTime;
        long endTime;
        double duration;
        bool timerStarted = false;

        public HighResTimer()
        {
            if (!QueryPerformanceFrequency(out freq))
                throw new Win32Exception();
        }

        public void Start()
        {
            if (timerStarted)
                throw new ApplicationException("Cant' start, already started");
            timerStarted = true;
            QueryPerformanceCounter(out startTime);
        }

        public void Stop()
        {
            QueryPerformanceCounter(out endTime);
            if (!timerStarted)
                throw new ApplicationException("Cant' start, already started");

            // Ticks divided by ticks per second gives seconds; for example 3,000,000 ticks at a
            // frequency of 10,000,000 give 0.3 s, which Duration reports as 300 ms.
            duration = (double)(endTime - startTime) / (double)freq;
            timerStarted = false;
        }

        /// <summary>Milliseconds (fractional) from Start() to Stop().</summary>
        public double Duration
        {
            get
            {
                if (timerStarted)
                    throw new ApplicationException("Must call Stop() first");

                return duration*1000.0;
            }
        }
    }
}
