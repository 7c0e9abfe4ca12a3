/*
 * Stand-in for SQLite.Interop, the native library of System.Data.SQLite
 * (managed assembly 1.0.115.5, netstandard2.1), built over Debian's libsqlite3.
 *
 * The managed assembly calls "SQLite.Interop.dll" through hashed entry point
 * names; System.Data.SQLite.dll.config (written by build.sh) maps each name
 * either to libsqlite3.so.0 or to the functions below, which are the
 * System.Data.SQLite-specific ones libsqlite3 lacks (*_interop, interop_*,
 * key/rekey, win32_*, modules). Every opened connection also gets the SQL
 * functions the EF6 provider's SQL calls: last_rows_affected(),
 * charindex(needle, haystack [, start]), reverse(s) and TruncateTime(d).
 */
#include <sqlite3.h>
#include <string.h>
#include <stdio.h>

#define API __attribute__((visibility("default")))

/* ---- SQL functions registered on every connection ---- */

/* last_rows_affected(): rows changed by the last INSERT/UPDATE/DELETE. */
static void last_rows_affected(sqlite3_context *ctx, int argc, sqlite3_value **argv)
{
    (void)argc; (void)argv;
    sqlite3_result_int(ctx, sqlite3_changes(sqlite3_context_db_handle(ctx)));
}

/* number of UTF-8 characters in the first n bytes of s */
static int utf8_chars(const unsigned char *s, int n)
{
    int c = 0;
    for (int i = 0; i < n; i++)
        if ((s[i] & 0xC0) != 0x80) c++;
    return c;
}

/* charindex(needle, haystack [, start]): 1-based character position of needle
 * in haystack at or after start (1-based), 0 when absent, NULL on NULL input.
 * Compares exactly (case-sensitive), like System.Data.SQLite's own charindex. */
static void charindex(sqlite3_context *ctx, int argc, sqlite3_value **argv)
{
    if (sqlite3_value_type(argv[0]) == SQLITE_NULL || sqlite3_value_type(argv[1]) == SQLITE_NULL ||
        (argc == 3 && sqlite3_value_type(argv[2]) == SQLITE_NULL)) {
        sqlite3_result_null(ctx);
        return;
    }
    const unsigned char *needle = sqlite3_value_text(argv[0]);
    int nlen = sqlite3_value_bytes(argv[0]);
    const unsigned char *hay = sqlite3_value_text(argv[1]);
    int hlen = sqlite3_value_bytes(argv[1]);
    if (!needle || !hay) { sqlite3_result_null(ctx); return; }
    int start = argc == 3 ? sqlite3_value_int(argv[2]) - 1 : 0; /* characters to skip */
    if (start < 0) start = 0;
    int pos = 0, chars = 0;
    while (pos < hlen && chars < start) {           /* skip start characters */
        pos++;
        while (pos < hlen && (hay[pos] & 0xC0) == 0x80) pos++;
        chars++;
    }
    if (chars < start) { sqlite3_result_int(ctx, 0); return; }
    for (int i = pos; i + nlen <= hlen; i++) {
        if ((hay[i] & 0xC0) == 0x80) continue;
        if (memcmp(hay + i, needle, (size_t)nlen) == 0) {
            sqlite3_result_int(ctx, utf8_chars(hay, i) + 1);
            return;
        }
    }
    sqlite3_result_int(ctx, 0);
}

/* reverse(s): s with its characters in reverse order (EF's EndsWith uses it). */
static void reverse(sqlite3_context *ctx, int argc, sqlite3_value **argv)
{
    (void)argc;
    if (sqlite3_value_type(argv[0]) == SQLITE_NULL) { sqlite3_result_null(ctx); return; }
    const unsigned char *s = sqlite3_value_text(argv[0]);
    int n = sqlite3_value_bytes(argv[0]);
    char *r = sqlite3_malloc(n + 1);
    if (!s || !r) { sqlite3_free(r); sqlite3_result_error_nomem(ctx); return; }
    for (int i = 0; i < n;) {           /* copy each UTF-8 character to the mirrored place */
        int len = 1;
        while (i + len < n && (s[i + len] & 0xC0) == 0x80) len++;
        memcpy(r + n - i - len, s + i, (size_t)len);
        i += len;
    }
    r[n] = 0;
    sqlite3_result_text(ctx, r, n, sqlite3_free);
}

