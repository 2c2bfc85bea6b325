/*
 * End-to-end checks of Update.exe. Each test builds an UpdateScene and arranges file lists and
 * files in its client folder and under App/ on its FTP server. It then runs the updater under mono
 * and inspects the client folder. NewerOnServer is the shared start: a client at list 1.0.0 and a
 * server at 1.1.0 holding only sub/a.txt and b.txt. The server list passed to it therefore decides
 * which files count as newer, unchanged, removed or missing.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace Update.Tests
{
    public class JobTests
    {
        private const string OldList = "1.0.0";

        /// <summary>Client with list 1.0.0 (sub/a.txt, b.txt, c.txt at 1.0) and no sub folder; server with list 1.1.0.</summary>
        private static UpdateScene NewerOnServer( params string[] serverFiles )
        {
            UpdateScene scene = new UpdateScene();
            // The client list names sub/a.txt, but neither the file nor its folder is ever
            // written, so the prompted test can check that it stayed undownloaded.
            UpdateScene.Write( scene.Client, "updateFileList.xml", UpdateScene.List( OldList, "sub/a.txt=1.0", "b.txt=1.0", "c.txt=1.0" ) );
            UpdateScene.Write( scene.Client, "b.txt", "old b" );
            UpdateScene.Write( scene.Client, "c.txt", "old c" );
            UpdateScene.Write( scene.Server, "App/updateFileList.xml", UpdateScene.List( "1.1.0", serverFiles ) );
            UpdateScene.Write( scene.Server, "App/sub/a.txt", "new a" );
            UpdateScene.Write( scene.Server, "App/b.txt", "new b" );
            return scene;
        }

        [Fact]
        public void FtpClient_DownloadsIntoSubfoldersAndRefusesMissingOrOutsideFiles()
        {
            using (UpdateScene scene = new UpdateScene())
            {
                UpdateScene.Write( scene.Server, "App/sub/a.txt", "new a" );
                // The user and password match those UpdateScene gives pyftpdlib, and Ip carries
                // the port as well as the address.
                FtpClient ftp = new FtpClient( scene.Ip, "ftpUpdata", "FTP_PASSWORD" );
                string dir = Path.Combine( scene.Client, "dst" );

                Assert.True( ftp.DownLoadFile( dir, "App/sub/a.txt", "sub/a.txt" ) );
                Assert.Equal( "new a", File.ReadAllText( Path.Combine( dir, "sub/a.txt" ) ) );
                Assert.False( ftp.DownLoadFile( dir, "App/none.txt", "none.txt" ) );
                // dst/../outside.txt resolves to the client folder itself, which is where Has
                // looks, so this check proves the download was refused rather than written one
                // level up.
                Assert.False( ftp.DownLoadFile( dir, "App/sub/a.txt", "../outside.txt" ) );
                Assert.False( scene.Has( "outside.txt" ) );
            }
        }

        [Fact]
        public void BackgroundUpdate_DownloadsNewerFilesDropsRemovedOnesAndKeepsTheNewList()
        {
            // Against the client's 1.0 entries, sub/a.txt goes to 1.1 and must be fetched, while
            // b.txt stays at 1.0 and must keep its old text. c.txt is no longer listed and must be
            // deleted, and Update_.exe is a new entry whose content must end up as Update.exe.
            using (UpdateScene scene = NewerOnServer( "sub/a.txt=1.1", "b.txt=1.0", "Update_.exe=1.0" ))
            {
                UpdateScene.Write( scene.Server, "App/Update_.exe", "new exe" );
                // The server folder is the working directory here, so the client-folder assertions
                // hold only if the updater works from its own folder.
                Assert.Equal( 0, scene.Run( "Update.exe", "App 2", scene.Server ) );

                Assert.Equal( "new a", scene.Read( "sub/a.txt" ) );
                Assert.Equal( "new exe", scene.Read( "Update.exe" ) );
                Assert.Equal( "old b", scene.Read( "b.txt" ) );
                Assert.False( scene.Has( "c.txt" ) );
                // The client list ends up byte for byte equal to the server's, and no
                // updateFileListNew.xml is left behind.
                Assert.Equal( File.ReadAllText( Path.Combine( scene.Server, "App/updateFileList.xml" ) ), scene.Read( "updateFileList.xml" ) );
                Assert.False( scene.Has( "updateFileListNew.xml" ) );
            }
        }

        [Fact]
        public void BackgroundUpdate_WithAFileMissingOnTheServer_KeepsTheOldList()
        {
            // d.txt is listed but never written to the server, so the run must keep the old list
            // while still fetching the files that do exist.
            using (UpdateScene scene = NewerOnServer( "sub/a.txt=1.1", "b.txt=1.1", "d.txt=1.0" ))
            {
                string oldList = scene.Read( "updateFileList.xml" );
                Assert.Equal( 0, scene.Run( "Update.exe", "App 2" ) );

                Assert.Equal( "new a", scene.Read( "sub/a.txt" ) );
                Assert.Equal( "new b", scene.Read( "b.txt" ) );
                Assert.Equal( oldList, scene.Read( "updateFileList.xml" ) );
                Assert.False( scene.Has( "updateFileListNew.xml" ) );
            }
        }

        [Fact]
        public void PromptedUpdate_WithAnUnchangedList_DownloadsNothingAndDropsTheLegacyList()
        {
            using (UpdateScene scene = NewerOnServer())
            {
                // Copying the client list over the server's makes the two identical, so nothing
                // should be fetched.
                File.Copy( Path.Combine( scene.Client, "updateFileList.xml" ), Path.Combine( scene.Server, "App/updateFileList.xml" ), true );
                UpdateScene.Write( scene.Client, "updataFileList.xml", "<FileList />" );
                Assert.Equal( 0, scene.Run( "Update.exe", "App 0" ) );

                Assert.False( scene.Has( "sub/a.txt" ) );
                Assert.Equal( "old b", scene.Read( "b.txt" ) );
                Assert.False( scene.Has( "updateFileListNew.xml" ) );
                Assert.False( scene.Has( "updataFileList.xml" ) );
            }
        }

        [Fact]
        public void LegacyListName_IsFetchedUnderThatName()
        {
            using (UpdateScene scene = new UpdateScene())
            {
                // Only the legacy name exists on both sides, and the run must fetch it under that
                // name while ending with the current name only.
                UpdateScene.Write( scene.Client, "updataFileList.xml", UpdateScene.List( OldList, "a.txt=1.0" ) );
                UpdateScene.Write( scene.Server, "App/updataFileList.xml", UpdateScene.List( "1.1.0", "a.txt=1.1" ) );
                UpdateScene.Write( scene.Server, "App/a.txt", "new a" );
                Assert.Equal( 0, scene.Run( "Update.exe", "App 2" ) );

                Assert.Equal( "new a", scene.Read( "a.txt" ) );
                Assert.False( scene.Has( "updataFileList.xml" ) );
                Assert.True( scene.Has( "updateFileList.xml" ) );
            }
        }

        [Fact]
        public void SelfReplacement_LeavesTheNewCopyAsUpdateExe()
        {
            using (UpdateScene scene = new UpdateScene())
            {
                // One extra byte makes the copy differ from the built Update.exe, so the byte
                // comparison below proves which file ended up in place.
                byte[] copy = File.ReadAllBytes( Path.Combine( scene.Client, "Update.exe" ) ).Concat( new byte[] { 1 } ).ToArray();
                File.WriteAllBytes( Path.Combine( scene.Client, "Update_.exe" ), copy );
                Assert.Equal( 0, scene.Run( "Update_.exe", "App", scene.Server ) );

                Assert.Equal( copy, File.ReadAllBytes( Path.Combine( scene.Client, "Update.exe" ) ) );
                Assert.False( scene.Has( "Update_.exe" ) );
                Assert.False( scene.Has( "Update_D.exe" ) );
            }
        }

        [Fact]
        public void StartWithoutArguments_LogsAndExitsWithMinusOne()
        {
            using (UpdateScene scene = new UpdateScene())
            {
                // A -1 exit code is seen as 255 by the parent process, and the message is looked
                // up in Update.log in the client folder.
                Assert.Equal( 255, scene.Run( "Update.exe", "" ) );
                Assert.Contains( "Insufficient input parameters！", scene.Read( "Update.log" ) );
            }
        }
    }
}
