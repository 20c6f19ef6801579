/*
 * Runs the level server as a child process on a free loopback port, giving it its own copy of the
 * bundled levels so the editor can be run against it and the file read back. The constructor
 * copies the levels, picks a port, starts the server and waits until it accepts connections.
 * Editor launches the example in editor mode with an HTTP proxy pointing at that port, and Levels
 * decodes the file. Dispose stops the server.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Game.Tests
{
    /// <summary>The level-server stand-in in its own process on 127.0.0.1, with a levels file of its own.</summary>
    public sealed class LevelServerRun : IDisposable
    {
        private readonly Process process;
        /// <summary>
        /// Each instance gets its own file in a fresh folder, so the server's writes stay out of
        /// the bundled levels.
        /// </summary>
        public readonly string file = Path.Combine(ExampleRun.FreshDir(), "levels.json");
        public readonly int port;

        public LevelServerRun()
        {
            File.Copy(Path.Combine(AppContext.BaseDirectory, "Resources", "levels.bytes"), file);
            // Binding to port 0 lets the system pick a free port; the listener stops right away so
            // the server can bind the same number.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string dll = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../../stubs/LevelServer/bin/Debug/net10.0/LevelServer.dll"));
            process = Process.Start(new ProcessStartInfo("dotnet", $"{dll} --file {file} --urls http://127.0.0.1:{port}")
            {
                RedirectStandardOutput = true,
                UseShellExecute = false,
            });
            // An empty handler drains the server's output, so the redirected pipe never fills and
            // blocks it.
            process.OutputDataReceived += (sender, e) => { };
            process.BeginOutputReadLine();
            // Tries a TCP connection every 100 ms, up to 150 times or about 15 seconds. The first
            // successful connect returns; if none succeeds, the constructor still returns.
            for (int i = 0; i < 150; i++)
            {
                try
                {
                    using TcpClient client = new TcpClient("127.0.0.1", port);
                    return;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
        }

        /// <summary>The editor started as a user does, reaching this server through http_proxy.</summary>
        public string Editor(string input) => ExampleRun.Run(input, args: "editor", env: new Dictionary<string, string>
        {
            ["http_proxy"] = "http://127.0.0.1:" + port,
            ["no_proxy"] = "",
        });

        /// <summary>What the server holds, decoded as the editor decodes it.</summary>
        public LevelEditorLevels Levels() =>
            UnityEngine.JsonUtility.FromJson<LevelEditorLevels>(Encoding.Unicode.GetString(File.ReadAllBytes(file)));

        /// <summary>
        /// Kills the server and waits for it to exit; the levels file and its folder stay on disk.
        /// </summary>
        public void Dispose()
        {
            process.Kill();
            process.WaitForExit();
        }
    }
}
