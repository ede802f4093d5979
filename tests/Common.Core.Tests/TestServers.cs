/*
 * Starts an FTP server and a static HTTP server as python3 child processes over one temporary
 * folder, together with a client pages object, on hosts and ports read from App.config. Start only
 * triggers a Lazy, so every caller shares a single start. StartAll returns only after both Python
 * servers accept TCP connections. It also hooks the shutdown of all three to domain unload and
 * process exit.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Common.Stubs;

namespace Common.Core.Tests
{
    /// <summary>
    /// Starts once, on the addresses of App.config (127.0.0.1), the FTP server over FtpFolder, the
    /// public files server over the same folder and the client pages stand-in; they stop with the
    /// tests.
    /// </summary>
    public static class TestServers
    {
        public static readonly string FtpFolder = Path.Combine(Path.GetTempPath(), "common-core-ftp");

        /// <summary>
        /// The default Lazy mode is thread-safe, so StartAll runs once even when tests running in
        /// parallel call Start.
        /// </summary>
        private static readonly Lazy<bool> Started = new Lazy<bool>(StartAll);

        public static void Start()
        {
            _ = Started.Value;
        }

        private static bool StartAll()
        {
            Directory.CreateDirectory(FtpFolder);
            var ftp = new Uri(ConfigurationManager.AppSettings["ftp-host"]);
            var files = new Uri(ConfigurationManager.AppSettings["images-public-location"]);
            // The -w option lets FTP clients write into the folder. Both servers use the same
            // folder, so a file uploaded over FTP can be read at once over HTTP.
            var ftpServer = Run($"-m pyftpdlib -i {ftp.Host} -p {ftp.Port} -w -d {FtpFolder}");
            var filesServer = Run($"-m http.server {files.Port} --bind {files.Host} --directory {FtpFolder}");
            var pages = new ClientPages(ConfigurationManager.AppSettings["public-client-location"]);
            EventHandler stop = (sender, args) =>
            {
                Stop(ftpServer);
                Stop(filesServer);
                pages.Dispose();
            };
            AppDomain.CurrentDomain.DomainUnload += stop;
            // Both events share one handler. Stop skips processes that have already exited, so
            // killing is not attempted twice.
            AppDomain.CurrentDomain.ProcessExit += stop;
            WaitFor(ftp);
            WaitFor(files);
            return true;
        }

        private static Process Run(string arguments)
        {
            // Their logs are read and dropped, so that a full pipe never stops them.
            var process = Process.Start(new ProcessStartInfo("/usr/bin/python3", arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            });
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            return process;
        }

        private static void Stop(Process process)
        {
            if (!process.HasExited)
                process.Kill();
        }

        /// <summary>
        /// Tries to connect every 100 ms. Attempts 0 to 99 swallow SocketException, so a 101st
        /// failure, after about 10 seconds of waiting, propagates and fails the start.
        /// </summary>
        private static void WaitFor(Uri server)
        {
            for (var attempt = 0; ; attempt++)
            {
                try
                {
                    using (new TcpClient(server.Host, server.Port))
                        return;
                }
                catch (SocketException) when (attempt < 100)
                {
                    Thread.Sleep(100);
                }
            }
        }
    }
}
