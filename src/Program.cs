/*
 * Starts the app by running DownloadVoicesForm on an STA thread.
 */
using System;
using System.Windows.Forms;

namespace VoicePicker
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new DownloadVoicesForm());
        }
    }
}
