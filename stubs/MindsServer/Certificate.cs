// Stand-in for the MINDS service's TLS certificate: Mono's HttpListener serves https on a port with the certificate and
// key it finds as ~/.config/.mono/httplistener/<port>.cer and <port>.pvk.
using System;
using System.Diagnostics;
using System.IO;

namespace MindsServer
{
    internal static class Certificate
    {
        /// <summary>
        /// Makes a self-signed certificate for 127.0.0.1 with Mono's makecert when the port has none, and writes its
        /// .pem beside it, the form cert-sync takes to make clients trust it.
        /// </summary>
        public static void EnsureFor(int port)
        {
            var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ".mono", "httplistener");
            string cer = Path.Combine(folder, port + ".cer"), pem = Path.ChangeExtension(cer, ".pem");
            if (!File.Exists(cer))
            {
                Directory.CreateDirectory(folder);
                using (var makecert = Process.Start(new ProcessStartInfo("makecert", $"-r -n \"CN=127.0.0.1\" -sv \"{Path.ChangeExtension(cer, ".pvk")}\" \"{cer}\"") { UseShellExecute = false, RedirectStandardOutput = true }))
                {
                    makecert.StandardOutput.ReadToEnd();
                    makecert.WaitForExit();
                }
            }
            File.WriteAllText(pem, "-----BEGIN CERTIFICATE-----\n" + Convert.ToBase64String(File.ReadAllBytes(cer), Base64FormattingOptions.InsertLineBreaks).Replace("\r", "") + "\n-----END CERTIFICATE-----\n");
            Console.WriteLine("Certificate {0}; clients trust it after: cert-sync --user {1}", cer, pem);
        }
    }
}
