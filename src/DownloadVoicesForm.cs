/*
 * Shows a window that, once displayed, reads a selection manifest from the Temp folder under local
 * app data, fills a bound grid with one VoiceJob per entry and downloads the jobs one after
 * another through ManifestProcessor. The progress and status callbacks move onto the UI thread
 * before they touch a job, because a change to a VoiceJob raises PropertyChanged and redraws its
 * grid row. Two flags control the form: _started guards the Shown handler and _allDone guards the
 * close button. Every close of the form, whatever its cause, tries to start MakeVoice.exe
 * elevated.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Net.Http;
/// <summary>
/// Lee %LocalAppData%\Temp\renmerix_selected.txt, crea jobs y los procesa en secuencia.
/// </summary>

namespace VoicePicker
{
    public partial class DownloadVoicesForm : Form
    {
       
        /// <summary>
        /// Set on the first Shown event, so a repeated Shown does not reload the manifest or start
        /// a second download run.
        /// </summary>
        private bool _started = false;
        /// <summary>
        /// Becomes true only after every job has finished without an exception, and it decides
        /// whether closing asks for confirmation.
        /// </summary>
        private bool _allDone = false;

        /// <summary>
        /// BindingList passes each job's PropertyChanged on to the grid, so setting Status or
        /// Progress updates that row without a manual refresh.
        /// </summary>
        private BindingList<VoiceJob> _jobs = new BindingList<VoiceJob>();

        public DownloadVoicesForm()
        {
            InitializeComponent();

            // Configurar el grid para usar BindingList
            dgvJobs.AutoGenerateColumns = false;
            // With AutoGenerateColumns off, only the five designer columns appear, and each one
            // shows data only through the DataPropertyName mapping below.
            dgvJobs.DataSource = _jobs;

            // Mapear columnas a propiedades del VoiceJob
            colId.DataPropertyName = "VozId";
            // These names must match VoiceJob property names as written, here Izena and Language.
            colName.DataPropertyName = "Izena";         // en lugar de Nombre
            colLanguage.DataPropertyName = "Language";  // en lugar de Idioma
            colStatus.DataPropertyName = "Status";
            colProgress.DataPropertyName = "Progress";
        }

        /// <summary>
        /// En el evento Shown: comprueba existencia del manifest, lo parsea y arranca descargas.
        /// </summary>
        private void DownloadVoicesForm_Shown(object sender, EventArgs e)
        {
            if (_started) return;
            _started = true;

            // RunAllAsync reports its own failures. Its task is discarded, so none of them reaches
            // this block.
            try
            {
                // The path is built from LocalApplicationData, so it resolves inside the current
                // user's profile.
                string manifestPath = Path.Combine(
                                          Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                                          "Temp",
                                          "renmerix_selected.txt"
                                      );

                if (!File.Exists(manifestPath))
                {
                    Logger.WriteLogLine("INFO", $"[Downloader] No manifest found: {manifestPath}");
                    MessageBox.Show(
                        "No se encontró renmerix_selected.txt en %TEMP%.",
                        "RenmeRix",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Information
                    );
                    // Closing here also runs OnFormClosed, so MakeVoice.exe is launched even when
                    // there is no manifest.
                    this.Close();
                    return;
                }

                // Crear y añadir todos los jobs al BindingList
                var jobs = ManifestProcessor.LoadJobsFromSelectedFile(manifestPath);
                foreach (var job in jobs)
                {
                    _jobs.Add(job);
                }

                // A manifest that yields no jobs is treated like no selection, and the message
                // says the default voices will be used.
                if (_jobs.Count == 0)
                {
                    Logger.WriteLogLine("INFO", $"[Downloader] Manifest vacío: {manifestPath}");
                    MessageBox.Show(
                        "No hay voces seleccionadas para descargar. Se continuará con las voces por defecto.",
                        "RenmeRix",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Information
                    );
                    this.Close();
                    return;
                }

                // Arrancar la descarga secuencial de cada job
                _ = RunAllAsync();
            }
            catch (Exception ex)
            {
                // Covers failures while checking, parsing or adding jobs; the Close call after it
                // again launches MakeVoice.exe.
                Logger.WriteLogLine("ERROR", $"[Downloader] Excepción al leer manifest: {ex.Message}");
                MessageBox.Show(
                    $"Error al leer manifest: {ex.Message}",
                    "RenmeRix",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error
                );
                this.Close();
            }
        }

        /// <summary>
        /// Procesa secuencialmente cada VoiceJob con ManifestProcessor.ProcessOneJobAsync.
        /// </summary>
        private async Task RunAllAsync()
        {
            try
            {
                // index and total feed the title, so the second of three jobs shows "(2/3)".
                int total = _jobs.Count;
                int index = 0;

                // Jobs run one at a time: each await completes before the next title update, and a
                // job that throws ends the loop, so the jobs after it never run.
                foreach (var job in _jobs)
                {
                    index++;
                    // Update the form title, bridging into UI thread if needed
                    if (this.InvokeRequired)
                    {
                        // BeginInvoke queues the title change on the UI thread without blocking
                        // the download loop.
                        this.BeginInvoke(new Action(() =>
                            lblTitle.Text = $"Descargando voces ({index}/{total})…"));
                    }
                    else
                    {
                        lblTitle.Text = $"Descargando voces ({index}/{total})…";
                    }
                    // The Progress setter clamps the value to 0–100, and the "0" format rounds the
                    // text, so 42.6 is shown as "Descargando 43%".
                    Action<double> onProgress = (double percent) =>
                    {
                        if (this.InvokeRequired)
                        {
                            // Both values change inside one queued delegate, so the progress bar
                            // and the status text of the row stay in step.
                            this.BeginInvoke(new Action(() =>
                            {
                                job.Progress = percent;
                                job.Status = $"Descargando {percent:0}%";
                            }));
                        }
                        else
                        {
                            job.Progress = percent;
                            job.Status = $"Descargando {percent:0}%";
                        }
                    };

                    // Text from ProcessOneJobAsync overwrites the percent text written by
                    // onProgress, and the next progress report overwrites it in turn.
                    Action<string> onStatus = (string text) =>
                    {
                        if (this.InvokeRequired)
                            this.BeginInvoke(new Action(() => job.Status = text));
                        else
                            job.Status = text;
                    };
                    // Each callback holds the job it was created for, so reports land on the right
                    // row.
                    await ManifestProcessor.ProcessOneJobAsync(job, onProgress, onStatus);
                }

                // Update the form title on completion, bridging into UI thread if needed
                if (this.InvokeRequired)
                {
                    this.BeginInvoke(new Action(() =>
                        lblTitle.Text = "Descargas finalizadas."));
                }
                else
                {
                    lblTitle.Text = "Descargas finalizadas.";
                }
                // Reached only when no job threw, so after a failure the close button still asks
                // for confirmation.
                _allDone = true;
                // After a clean run the close button reads as a way forward; closing still
                // launches MakeVoice.exe.
                btnClose.Text = "Continuar";
            }
            catch (Exception ex)
            {
                // The task is discarded by the caller, so a job that throws is reported here.
                Logger.WriteLogLine("ERROR", $"[Downloader] Excepción al descargar voces: {ex.Message}");
                // There is no retry: the remaining jobs are skipped and _allDone stays false.
                MessageBox.Show(
                    $"Error al descargar voces: {ex.Message}",
                    "RenmeRix",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error
                );
            }
            finally
            {
                // Runs after both success and failure, so the button is enabled whichever way the
                // run ends.
                btnClose.Enabled = true;
            }
        }

        // -----------------------------------------------------------
        //   BOTÓN "Cerrar"
        // -----------------------------------------------------------
        private void btnClose_Click(object sender, EventArgs e)
        {
            // Answering Yes only closes the window; nothing in this method stops the download task
            // that is still running.
            if (_allDone)
                this.Close();
            else
            {
                var dr = MessageBox.Show(
                    "Las descargas no han finalizado. ¿Deseas cancelar?",
                    "RenmeRix",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question
                );
                if (dr == DialogResult.Yes)
                    this.Close();
            }
        }
        /// <summary>
        /// Try to launch MakeVoice.exe using the path helper. Log and inform via MessageBox on failure.
        /// </summary>
        private void LaunchMakeVoices()
        {
            try
            {
                // The existence check comes first, so a missing file gets its own message with the
                // path instead of a Process.Start exception.
                string exe = Paths.GetMakeVoicesExePath();
                if (!File.Exists(exe))
                {
                    Logger.WriteLogLine("ERROR", $"[Downloader] MakeVoice.exe no encontrado: {exe}");
                    MessageBox.Show(
                        $"No se encontró MakeVoice.exe en:\n{exe}",
                        "RenmeRix",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error
                    );
                    return;
                }

                // The runas verb needs UseShellExecute set to true and asks Windows to start the
                // program elevated; if the user declines the prompt, Process.Start throws and the
                // catch below handles it.
                var psi = new ProcessStartInfo
                {
                    FileName = exe,
                    UseShellExecute = true,
                    WorkingDirectory = Path.GetDirectoryName(exe),
                    Verb = "runas"
                };
                Process.Start(psi);
                Logger.WriteLogLine("INFO", $"[Downloader] Lanzado MakeVoice.exe: {exe}");
            }
            catch (Exception ex)
            {
                // Errors are logged and shown to the user but never rethrown to the caller.
                Logger.WriteLogLine("ERROR", $"[Downloader] Error al lanzar MakeVoice.exe: {ex.Message}");
                MessageBox.Show(
                    $"No se pudo ejecutar MakeVoice.exe:\n{ex.Message}",
                    "RenmeRix",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error
                );
            }
        }

        // -----------------------------------------------------------
        // AL CERRAR: LANZAR MakeVoice.exe
        // -----------------------------------------------------------

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // The base call raises FormClosed for any subscribers before the launch is attempted.
            base.OnFormClosed(e);
            try
            {
                // LaunchMakeVoices already handles its own errors; this catch only logs anything
                // that still escapes it.
                LaunchMakeVoices();
            }
            catch (Exception ex)
            {
                Logger.WriteLogLine("ERROR", $"[Downloader] Error al intentar ejecutar MakeVoice.exe en OnFormClosed: {ex.Message}");
            }
        }
    }
}
