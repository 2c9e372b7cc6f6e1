using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace VoicePicker.Tests
{
    public class ManifestProcessorTests
    {
        [Fact]
        public void LoadJobsFromSelectedFile_ReadsOneJobPerNonBlankLine()
        {
            string path = Path.GetTempFileName();
            // The whitespace-only second line must produce no job, and Progress starts at 0.
            File.WriteAllLines(path, new[] { "vz_eus_miren|eus|ana|pw1|/tmp/a|Miren Etxea", "  ", "vz_spa_lucia|spa|bea|pw2|/tmp/b" });

            var jobs = ManifestProcessor.LoadJobsFromSelectedFile(path)
                .Select(j => string.Join(";", j.OriginalLine, j.VozId, j.Language, j.Username, j.Password, j.DestDir, j.Izena, j.Status, j.Progress));

            Assert.Equal(new[]
            {
                "vz_eus_miren|eus|ana|pw1|/tmp/a|Miren Etxea;vz_eus_miren;eus;ana;pw1;/tmp/a;Miren Etxea;Pendiente;0",
                "vz_spa_lucia|spa|bea|pw2|/tmp/b;vz_spa_lucia;spa;bea;pw2;/tmp/b;lucia;Pendiente;0"
            }, jobs);
        }

        [Fact]
        public void LoadJobsFromSelectedFile_ShortLineNamesItsLineNumber()
        {
            string path = Path.GetTempFileName();
            File.WriteAllLines(path, new[] { "vz_eus_miren|eus|ana|pw1|/tmp/a", "vz_spa_lucia|spa|bea" });

            var ex = Assert.Throws<FormatException>(() => ManifestProcessor.LoadJobsFromSelectedFile(path));
            Assert.Contains("línea 2", ex.Message);
        }

        [Fact]
        public async Task ProcessOneJobAsync_DownloadsAndUnpacksTheVoice()
        {
            TestEnv.Start();
            // Language and Izena are left unset because ProcessOneJobAsync only uses the id,
            // credentials and destination.
            var job = new VoiceJob { VozId = "vz_eus_miren", Username = TestEnv.User, Password = TestEnv.Password, DestDir = Path.Combine(TestEnv.Root, "ok") };
            var progress = new List<double>();
            var status = new List<string>();

            await ManifestProcessor.ProcessOneJobAsync(job, progress.Add, status.Add);

            // The voice's "sub" folder must survive extraction.
            Assert.Equal("miren", File.ReadAllText(Path.Combine(job.DestDir, "sub", "voz.txt")));
            Assert.Equal(100, progress.Last());
            Assert.Equal("Completado", status.Last());
        }

        [Fact]
        public async Task ProcessOneJobAsync_WrongPasswordLeavesErrorStatusWithoutThrowing()
        {
            TestEnv.Start();
            // The server answers 401 for these credentials, so Fail runs and nothing is extracted.
            var job = new VoiceJob { VozId = "vz_eus_miren", Username = TestEnv.User, Password = "mala", DestDir = Path.Combine(TestEnv.Root, "denied") };
            string status = null;

            await ManifestProcessor.ProcessOneJobAsync(job, p => { }, s => status = s);

            Assert.StartsWith("Error: 401", status);
            // DestDir is only created during extraction, which is never reached here.
            Assert.False(Directory.Exists(job.DestDir));
        }
    }
}
