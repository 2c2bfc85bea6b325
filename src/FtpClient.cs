/*
 * Downloads one file at a time over FTP into a local directory. The constructor keeps the host and
 * a credential. DownLoadFile first checks with IsInsideDir that the relative target path stays
 * under the destination directory. It then sends a RETR request, creates any missing
 * subdirectories from the target path, and copies the response stream into the file. Failures
 * inside the download are logged through AppLog and reported as false.
 */
using System;
using System.Net;
using System.IO;

namespace Update
{
    class FtpClient
    {
        string m_ip;
        private System.Net.NetworkCredential m_authenticity;//认证
        /// <summary>
        /// Replaced by each DownLoadFile call, so concurrent calls on one instance share this
        /// field.
        /// </summary>
        private System.Net.FtpWebRequest m_ftpRequest = null;
        public FtpClient( string ip, string useName, string password )
        {
            m_ip = ip;
            m_authenticity = new NetworkCredential( useName, password );
        }
      
        /// <summary>
        /// 返回是否成功
        /// </summary>
        /// <param name="dstDir">目标包路径</param>
        /// <param name="srcFileName">源包路径</param>
        /// <param name="dstFileName">源包相对路径(解决压缩包多级路径问题)</param>
        /// <returns></returns>
        public bool DownLoadFile( string dstDir, string srcFileName, string dstFileName )
        {
            AppLog.Info( "DownLoadFile dstDir:" + dstDir );
            AppLog.Info( "DownLoadFile srcFileName:" + srcFileName );
            AppLog.Info( "DownLoadFile dstFileName:" + dstFileName );
            // This runs outside the try, so an error while creating dstDir reaches the caller
            // instead of returning false.
            if (!Directory.Exists( dstDir ))
            {
                Directory.CreateDirectory( dstDir );
            }
            Stream ftpStream = null;
            FileStream outputStream = null;
            //Download
            try
            {
                // Rejects target paths that resolve outside dstDir, such as a dstFileName of
                // "../x.dll", before any network request is made.
                if (!IsInsideDir( dstDir, dstDir + "/" + dstFileName ))
                {
                    AppLog.Error( "DownLoadFile target path is outside dstDir: " + dstFileName );
                    return false;
                }
                string url = "ftp://" + m_ip + "/" + srcFileName;
                AppLog.Info( "url: " + url );
                m_ftpRequest = ( System.Net.FtpWebRequest )System.Net.FtpWebRequest.Create( url );
                AppLog.Info( "Create url finished." );
                if (null == m_ftpRequest)
                {
                    AppLog.Error( "m_ftpRequest is null!" );
                }
                m_ftpRequest.Credentials = m_authenticity;
               m_ftpRequest.Method = "RETR";
               FtpWebResponse response =
                    ( FtpWebResponse )m_ftpRequest.GetResponse();
                try
                {
                   AppLog.Info( "GetResponse finished." );
                    if (response == null)
                    {
                        AppLog.Info( "response is null." );
                        return false;
                    }
                   ftpStream = response.GetResponseStream();
                    AppLog.Info( "GetResponseStream finished." );
                   // Creates the parent folders of a nested target. For "lib/sub/a.dll" the last
                   // separator is at index 7, so dstDir/lib/sub is created. Either separator style
                   // counts, and a separator only at index 0 creates nothing.
                   int m = dstFileName.LastIndexOf( "/" );
                   int n = dstFileName.LastIndexOf( "\\" );
                   if (m > 0 || n > 0)
                   {
                       String strTempPath = dstFileName.Substring( 0, m>n?m:n );
                        if (!Directory.Exists( dstDir + "/" + strTempPath ))
                        {
                            Directory.CreateDirectory( dstDir + "/" + strTempPath );
                            AppLog.Info( "CreateDirectory dstDir: " + dstDir + "/" + strTempPath );
                        }
                   }
                   // File.Create overwrites any existing file of that name.
                   outputStream = File.Create( dstDir + "/" + dstFileName );
                   AppLog.Info( "Create successed filepath: " + dstDir + "/" + dstFileName );

                    // Copies in 1 KB blocks until Read returns 0, which marks the end of the
                    // transfer.
                    byte[] buffer = new byte[1024];
                    while( true )
                    {
                        int readCount = ftpStream.Read( buffer, 0, buffer.Length );
                        if (readCount == 0)
                        {
                            break;
                        }
                        outputStream.Write( buffer, 0, readCount );
                    }
                    AppLog.Info( srcFileName + " Update finished! " );
                }
                finally
                {
                    // Closing here releases the local file, the FTP stream and the response on
                    // both success and error.
                    if (outputStream != null)
                    {
                        outputStream.Close();
                    }
                    if (ftpStream != null)
                    {
                        ftpStream.Close();
                    }
                    if (response != null)
                    {
                        response.Close();
                    }
                }
            }
            catch (UriFormatException e)
            {
                AppLog.Error( e.Message );
                return false;
            }
            catch (WebException e)
            {
                AppLog.Error( e.Message );
                // When the WebException carries a server response, that response body is logged
                // too.
                if (e.Response != null)
                {
                    StreamReader sr = new System.IO.StreamReader( e.Response.GetResponseStream() );
                    AppLog.Error( sr.ReadToEnd() );
                }
                return false;
            }
            catch (IOException e)
            {
                AppLog.Error( e.Message );
                return false;
            }
            catch (Exception e)
            {
                AppLog.Error( e.Message );
                return false;
            }
            return true;
        }

        /// <summary>
        /// Resolves both paths to absolute form and checks, ignoring case, that the target starts
        /// with the base plus one separator. The separator keeps C:\app2\x from passing as inside
        /// C:\app.
        /// </summary>
        private static bool IsInsideDir( string baseDir, string path )
        {
            string fullBase = Path.GetFullPath( baseDir ).TrimEnd( '\\', '/' ) + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath( path );
            return fullPath.StartsWith( fullBase, StringComparison.OrdinalIgnoreCase );
        }
    }
}
