using System;
using System.IO;

namespace VoicePicker
{
    /// <summary>
    /// Rutas de los programas que acompañan al descargador.
    /// </summary>
    public static class Paths
    {
        /// <summary>
        /// MakeVoice.exe, en la misma carpeta que este programa.
        /// </summary>
        public static string GetMakeVoicesExePath()
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MakeVoice.exe");
        }
    }
}
