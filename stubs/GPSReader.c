/*
 * Stand-in for the vendor's GPSReader.dll, which exists only as a Windows binary. It reads a
 * dash-camera video file and collects the valid NMEA $GPRMC fixes embedded in it, in file order.
 * Build: gcc -shared -fPIC -O2 -o libGPSReader.so stubs/GPSReader.c
 * Called from C# as ES_GR_GetGPSInfos(string path, IntPtr pInfo, ref int count).
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef struct {
    int year, month, day, hour, minute, second;
    char ns;        /* 'N' or 'S' */
    char ew;        /* 'E' or 'W' */
    double lat;     /* degrees, positive; the sign is in ns */
    double lon;     /* degrees, positive; the sign is in ew */
    double speed;   /* km/h */
    double x, y, z; /* g, stay 0: NMEA has no G-sensor */
} ES_GR_GPSInfo;    /* 80 bytes */

#define ES_GR_MAX_INFOS 3600   /* an hour at one fix a second */

typedef struct {
    ES_GR_GPSInfo infos[ES_GR_MAX_INFOS];
} ES_GR_GPSInfos;

#define MAX_SENTENCE 120   /* NMEA allows 82 characters; some room for longer fields */
#define MAX_FIELDS 20
#define CHUNK (1 << 20)

#if defined(_WIN32)
#define EXPORT __declspec(dllexport)
#else
#define EXPORT __attribute__((visibility("default")))
#endif

static int is_digit(char c)
{
    return c >= '0' && c <= '9';
}

static int hex_value(char c)
{
    if (c >= '0' && c <= '9')
        return c - '0';
    if (c >= 'A' && c <= 'F')
        return c - 'A' + 10;
    if (c >= 'a' && c <= 'f')
        return c - 'a' + 10;
    return -1;
}

/* Parses "123.456" (digits, at most one point, at least one digit); no locale involved. */
static int parse_decimal(const char *s, double *out)
{
    double value = 0, scale = 1;
    int digits = 0, point = 0;
    for (; *s; s++) {
        if (is_digit(*s)) {
            if (point) {
                scale /= 10;
                value += (*s - '0') * scale;
            } else {
                value = value * 10 + (*s - '0');
            }
            digits++;
        } else if (*s == '.' && !point) {
            point = 1;
        } else {
            return 0;
        }
    }
    if (digits == 0)
        return 0;
    *out = value;
    return 1;
}

/* Whether s starts with six digits. */
static int six_digits(const char *s)
{
    int i;
    for (i = 0; i < 6; i++)
        if (!is_digit(s[i]))
            return 0;
    return 1;
}

/* Two digits at s as a number. */
static int two_digits(const char *s)
{
    return (s[0] - '0') * 10 + (s[1] - '0');
}

/* "ddmm.mmmm" or "dddmm.mmmm" to degrees; deg_digits (2 or 3) is the most degree digits. */
static int parse_coordinate(const char *s, int deg_digits, double max, double *out)
{
    const char *point = strchr(s, '.');
    size_t whole = point ? (size_t)(point - s) : strlen(s);
    double value, degrees, minutes;
    if (whole < 3 || whole > (size_t)deg_digits + 2 || !parse_decimal(s, &value))
        return 0;
    degrees = (double)(long)(value / 100);
    minutes = value - degrees * 100;
    if (minutes >= 60)
        return 0;
    *out = degrees + minutes / 60;
    return *out <= max;
}

/*
 * Parses one sentence "$GPRMC,...[*CS]" (NUL-terminated, no line end) into info.
 * Returns 1 for a valid ('A') fix, 0 for anything else.
 */