/* TruncateTime(d): EF's DbFunctions.TruncateTime, which the provider passes on
 * as is. Dates are text "yyyy-MM-dd HH:mm:ss[.fffffff]": keeps the date and
 * writes midnight the way System.Data.SQLite writes it. */
static void truncatetime(sqlite3_context *ctx, int argc, sqlite3_value **argv)
{
    (void)argc;
    const char *s = (const char *)sqlite3_value_text(argv[0]);
    if (sqlite3_value_type(argv[0]) == SQLITE_NULL || !s) { sqlite3_result_null(ctx); return; }
    if (strlen(s) < 10) { sqlite3_result_value(ctx, argv[0]); return; }
    char r[20];
    memcpy(r, s, 10);
    memcpy(r + 10, " 00:00:00", 10);
    sqlite3_result_text(ctx, r, 19, SQLITE_TRANSIENT);
}

static void register_functions(sqlite3 *db)
{
    int flags = SQLITE_UTF8 | SQLITE_DETERMINISTIC;
    sqlite3_create_function(db, "last_rows_affected", 0, SQLITE_UTF8, 0, last_rows_affected, 0, 0);
    sqlite3_create_function(db, "charindex", 2, flags, 0, charindex, 0, 0);
    sqlite3_create_function(db, "charindex", 3, flags, 0, charindex, 0, 0);
    sqlite3_create_function(db, "reverse", 1, flags, 0, reverse, 0, 0);
    sqlite3_create_function(db, "TruncateTime", 1, flags, 0, truncatetime, 0, 0);
}

/* ---- connections ---- */

API int sqlite3_open_interop(const char *filename, const char *vfs, int flags, int extFuncs, sqlite3 **ppdb)
{
    (void)extFuncs;
    int rc = sqlite3_open_v2(filename, ppdb, flags, vfs);
    if (rc == SQLITE_OK && *ppdb) register_functions(*ppdb);
    return rc;
}

API int sqlite3_open16_interop(const char *filename, const char *vfs, int flags, int extFuncs, sqlite3 **ppdb)
{
    int rc = sqlite3_open_interop(filename, vfs, flags, extFuncs, ppdb);
    if (rc == SQLITE_OK && *ppdb) {
        rc = sqlite3_exec(*ppdb, "PRAGMA encoding = \"UTF-16\";", 0, 0, 0);
        if (rc != SQLITE_OK) { sqlite3_close(*ppdb); *ppdb = 0; }
    }
    return rc;
}

API int sqlite3_close_interop(sqlite3 *db) { return sqlite3_close_v2(db); }
API int sqlite3_changes_interop(sqlite3 *db) { return db ? sqlite3_changes(db) : 0; }

API const char *sqlite3_errmsg_interop(sqlite3 *db, int *plen)
{
    const char *s = sqlite3_errmsg(db);
    *plen = s ? (int)strlen(s) : 0;
    return s;
}

/* ---- statements ---- */

API int sqlite3_prepare_interop(sqlite3 *db, const char *sql, int nbytes, sqlite3_stmt **ppstmt,
                                const char **pztail, int *plen)
{
    *pztail = 0;
    int rc = sqlite3_prepare_v2(db, sql, nbytes, ppstmt, pztail);
    *plen = *pztail ? (int)strlen(*pztail) : 0;
    return rc;
}

API int sqlite3_finalize_interop(sqlite3_stmt *stmt) { return sqlite3_finalize(stmt); }
API int sqlite3_reset_interop(sqlite3_stmt *stmt) { return sqlite3_reset(stmt); }

/* 8-bit strings: length in bytes without the terminator */
#define STR8(name, call)                                                     \
    API const char *name(sqlite3_stmt *stmt, int i, int *plen)               \
    {                                                                        \
        const char *s = (const char *)call(stmt, i);                         \
        *plen = s ? (int)strlen(s) : 0;                                      \
        return s;                                                            \
    }
