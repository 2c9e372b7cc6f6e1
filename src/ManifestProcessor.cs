/*
 * Turns a pipe-separated manifest into VoiceJob rows and installs each voice from a zip.
 * LoadJobsFromSelectedFile parses the whole file first. Each job is then passed to
 * ProcessOneJobAsync with two callbacks: it streams the zip to a temporary file while reporting a
 * percentage, extracts it into DestDir on a worker thread, and reports status text. Requests share
 * one static HttpClient. Download and extraction errors go through Fail, which logs them and
 * reports them as status.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace VoicePicker
{
    /// <summary>
    /// Lee el manifest de voces elegidas y descarga y descomprime cada voz.
    /// </summary>
    public static class ManifestProcessor
    {
        /// <summary>
        /// Shared by every download, so connections are reused rather than opened per job.
        /// </summary>
        private static readonly HttpClient Http = new HttpClient();

        /// <summary>
        /// Un job por línea no vacía, en el orden del fichero:
        /// VozId|Idioma|Usuario|Contraseña|CarpetaDestino|Nombre (Nombre es opcional).
        /// </summary>
        public static List<VoiceJob> LoadJobsFromSelectedFile(string path)
        {
            var jobs = new List<VoiceJob>();
            string[] lines = File.ReadAllLines(path, Encoding.UTF8);
            for (int i = 0; i < lines.Length; i++)
            {
                // Blank lines are skipped, but i still counts them, so the error message gives the
                // real line number in the file.
                if (string.IsNullOrWhiteSpace(lines[i])) continue;
                // Fields cannot contain '|' themselves, and fields after the sixth are ignored.
                string[] f = lines[i].Split('|');
                if (f.Length < 5)
                    throw new FormatException($"línea {i + 1}: se esperaban VozId|Idioma|Usuario|Contraseña|CarpetaDestino");
                // Without a Nombre field, "vz_spa_lucia" has its last '_' at index 6, so Izena
                // becomes "lucia"; an id with no '_' gives -1 + 1 = 0 and keeps the whole id.
                jobs.Add(new VoiceJob
                {
                    OriginalLine = lines[i],
                    VozId = f[0],
                    Language = f[1],
                    Username = f[2],
                    Password = f[3],
                    DestDir = f[4],
                    // Sin Nombre: el último segmento tras "_" en VozId
                    Izena = f.Length > 5 && f[5] != "" ? f[5] : f[0].Substring(f[0].LastIndexOf('_') + 1),
                    Status = "Pendiente"
                });
            }
            return jobs;
        }

        /// <summary>
        /// Descarga VoicesBaseUrl + VozId + ".zip" con HTTP Basic auth y lo extrae en DestDir.
        /// Un fallo queda en el log y en el Status de la fila; no se lanza.
        /// </summary>
        public static async Task ProcessOneJobAsync(VoiceJob job, Action<double> onProgress, Action<string> onStatus)
        {
            // Plain concatenation, so VoicesBaseUrl must already end with '/'.
            string url = ConfigurationManager.AppSettings["VoicesBaseUrl"] + job.VozId + ".zip";
            // A fresh GUID name keeps concurrent jobs from sharing a temp file.
            string zipPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".zip");
            try
            {
                var request = new HttpRequestMessage(HttpMethod.Get, url);
                request.Headers.Authorization = new AuthenticationHeaderValue(
                    "Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(job.Username + ":" + job.Password)));
                // ResponseHeadersRead returns once the headers arrive, so the body is streamed in
                // chunks instead of being buffered whole.
                using (var response = await Http.SendAsync(request, HttpCompletionOption.ResponseHeadersRead))
                {
                    if (!response.IsSuccessStatusCode)
                    {
                        Fail(job, onStatus, $"{(int)response.StatusCode} {response.ReasonPhrase}");
                        // The finally block still runs; no temp file has been created at this
                        // point.
                        return;
                    }
                    // Null when the server sends no Content-Length.
                    long? length = response.Content.Headers.ContentLength;
                    using (var body = await response.Content.ReadAsStreamAsync())
                    using (var file = File.Create(zipPath))
                    {
                        var buffer = new byte[81920];
                        long read = 0;
                        int n;
                        while ((n = await body.ReadAsync(buffer, 0, buffer.Length)) > 0)
                        {
                            await file.WriteAsync(buffer, 0, n);
                            read += n;
                            // The lifted comparison is false for a null length, so no progress is
                            // reported then; with a length of 163840, after the second 81920-byte
                            // chunk this reports 100.
                            if (length > 0) onProgress(read * 100.0 / length.Value);
                        }
                    }
                }

                onStatus("Extrayendo…");
                // Extraction runs on the thread pool so the caller's thread is not blocked by zip
                // I/O.
                await Task.Run(() => Extract(zipPath, job.DestDir));
                // Forces 100 even when the length was unknown and nothing was reported during the
                // download.
                onProgress(100);
                onStatus("Completado");
                Logger.WriteLogLine("INFO", $"[Downloader] Voz {job.VozId} instalada en {job.DestDir}");
            }
            catch (Exception ex)
            {
                Fail(job, onStatus, ex.Message);
            }
            finally
            {
                // Runs on success, on error and on the early return, so no temp zip is left
                // behind.
                File.Delete(zipPath);
            }
        }

        /// <summary>
        /// Extrae cada entrada en destDir, conservando subcarpetas y sobrescribiendo lo que ya hay.
        /// </summary>
        private static void Extract(string zipPath, string destDir)
        {
            using (var zip = ZipFile.OpenRead(zipPath))
            {
                foreach (var entry in zip.Entries)
                {
                    // FullName keeps the entry's folder path, so "sub/voz.txt" lands in
                    // destDir/sub.
                    string target = Path.Combine(destDir, entry.FullName);
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    // Folder entries have an empty Name; their directory was already created on
                    // the previous line, so there is nothing to extract.
                    if (entry.Name != "") entry.ExtractToFile(target, true);
                }
            }
        }

        private static void Fail(VoiceJob job, Action<string> onStatus, string reason)
        {
            Logger.WriteLogLine("ERROR", $"[Downloader] Error al descargar {job.VozId}: {reason}");
            onStatus("Error: " + reason);
        }
    }
}
