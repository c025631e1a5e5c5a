/* Stand-in for the two kernel32.dll timer calls HighResTimer.cs makes (QueryPerformanceCounter and
   QueryPerformanceFrequency), which Mono does not have on Linux. App.config maps them here; the counter
   is CLOCK_MONOTONIC in nanoseconds, so the frequency is 1e9. */
#include <time.h>

int QueryPerformanceCounter(long long *count)
{
    struct timespec now;
    if (clock_gettime(CLOCK_MONOTONIC, &now) != 0)
        return 0;
    *count = (long long)now.tv_sec * 1000000000LL + now.tv_nsec;
    return 1;
}

int QueryPerformanceFrequency(long long *frequency)
{
    *frequency = 1000000000LL;
    return 1;
}
