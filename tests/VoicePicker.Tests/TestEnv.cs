/*
 * Builds one shared test environment the first time any member is touched. The static constructor
 * points XDG_DATA_HOME at a fresh temporary folder, writes two voice folders and starts
 * VoiceServer on a background thread, using the port from VoicesBaseUrl. It then blocks until that
 * port accepts connections.
 */
using System;
using System.Configuration;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace VoicePicker.Tests
{
    /// <summary>
    /// One temp folder for the whole test run: XDG_DATA_HOME (manifest and log) and two voices served
    /// by the VoiceServer stand-in, started once on the port of the tests' VoicesBaseUrl.
    /// </summary>
    static class TestEnv
    {
        /// <summary>
        /// Must match the credentials given to VoiceServer, or downloads get 401.
        /// </summary>
        public const string User = "renmerix", Password = "demo1234";
        public static readonly string Root = Path.Combine(Path.GetTempPath(), "voicepicker-" + Guid.NewGuid().ToString("N"));
        public static readonly string DataHome = Path.Combine(Root, "data");

        static TestEnv()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", DataHome);
            string voices = Path.Combine(Root, "voices");
            Directory.CreateDirectory(Path.Combine(voices, "vz_eus_miren", "sub"));
            File.WriteAllText(Path.Combine(voices, "vz_eus_miren", "sub", "voz.txt"), "miren");
            Directory.CreateDirectory(Path.Combine(voices, "vz_spa_lucia"));
            File.WriteAllText(Path.Combine(voices, "vz_spa_lucia", "voz.txt"), "lucia");

            int port = new Uri(ConfigurationManager.AppSettings["VoicesBaseUrl"]).Port;
            new Thread(() => VoiceServer.Main(new[] { port.ToString(), voices, User, Password })) { IsBackground = true }.Start();
            // Ensures tests do not send requests before the listener is up.
            WaitFor(() =>
            {
                try { new TcpClient("localhost", port).Close(); return true; }
                catch (SocketException) { return false; }
            });
        }

        /// <summary>
        /// Empty on purpose: calling it forces the static constructor to run first.
        /// </summary>
        public static void Start() { }

        public static void WaitFor(Func<bool> condition)
        {
            // Polls every 100 ms, at most 300 times (about 30 seconds), and returns quietly on
            // timeout, leaving the following assertion to fail.
            for (int i = 0; i < 300 && !condition(); i++) Thread.Sleep(100);
        }
    }
}
