/*
 * Stand-in for the MS Access (Jet SQL) functions that DB.cs calls, as a SQLite loadable
 * extension for the stand-in database: Format(date, 'yyyymmdd' | 'dd/mm/yyyy'),
 * DateDiff('d', a, b) on 'dd/mm/yyyy' strings, Len(s) and Round(x, n) as Jet does them.
 * Dates are stored as 'YYYY-MM-DD'. Built by stubs/start.sh and test.sh:
 *   gcc -shared -fPIC -o stubs/jet.so stubs/jet.c
 */
#include <stdio.h>
#include <string.h>
#include <math.h>
#include <sqlite3ext.h>
SQLITE_EXTENSION_INIT1

/* Days since 1970-01-01 of a date of the proleptic Gregorian calendar. */
static long days_from_civil(long y, long m, long d)
{
    y -= m <= 2;
    long era = (y >= 0 ? y : y - 399) / 400;
    long yoe = y - era * 400;
    long doy = (153 * (m + (m > 2 ? -3 : 9)) + 2) / 5 + d - 1;
    long doe = yoe * 365 + yoe / 4 - yoe / 100 + doy;
    return era * 146097 + doe - 719468;
}

/* Format(date, fmt): the tokens yyyy, mm and dd; any other character is copied. */
static void jet_format(sqlite3_context *ctx, int argc, sqlite3_value **argv)
{
    const char *date = (const char *)sqlite3_value_text(argv[0]);
    const char *fmt = (const char *)sqlite3_value_text(argv[1]);
    int y, m, d;
    char out[256];
    size_t n = 0;

    if (!date || !fmt || sscanf(date, "%d-%d-%d", &y, &m, &d) != 3) {
        sqlite3_result_null(ctx);
        return;
    }
    while (*fmt && n < sizeof(out) - 8) {
        if (strncmp(fmt, "yyyy", 4) == 0) {
            n += sprintf(out + n, "%04d", y);
            fmt += 4;
        } else if (strncmp(fmt, "mm", 2) == 0) {
            n += sprintf(out + n, "%02d", m);
            fmt += 2;
        } else if (strncmp(fmt, "dd", 2) == 0) {
            n += sprintf(out + n, "%02d", d);
            fmt += 2;
        } else {
            out[n++] = *fmt++;
        }
    }
    sqlite3_result_text(ctx, out, (int)n, SQLITE_TRANSIENT);
}

/* DateDiff('d', a, b): the days from a to b, both 'dd/mm/yyyy'. It is given as a real,
 * so that a division of it is Jet's '/', which never truncates. */
static void jet_datediff(sqlite3_context *ctx, int argc, sqlite3_value **argv)
{
    const char *interval = (const char *)sqlite3_value_text(argv[0]);
    const char *a = (const char *)sqlite3_value_text(argv[1]);
    const char *b = (const char *)sqlite3_value_text(argv[2]);
    int ad, am, ay, bd, bm, by;

    if (!interval || !a || !b || sscanf(a, "%d/%d/%d", &ad, &am, &ay) != 3 ||
        sscanf(b, "%d/%d/%d", &bd, &bm, &by) != 3) {
        sqlite3_result_null(ctx);
        return;
    }
    if (strcmp(interval, "d") != 0) {
        sqlite3_result_error(ctx, "DateDiff: only the interval 'd' is supported", -1);
        return;
    }
    sqlite3_result_double(ctx, (double)(days_from_civil(by, bm, bd) - days_from_civil(ay, am, ad)));
}

/* Len(s): the number of characters of s. */
static void jet_len(sqlite3_context *ctx, int argc, sqlite3_value **argv)
{
    const unsigned char *s = sqlite3_value_text(argv[0]);
    sqlite3_int64 n = 0;

    if (!s) {
        sqlite3_result_null(ctx);
        return;
    }
    for (; *s; s++)
        if ((*s & 0xC0) != 0x80)
            n++;
    sqlite3_result_int64(ctx, n);
}

/* Round(x, n): halves to the even digit; with n = 0 the result is an integer. */
static void jet_round(sqlite3_context *ctx, int argc, sqlite3_value **argv)
{
    if (sqlite3_value_type(argv[0]) == SQLITE_NULL) {
        sqlite3_result_null(ctx);
        return;
    }
    double x = sqlite3_value_double(argv[0]);
    int digits = sqlite3_value_int(argv[1]);
    double scale = pow(10.0, digits);
    double r = nearbyint(x * scale);  /* the default rounding mode: to nearest, halves to even */

    if (digits == 0)
        sqlite3_result_int64(ctx, (sqlite3_int64)r);
    else
        sqlite3_result_double(ctx, r / scale);
}

int sqlite3_jet_init(sqlite3 *db, char **err, const sqlite3_api_routines *api)
{
    SQLITE_EXTENSION_INIT2(api);
    int flags = SQLITE_UTF8 | SQLITE_DETERMINISTIC;
    int rc = sqlite3_create_function(db, "format", 2, flags, 0, jet_format, 0, 0);
    if (rc == SQLITE_OK)
        rc = sqlite3_create_function(db, "datediff", 3, flags, 0, jet_datediff, 0, 0);
    if (rc == SQLITE_OK)
        rc = sqlite3_create_function(db, "len", 1, flags, 0, jet_len, 0, 0);
    if (rc == SQLITE_OK)
        rc = sqlite3_create_function(db, "round", 2, flags, 0, jet_round, 0, 0);
    return rc;
}