static int parse_rmc(char *sentence, ES_GR_GPSInfo *info)
{
    char *fields[MAX_FIELDS];
    int n = 0;
    char *p, *star;
    double speed = 0;

    if (strncmp(sentence, "$GPRMC,", 7) != 0)
        return 0;

    star = strchr(sentence, '*');
    if (star) {
        int hi = hex_value(star[1]);
        int lo = hi < 0 ? -1 : hex_value(star[2]);
        unsigned char sum = 0;
        if (lo < 0)
            return 0;
        for (p = sentence + 1; p < star; p++)
            sum ^= (unsigned char)*p;
        if (sum != (unsigned char)(hi * 16 + lo))
            return 0;
        *star = '\0';
    }

    p = sentence;
    fields[n++] = p;
    while ((p = strchr(p, ',')) != NULL && n < MAX_FIELDS) {
        *p++ = '\0';
        fields[n++] = p;
    }
    if (n < 10)
        return 0;

    /* 1 time hhmmss.ss, 2 status, 3 lat, 4 N/S, 5 lon, 6 E/W, 7 knots, 8 course, 9 ddmmyy */
    memset(info, 0, sizeof(*info));

    p = fields[1];
    if (!six_digits(p) || (p[6] != '\0' && p[6] != '.'))
        return 0;
    info->hour = two_digits(p);
    info->minute = two_digits(p + 2);
    info->second = two_digits(p + 4);
    if (info->hour > 23 || info->minute > 59 || info->second > 59)
        return 0;

    if (strcmp(fields[2], "A") != 0)
        return 0;

    if (!parse_coordinate(fields[3], 2, 90, &info->lat))
        return 0;
    if (strcmp(fields[4], "N") != 0 && strcmp(fields[4], "S") != 0)
        return 0;
    info->ns = fields[4][0];

    if (!parse_coordinate(fields[5], 3, 180, &info->lon))
        return 0;
    if (strcmp(fields[6], "E") != 0 && strcmp(fields[6], "W") != 0)
        return 0;
    info->ew = fields[6][0];

    if (fields[7][0] != '\0' && !parse_decimal(fields[7], &speed))
        return 0;
    info->speed = speed * 1.852;

    p = fields[9];
    if (!six_digits(p) || p[6] != '\0')
        return 0;
    info->day = two_digits(p);
    info->month = two_digits(p + 2);
    info->year = 2000 + two_digits(p + 4);
    if (info->day < 1 || info->day > 31 || info->month < 1 || info->month > 12)
        return 0;

    return 1;
}

/* Stores the sentence's fix at infos[index] when it is a valid one; returns 1 if stored. */
static int take_sentence(char *sentence, ES_GR_GPSInfos *pInfo, int index)
{
    ES_GR_GPSInfo info;
    if (!parse_rmc(sentence, &info))
        return 0;
    pInfo->infos[index] = info;
    return 1;
}

EXPORT void ES_GR_GetGPSInfos(const char *path, ES_GR_GPSInfos *pInfo, int *count)
{
    unsigned char *chunk;
    char sentence[MAX_SENTENCE + 1];
    int length = -1;   /* -1: not inside a sentence */
    int found = 0;
    size_t got, i;
    FILE *f;

    if (count == NULL)
        return;
    *count = 0;
    if (path == NULL || pInfo == NULL)
        return;
    f = fopen(path, "rb");
    if (f == NULL)
        return;
    chunk = malloc(CHUNK);
    if (chunk == NULL) {
        fclose(f);
        return;
    }

    /*
     * A sentence starts at '$' and ends at a line end, at any other control or non-ASCII byte,
     * at the next '$', at the end of the file, or when it grows too long to be NMEA.
     */
    while (found < ES_GR_MAX_INFOS && (got = fread(chunk, 1, CHUNK, f)) > 0) {
        for (i = 0; i < got && found < ES_GR_MAX_INFOS; i++) {
            unsigned char c = chunk[i];
            int printable = c >= 0x20 && c < 0x7f;
            if (length >= 0 && (c == '$' || !printable || length == MAX_SENTENCE)) {
                sentence[length] = '\0';
                found += take_sentence(sentence, pInfo, found);
                length = -1;
            }
            if (c == '$')
                length = 0;
            if (length >= 0 && printable)
                sentence[length++] = (char)c;
        }
    }
    if (length >= 0 && found < ES_GR_MAX_INFOS) {
        sentence[length] = '\0';
        found += take_sentence(sentence, pInfo, found);
    }
    free(chunk);
    fclose(f);
    *count = found;
}
