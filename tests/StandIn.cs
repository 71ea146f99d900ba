using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace RFIDReaderAPI.Tests
{
    /// <summary>
    /// Starts the reader stand-in (and, for a serial line, a socat pair of ports) and ends them by
    /// their process ids.
    /// </summary>
    public sealed class StandIn : IDisposable
    {
        private readonly Process reader;
        private readonly Process line;

        /// <summary>
        /// The link id to open: "127.0.0.1:PORT" on TCP, the library side's port on serial.
        /// </summary>
        public readonly string Link;

        /// <summary>
        /// kind is "reader" or "modbus"; address null gives TCP, else a serial line with the
        /// stand-in at that address.
        /// </summary>
        public StandIn(string kind, string address = null)
        {
            if (address == null)
            {
                TcpListener free = new TcpListener(IPAddress.Loopback, 0);
                free.Start();
                Link = "127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port;
                free.Stop();
                reader = Start("mono", StandInExe() + " " + kind + " tcp:" + Link.Split(':')[1]);
            }
            else
            {
                string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(folder);
                Link = Path.Combine(folder, "A");
                string other = Path.Combine(folder, "B");
                line = Start("socat", "pty,raw,echo=0,link=" + Link + " pty,raw,echo=0,link=" + other);
                for (int i = 0; i < 100 && !(File.Exists(Link) && File.Exists(other)); i++)
                {
                    Thread.Sleep(50);
                }
                reader = Start("mono", StandInExe() + " " + kind + " serial:" + other + ":" + address);
            }
            Assert.Equal("ready", reader.StandardOutput.ReadLine());
        }

        private static string StandInExe()
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ReaderStandIn.exe");
        }

        private static Process Start(string program, string arguments)
        {
            return Process.Start(new ProcessStartInfo(program, arguments) { UseShellExecute = false, RedirectStandardOutput = true });
        }

        public void Dispose()
        {
            foreach (Process process in new[] { reader, line })
            {
                if (process != null)
                {
                    process.Kill();
                    process.WaitForExit();
                }
            }
        }
    }
}
