#!/usr/bin/env bash
# Builds the program if needed, prepares its working folder (the build output) and starts it
# under Mono. The code names its files with backslashes ("Resourses\Settings.crpt"), which on
# Linux are part of a file name, so each file in Resourses/ also gets a link of that name. The
# sample device stubs/COM1 answers on the default port COM1.
set -e
cd "$(dirname "$0")"
out=src/bin/Debug/net48
[ -f "$out/ARM.exe" ] || dotnet build src/ARM.csproj
mkdir -p "$out/Resourses" "$out/Temp"
for f in src/Resourses/*; do
  name=$(basename "$f")
  cp -u "$f" "$out/Resourses/$name"
  ln -sfn "Resourses/$name" "$out/Resourses\\$name"
done
cp stubs/COM1 "$out/COM1"
cd "$out"
exec mono ARM.exe "$@"
