/* Stand-in for Windows' Kernel32.dll: the two high-resolution counter calls that Win32.HiPerfTimer makes,
   from the machine's monotonic clock, counted in nanoseconds. */
#include <time.h>

int QueryPerformanceCounter(long long *pCount)
{
	struct timespec now;
	clock_gettime(CLOCK_MONOTONIC, &now);
	*pCount = (long long)now.tv_sec * 1000000000LL + now.tv_nsec;
	return 1;
}

int QueryPerformanceFrequency(long long *pFrequency)
{
	*pFrequency = 1000000000LL;
	return 1;
}