/* UTF-16 strings: length in bytes without the terminator */
#define STR16(name, call)                                                    \
    API const void *name(sqlite3_stmt *stmt, int i, int *plen)               \
    {                                                                        \
        const unsigned short *s = call(stmt, i);                             \
        int n = 0;                                                           \
        if (s) while (s[n]) n++;                                             \
        *plen = n * 2;                                                       \
        return s;                                                            \
    }

STR8(sqlite3_bind_parameter_name_interop, sqlite3_bind_parameter_name)
STR8(sqlite3_column_name_interop, sqlite3_column_name)
STR8(sqlite3_column_decltype_interop, sqlite3_column_decltype)
STR8(sqlite3_column_database_name_interop, sqlite3_column_database_name)
STR8(sqlite3_column_table_name_interop, sqlite3_column_table_name)
STR8(sqlite3_column_origin_name_interop, sqlite3_column_origin_name)
STR16(sqlite3_column_name16_interop, sqlite3_column_name16)
STR16(sqlite3_column_decltype16_interop, sqlite3_column_decltype16)
STR16(sqlite3_column_database_name16_interop, sqlite3_column_database_name16)
STR16(sqlite3_column_table_name16_interop, sqlite3_column_table_name16)
STR16(sqlite3_column_origin_name16_interop, sqlite3_column_origin_name16)

API const unsigned char *sqlite3_column_text_interop(sqlite3_stmt *stmt, int i, int *plen)
{
    const unsigned char *s = sqlite3_column_text(stmt, i);
    *plen = s ? sqlite3_column_bytes(stmt, i) : 0;
    return s;
}

API const void *sqlite3_column_text16_interop(sqlite3_stmt *stmt, int i, int *plen)
{
    const void *s = sqlite3_column_text16(stmt, i);
    *plen = s ? sqlite3_column_bytes16(stmt, i) : 0;
    return s;
}

/* Needs VDBE internals; only used for CommandBehavior.KeyInfo readers. */
API int sqlite3_table_cursor_interop(sqlite3_stmt *stmt, int db, int root) { (void)stmt; (void)db; (void)root; return -1; }
API int sqlite3_cursor_rowid_interop(sqlite3_stmt *stmt, int cursor, sqlite3_int64 *rowid)
{
    (void)stmt; (void)cursor; *rowid = 0;
    return SQLITE_ERROR;
}

/* ---- schema information ---- */

API int sqlite3_table_column_metadata_interop(sqlite3 *db, const char *dbName, const char *table, const char *column,
                                              const char **dataType, const char **collSeq, int *notNull,
                                              int *primaryKey, int *autoInc, int *dtLen, int *csLen)
{
    *dataType = 0; *collSeq = 0;
    int rc = sqlite3_table_column_metadata(db, dbName, table, column, dataType, collSeq, notNull, primaryKey, autoInc);
    *dtLen = *dataType ? (int)strlen(*dataType) : 0;
    *csLen = *collSeq ? (int)strlen(*collSeq) : 0;
    return rc;
}

/* Through PRAGMA index_xinfo / index_list; the collation name lives in a
 * per-thread buffer until the next call. */
API int sqlite3_index_column_info_interop(sqlite3 *db, const char *dbName, const char *index, const char *column,
                                          int *sortOrder, int *onError, const char **coll, int *plen)
{
    static __thread char collbuf[128];
    const char *schema = dbName ? dbName : "main";
    sqlite3_stmt *st = 0;
    int rc = SQLITE_ERROR, found = 0;
    char *sql = sqlite3_mprintf("PRAGMA \"%w\".index_xinfo(%Q)", schema, index);
    *sortOrder = 0; *onError = 0; *coll = 0; *plen = 0;
    if (sql && sqlite3_prepare_v2(db, sql, -1, &st, 0) == SQLITE_OK) {
        while (sqlite3_step(st) == SQLITE_ROW) {
            const char *name = (const char *)sqlite3_column_text(st, 2);
            if (sqlite3_column_int(st, 5) && name && sqlite3_stricmp(name, column) == 0) {
                const char *c = (const char *)sqlite3_column_text(st, 4);
                *sortOrder = sqlite3_column_int(st, 3);
                snprintf(collbuf, sizeof collbuf, "%s", c ? c : "BINARY");
                found = 1;
                break;
            }
        }
    }
    sqlite3_finalize(st); st = 0;
    sqlite3_free(sql);
    if (!found) return rc;
    sql = sqlite3_mprintf("SELECT \"unique\" FROM pragma_index_list((SELECT tbl_name FROM \"%w\".sqlite_master "
                          "WHERE type='index' AND name=%Q), %Q) WHERE name=%Q", schema, index, schema, index);
    if (sql && sqlite3_prepare_v2(db, sql, -1, &st, 0) == SQLITE_OK && sqlite3_step(st) == SQLITE_ROW)
        *onError = sqlite3_column_int(st, 0) ? 2 /* OE_Abort */ : 0 /* OE_None */;
    sqlite3_finalize(st);
    sqlite3_free(sql);
    *coll = collbuf;
    *plen = (int)strlen(collbuf);
    return SQLITE_OK;
}

