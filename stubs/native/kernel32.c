/*
 * Stand-in for kernel32.dll's SetLocalTime, which FormMain calls to set the clock. It never
 * touches this machine's clock: it prints the time it was given on standard error and reports
 * success. Mono maps kernel32.dll to the runtime itself, so this library is given with LD_PRELOAD.
 */
#include <stdio.h>

typedef struct
{
    unsigned short wYear;
    unsigned short wMonth;
    unsigned short wDayOfWeek;
    unsigned short wDay;
    unsigned short wHour;
    unsigned short wMinute;
    unsigned short wSecond;
    unsigned short wMilliseconds;
} SYSTEMTIME;

int SetLocalTime(const SYSTEMTIME *st)
{
    fprintf(stderr, "SetLocalTime: %04u-%02u-%02u %02u:%02u:%02u.%03u\n",
        st->wYear, st->wMonth, st->wDay, st->wHour, st->wMinute, st->wSecond, st->wMilliseconds);
    return 1;
}
