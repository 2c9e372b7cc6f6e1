using System;
using System.IO;
using System.Text;

namespace VoicePicker
{
    /// <summary>
    /// Escribe UTF8 en %AppData%\Local\Zalvora\AhoSapi64\log_ahosapi.txt,
    /// o en %TEMP%\log_ahosapi.txt si falla la creación de carpeta.
    /// </summary>
    public static class Logger
    {
        // El proceso se considera siempre de 64 bits
        private const bool Is64BitApp = true;

        // Nombre de la carpeta de la aplicación
        private const string SapiFolder = "AhoSapi64";

        /// <summary>
        /// Runs on every write. CreateDirectory does nothing when the folder already exists.
        /// </summary>
        private static string GetLogFilePath()
        {
            // Intentamos crear %LocalAppData%\Zalvora\<SapiFolder>
            string folder = Path.Combine(
                                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                                "Zalvora",
                                SapiFolder
                            );
            try
            {
                // Any failure here falls back to the temp folder, so a path is always returned.
                Directory.CreateDirectory(folder);
            }
            catch
            {
                // En caso de fallo, usamos %TEMP%
                folder = Path.GetTempPath();
            }
            return Path.Combine(folder, "log_ahosapi.txt");
        }

        /// <summary>
        /// Añade una línea al log con prefijo de fecha/hora y nivel.
        /// Ej.: [2025-06-01 10:29:12] [INFO] Mensaje
        /// </summary>
        public static void WriteLogLine(string level, string message)
        {
            // Every error is swallowed, so logging never throws into the caller.
            try
            {
                string filePath = GetLogFilePath();
                // Opened and closed for each line in append mode. UTF-8 without a BOM keeps
                // appended lines free of stray marker bytes.
                using (var writer = new StreamWriter(filePath, append: true, encoding: new UTF8Encoding(false)))
                {
                    // Local time to the second, e.g. "[2025-06-01 10:29:12] [INFO] ".
                    string prefix = $"[{DateTime.Now:yyyy-MM-dd HH:mm:ss}] [{level}] ";
                    writer.WriteLine(prefix + message);
                }
            }
            catch
            {
                // si falla escritura, ignora silenciosamente
            }
        }
    }
}
