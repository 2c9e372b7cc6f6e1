/*
 * Runs the whole program end to end. It writes a two-line manifest into the test data home and
 * starts the assembly's entry point on its own STA thread. Then it reads the form's controls
 * through Invoke, waits for every download to finish, and clicks Continuar, checking the grid, the
 * log line about MakeVoice and the extracted files.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace VoicePicker.Tests
{
    public class DownloadVoicesFormTests
    {
        [Fact]
        public void Program_DownloadsEveryVoiceThenContinuarLaunchesMakeVoice()
        {
            // Only triggers TestEnv's static constructor, which starts the voice server.
            TestEnv.Start();
            Directory.CreateDirectory(Path.Combine(TestEnv.DataHome, "Temp"));
            // The second line has no Nombre, so its grid row is expected to show "lucia".
            File.WriteAllLines(Path.Combine(TestEnv.DataHome, "Temp", "renmerix_selected.txt"), new[]
            {
                $"vz_eus_miren|eus|{TestEnv.User}|{TestEnv.Password}|{TestEnv.Root}/form/miren|Miren",
                $"vz_spa_lucia|spa|{TestEnv.User}|{TestEnv.Password}|{TestEnv.Root}/form/lucia"
            });
            // Background, so a form that never closes cannot keep the test process alive.
            var ui = new Thread(() => typeof(DownloadVoicesForm).Assembly.EntryPoint.Invoke(null, null)) { IsBackground = true };
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            TestEnv.WaitFor(() => Application.OpenForms.Count > 0);
            Form form = Application.OpenForms[0];
            // Controls belong to the UI thread, so every read is marshalled through Invoke.
            Func<string, string> text = name => (string)form.Invoke(new Func<string>(() => form.Controls[name].Text));

            TestEnv.WaitFor(() => text("lblTitle") == "Descargas finalizadas.");
            var rows = (string[])form.Invoke(new Func<string[]>(() =>
                ((DataGridView)form.Controls["dgvJobs"]).Rows.Cast<DataGridViewRow>()
                    .Select(r => string.Join("|", r.Cells.Cast<DataGridViewCell>().Select(c => c.Value))).ToArray()));

            Assert.Equal(new[] { "vz_eus_miren|Miren|eus|Completado|100", "vz_spa_lucia|lucia|spa|Completado|100" }, rows);
            Assert.Equal("Descargas finalizadas.", text("lblTitle"));
            Assert.Equal("Continuar", text("btnClose"));

            // BeginInvoke queues the click without blocking the test while the form closes and
            // Application.Run returns.
            form.BeginInvoke(new Action(() => ((Button)form.Controls["btnClose"]).PerformClick()));
            Assert.True(ui.Join(TimeSpan.FromSeconds(30)));
            Assert.Contains("Lanzado MakeVoice.exe", File.ReadAllText(Path.Combine(TestEnv.DataHome, "Zalvora", "AhoSapi64", "log_ahosapi.txt")));
            Assert.Equal("lucia", File.ReadAllText(Path.Combine(TestEnv.Root, "form", "lucia", "voz.txt")));
        }
    }
}
