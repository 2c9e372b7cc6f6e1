// Stand-in for MakeVoice.exe, the voice installer that VoicePicker launches when its window closes.
// The real installer is another program and is not rebuilt here: this one only says it ran, and where.
using System;
using System.IO;

static class Program
{
    static int Main()
    {
        Console.WriteLine($"MakeVoice (stand-in) ejecutado en {Directory.GetCurrentDirectory()}");
        return 0;
    }
}
