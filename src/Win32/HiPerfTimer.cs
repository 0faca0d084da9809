/*
 * Measures elapsed time in seconds with the Windows performance counter. The constructor reads the
 * counter frequency and throws Win32Exception if it is unavailable. Start records the counter, and
 * Duration reads it again and divides the tick difference by the frequency.
 */
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace Win32
{
class HiPerfTimer
{
    // Import the QueryPerformanceCounter() function
    [DllImport("Kernel32.dll")]
    private static extern bool QueryPerformanceCounter(out long lpPerformanceCount);

    //imports the QueryPerformanceFrequency 
    [DllImport("Kernel32.dll")]
    private static extern bool QueryPerformanceFrequency(out long lpFrequency);

    private long startTime, stopTime;
    private long freq;

    // Constructor 
    public HiPerfTimer()
    {
        startTime = 0;
        stopTime = 0;

        if (QueryPerformanceFrequency(out freq) == false)
        {
            // high-performance counter not supported 
            throw new Win32Exception();
        }
    }

    public void Start()
    {
        // lets do the waiting threads there work 
        System.Threading.Thread.Sleep(0);

        QueryPerformanceCounter(out startTime);
    }


    public void Stop()
    {
        QueryPerformanceCounter(out stopTime);
    }


    public double Duration
    {
        get
        {
            // Reading Duration overwrites stopTime, so the value recorded by Stop is replaced and
            // the result always runs up to the moment of reading.
            QueryPerformanceCounter(out stopTime);
            // For example, 3,000,000 ticks at a frequency of 10,000,000 per second gives 0.3 s.
            return (double)(stopTime - startTime) / freq;
        }
    }
}
}
