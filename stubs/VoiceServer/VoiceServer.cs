// Stand-in for the voice download server, which can't be had here.
// VoiceServer.exe <port> <voicesFolder> <user> <password>: answers GET /<VozId>.zip on localhost with
// <voicesFolder>/<VozId>/ zipped, 401 without the right HTTP Basic credentials, 404 for an unknown voice.
// Runs until its process is ended.
using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text;

public static class VoiceServer
{
    public static void Main(string[] args)
    {
        var listener = new HttpListener();
        listener.Prefixes.Add($"http://localhost:{args[0]}/");
        listener.Start();
        Console.WriteLine($"VoiceServer (stand-in) en http://localhost:{args[0]}/ sirviendo {args[1]}");
        string expected = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(args[2] + ":" + args[3]));
        while (true)
        {
            var context = listener.GetContext();
            var response = context.Response;
            string folder = Path.Combine(args[1], Path.GetFileNameWithoutExtension(context.Request.Url.AbsolutePath));
            if (context.Request.Headers["Authorization"] != expected)
            {
                response.StatusCode = 401;
                response.AddHeader("WWW-Authenticate", "Basic");
            }
            else if (!Directory.Exists(folder))
            {
                response.StatusCode = 404;
            }
            else
            {
                string zipPath = Path.GetTempFileName();
                File.Delete(zipPath);
                ZipFile.CreateFromDirectory(folder, zipPath);
                byte[] zip = File.ReadAllBytes(zipPath);
                File.Delete(zipPath);
                response.ContentType = "application/zip";
                response.ContentLength64 = zip.Length;
                response.OutputStream.Write(zip, 0, zip.Length);
            }
            response.Close();
        }
    }
}
