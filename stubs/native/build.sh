#!/bin/sh
# Builds the stand-in of the iOS native ad layer: lib__Internal.so in the given folder (default: here).
# .NET finds DllImport("__Internal") as lib__Internal.so beside the program's dlls.
set -e
here=$(dirname "$0")
out=${1:-$here}
mkdir -p "$out"
gcc -shared -fPIC -O2 -o "$out/lib__Internal.so" "$here/Internal.c"
