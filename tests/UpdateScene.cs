/*
 * Builds a throwaway install and update server for one test. The constructor copies the built
 * updater into a client folder, points its updateConfig.xml at a local FTP port, starts pyftpdlib
 * serving the server folder and waits until it accepts connections. Write and List prepare files,
 * Read and Has inspect the client folder, and Run launches one updater process and waits for it.
 * Dispose stops the server before deleting everything under one temp root.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace Update.Tests
{
    /// <summary>
    /// A scratch client folder holding the built Update.exe with its config and XML files (and no DLL), and a
    /// pyftpdlib update server on 127.0.0.1 whose root is Server; Run starts "mono Update.exe" in the client folder.
    /// </summary>
    public sealed class UpdateScene : IDisposable
    {
        private readonly string m_root = Path.Combine( Path.GetTempPath(), "UpdateJobs" + Guid.NewGuid().ToString( "N" ) );
        private readonly Process m_ftp;
        public readonly string Server;
        public readonly string Client;
        public readonly string Ip;

        public UpdateScene()
        {
            Server = Path.Combine( m_root, "server" );
            Client = Path.Combine( m_root, "client" );
            Directory.CreateDirectory( Path.Combine( Server, "App" ) );
            // translation/ must exist before wordType.xml is copied into it.
            Directory.CreateDirectory( Path.Combine( Client, "translation" ) );
            foreach (string name in new[] { "Update.exe", "Update.exe.config", "translation/wordType.xml" })
            {
                File.Copy( Path.Combine( AppDomain.CurrentDomain.BaseDirectory, name ), Path.Combine( Client, name ) );
            }
            // Binding port 0 lets the OS choose a free port, which is read back and released so
            // the FTP server can take it.
            TcpListener listener = new TcpListener( IPAddress.Loopback, 0 );
            listener.Start();
            int port = ( ( IPEndPoint )listener.LocalEndpoint ).Port;
            listener.Stop();
            Ip = "127.0.0.1:" + port;
            // UdIp carries the address and port of this scene's server.
            Write( Client, "updateConfig.xml", "<Config><UdIp>" + Ip + "</UdIp></Config>" );
            m_ftp = Process.Start( new ProcessStartInfo( "/usr/bin/python3",
                "-m pyftpdlib -i 127.0.0.1 -p " + port + " -u ftpUpdata -P FTP_PASSWORD -d " + Server )
                { UseShellExecute = false, RedirectStandardError = true } );
            // Reading stderr asynchronously keeps the server from stalling on a full pipe.
            m_ftp.BeginErrorReadLine();
            // Polls until the port accepts a connection: each failure sleeps 100 ms, and the 101st
            // failure fails the test, about ten seconds in all.
            for (int i = 0; ; i++)
            {
                try
                {
                    new TcpClient( "127.0.0.1", port ).Close();
                    break;
                }
                catch (SocketException)
                {
                    Assert.True( i < 100, "the FTP server did not start" );
                    Thread.Sleep( 100 );
                }
            }
        }

        public void Dispose()
        {
            // The server is stopped and waited for before its root folder is deleted.
            m_ftp.Kill();
            m_ftp.WaitForExit();
            Directory.Delete( m_root, true );
        }

        public static string Write( string dir, string name, string text )
        {
            string path = Path.Combine( dir, name );
            Directory.CreateDirectory( Path.GetDirectoryName( path ) );
            File.WriteAllText( path, text );
            return path;
        }

        /// <summary>A file list; each file is given as "Name=Version".</summary>
        public static string List( string mainVersion, params string[] files )
        {
            // MainVersion sits directly under FileList, with no Head. For example, List("1.1.0",
            // "b.txt=1.0") yields MainVersion 1.1.0, VersionInfo v1.1.0 and one File with Name
            // b.txt and Version 1.0.
            string xml = "<FileList><MainVersion>" + mainVersion + "</MainVersion><VersionInfo>v" + mainVersion + "</VersionInfo><UpdataFiles>";
            foreach (string file in files)
            {
                // Each entry must contain =, and nothing is XML-escaped.
                string[] parts = file.Split( '=' );
                xml += "<File><Name>" + parts[0] + "</Name><Version>" + parts[1] + "</Version></File>";
            }
            return xml + "</UpdataFiles></FileList>";
        }

        public string Read( string name )
        {
            return File.ReadAllText( Path.Combine( Client, name ) );
        }

        public bool Has( string name )
        {
            return File.Exists( Path.Combine( Client, name ) );
        }

        /// <summary>Runs the given exe of the client folder under mono, from workDir or else the client folder; returns its exit code (-1 reads 255).</summary>
        public int Run( string exe, string args, string workDir = null )
        {
            // args follows the exe path as one string, so an empty args starts the updater with no
            // arguments.
            ProcessStartInfo info = new ProcessStartInfo( "mono", Path.Combine( Client, exe ) + " " + args )
                { UseShellExecute = false, WorkingDirectory = workDir ?? Client, RedirectStandardOutput = true };
            using (Process process = Process.Start( info ))
            {
                // Draining stdout before waiting avoids a deadlock when the child fills the pipe.
                process.StandardOutput.ReadToEnd();
                // A run over 60 seconds fails the test instead of hanging it.
                Assert.True( process.WaitForExit( 60000 ), "Update.exe did not end" );
                return process.ExitCode;
            }
        }
    }
}
