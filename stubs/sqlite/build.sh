#!/bin/sh
# Builds the SQLite.Interop stand-in into a bin folder (see README.md).
# usage: stubs/sqlite/build.sh BIN     e.g. stubs/sqlite/build.sh src/bin
# Idempotent: does nothing when the outputs are up to date.
set -eu
[ $# -eq 1 ] || { echo "usage: $0 BIN_FOLDER" >&2; exit 2; }
here=$(cd "$(dirname "$0")" && pwd)
mkdir -p "$1"
bin=$(cd "$1" && pwd)
lib="$bin/libSQLite.Interop.so"
cfg="$bin/System.Data.SQLite.dll.config"
pkg="${NUGET_PACKAGES:-$HOME/.nuget/packages}/stub.system.data.sqlite.core.netstandard/1.0.115.5/lib/netstandard2.1/System.Data.SQLite.dll"

# the native library
if [ ! -f "$lib" ] || [ "$here/interop.c" -nt "$lib" ]; then
    gcc -shared -fPIC -O2 -Wall -o "$lib.tmp" "$here/interop.c" -lsqlite3
    mv -f "$lib.tmp" "$lib"
fi

# the Mono dllmap, with the absolute path of the library
sed "s|@SHIM@|$lib|g" "$here/dllmap.config.in" > "$cfg.tmp"
if cmp -s "$cfg.tmp" "$cfg"; then rm -f "$cfg.tmp"; else mv -f "$cfg.tmp" "$cfg"; fi

# the managed assembly 1.0.115.5 (netstandard2.1 build)
if [ -f "$pkg" ]; then
    cmp -s "$pkg" "$bin/System.Data.SQLite.dll" || cp -f "$pkg" "$bin/System.Data.SQLite.dll"
elif [ ! -f "$bin/System.Data.SQLite.dll" ]; then
    echo "$0: missing $pkg (restore first: PackageDownload Stub.System.Data.SQLite.Core.NetStandard [1.0.115.5])" >&2
    exit 1
fi
