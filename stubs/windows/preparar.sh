#!/bin/sh
# Puts the InstallUtil stand-in where the updater's PublicarServicoWindows finds it under Mono with
# MONO_IOMAP=all: Mono looks for the name C:\Windows\...\InstallUtil.exe in each PATH folder, then
# runs it as C:/Windows/.../InstallUtil.exe inside that folder. Add stubs/windows/bin to PATH.
bin="$(cd "$(dirname "$0")/bin" && pwd)"
mkdir -p "$bin/C:/Windows/Microsoft.NET/Framework/v4.0.30319"
ln -sf "$bin/InstallUtil.exe" "$bin/C:/Windows/Microsoft.NET/Framework/v4.0.30319/InstallUtil.exe"
ln -sf "$bin/InstallUtil.exe" "$bin/C:\\Windows\\Microsoft.NET\\Framework\\v4.0.30319\\InstallUtil.exe"
