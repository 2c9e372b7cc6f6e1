using System;
using System.ComponentModel;

namespace VoicePicker
{
    /// <summary>
    /// Representa una fila de voz que se descargará.
    /// Implementa INotifyPropertyChanged para que el DataGridView se refresque automáticamente.
    /// </summary>
    public class VoiceJob : INotifyPropertyChanged
    {
        
        /// <summary>
        /// Línea original completa del .txt (por si se necesita).
        /// </summary>
        public string OriginalLine { get; set; }

        /// <summary>
        /// Identificador de la voz.
        /// </summary>
        public string VozId { get; set; }

        /// <summary>
        /// Nombre de usuario para HTTP Basic Auth.
        /// </summary>
        public string Username { get; set; }

        /// <summary>
        /// Contraseña para HTTP Basic Auth.
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// Carpeta destino donde hay que descargar y extraer el .zip.
        /// </summary>
        public string DestDir { get; set; }

        /// <summary>
        /// Nombre de la voz, o el último segmento tras "_" en VozId
        /// </summary>
        public string Izena { get; set; }

        /// <summary>
        /// Código de idioma, p.e. "eus", "spa", "cat", "gal", "val"
        /// </summary>
        public string Language { get; set; }

        
        private string _status;
        public string Status
        {
            get => _status;
            set
            {
                // Notifies only on a real change, so repeating the same text does not repaint the
                // row.
                if (_status != value)
                {
                    _status = value;
                    OnPropertyChanged(nameof(Status));
                }
            }
        }

        private double _progress;
        public double Progress
        {
            get => _progress;
            set
            {
                // Kept within 0–100: 105 is stored as 100, and -3 as 0.
                double clamped = value;
                if (clamped < 0) clamped = 0;
                if (clamped > 100) clamped = 100;
                // Notifies only when the stored value actually changes, so sending 100 twice
                // raises one event.
                if (Math.Abs(_progress - clamped) > double.Epsilon)
                {
                    _progress = clamped;
                    OnPropertyChanged(nameof(Progress));
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            // The handler is read once by ?., so removing the last subscriber between the check
            // and the call cannot cause a null reference.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
