#!/usr/bin/env bash
# Builds QuaroVan and runs it on the stand-in for its MS Access database:
# stubs/sollatia_votacoes.db (made from stubs/schema.sql when missing) through stubs/odbc.ini.
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build -nologo -v q src/QuaroVan/QuaroVan.csproj
gcc -shared -fPIC -o stubs/jet.so stubs/jet.c -lm
[ -e stubs/sollatia_votacoes.db ] || sqlite3 stubs/sollatia_votacoes.db < stubs/schema.sql
ODBCINI="$PWD/stubs/odbc.ini" exec mono src/QuaroVan/bin/Debug/net48/QuaroVan.exe
