#!/usr/bin/env bash
# Builds VoicePicker into out/, puts the MakeVoice stand-in beside it, starts the voice server
# stand-in with the sample voices, runs the program, and ends the server when the window has closed.
set -e
cd "$(dirname "$0")/.."
for project in src stubs/MakeVoice stubs/VoiceServer; do
  dotnet build "$project" -o out -v q -nologo
done
mono out/VoiceServer.exe 8765 stubs/voices renmerix demo1234 &
trap "kill $!" EXIT
mono out/VoicePicker.exe