/* ---- user functions ---- */

API int sqlite3_create_function_interop(sqlite3 *db, const char *name, int nArg, int eTextRep, void *pvUser,
                                        void (*func)(sqlite3_context *, int, sqlite3_value **),
                                        void (*step)(sqlite3_context *, int, sqlite3_value **),
                                        void (*final)(sqlite3_context *), int needCollSeq)
{
    (void)needCollSeq; /* collation of the call site needs internals: not supported */
    return sqlite3_create_function(db, name, nArg, eTextRep, pvUser, func, step, final);
}

API const unsigned char *sqlite3_value_text_interop(sqlite3_value *v, int *plen)
{
    const unsigned char *s = sqlite3_value_text(v);
    *plen = s ? sqlite3_value_bytes(v) : 0;
    return s;
}

API const void *sqlite3_value_text16_interop(sqlite3_value *v, int *plen)
{
    const void *s = sqlite3_value_text16(v);
    *plen = s ? sqlite3_value_bytes16(v) : 0;
    return s;
}

/* Collation sequences of a function's call site need internals: report none. */
API const char *sqlite3_context_collseq_interop(sqlite3_context *ctx, int *type, int *enc, int *plen)
{
    (void)ctx; *type = 0; *enc = 0; *plen = 0;
    return 0;
}
API int sqlite3_context_collcompare_interop(sqlite3_context *ctx, const void *p1, int l1, const void *p2, int l2)
{
    (void)ctx;
    int r = memcmp(p1, p2, (size_t)(l1 < l2 ? l1 : l2));
    return r ? r : l1 - l2;
}

/* ---- misc ---- */

API int sqlite3_malloc_size_interop(void *p) { return (int)sqlite3_msize(p); }
API int sqlite3_backup_finish_interop(sqlite3_backup *p) { return sqlite3_backup_finish(p); }
API int sqlite3_blob_close_interop(sqlite3_blob *p) { return sqlite3_blob_close(p); }

API const char *interop_libversion(void) { return "1.0.115.5"; }
API const char *interop_sourceid(void) { return "stubs/sqlite interop.c over libsqlite3 " SQLITE_VERSION; }
API int interop_compileoption_used(const char *name) { (void)name; return 0; }
API const char *interop_compileoption_get(int n) { (void)n; return 0; }

/* Managed virtual tables (SQLiteModule) are not supported. */
API void *sqlite3_create_disposable_module(sqlite3 *db, const char *name, void *module, void *pClientData,
                                           void (*xDestroy)(void *))
{
    (void)db; (void)name; (void)module; (void)pClientData; (void)xDestroy;
    return 0;
}
API void sqlite3_dispose_module(void *pModule) { (void)pModule; }

/* No encryption in libsqlite3; Windows-only calls. */
API int sqlite3_key(sqlite3 *db, const void *key, int len) { (void)db; (void)key; (void)len; return SQLITE_ERROR; }
API int sqlite3_rekey(sqlite3 *db, const void *key, int len) { (void)db; (void)key; (void)len; return SQLITE_ERROR; }
API int sqlite3_win32_reset_heap(void) { return SQLITE_ERROR; }
API int sqlite3_win32_compact_heap(unsigned int *largest) { if (largest) *largest = 0; return SQLITE_ERROR; }
API int sqlite3_win32_set_directory(unsigned long type, void *value) { (void)type; (void)value; return SQLITE_ERROR; }
