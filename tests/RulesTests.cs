/*
 * Unit checks of FileCompare and XmlLoader against files in a scratch temp folder. xUnit builds a
 * new instance for each test, so the constructor and Dispose give every test its own empty folder
 * and remove it afterwards.
 */
using System;
using System.IO;
using Xunit;

namespace Update.Tests
{
    public class RulesTests : IDisposable
    {
        private readonly string m_dir = Path.Combine( Path.GetTempPath(), "UpdateRules" + Guid.NewGuid().ToString( "N" ) );

        public RulesTests()
        {
            Directory.CreateDirectory( m_dir );
        }

        public void Dispose()
        {
            Directory.Delete( m_dir, true );
        }

        [Fact]
        public void VesionCompare_IsTrueOnlyForANewerVersion()
        {
            // Parts compare as numbers, not text: 10 is above 9 here, and 2 is below 10 on the
            // next line. The cases also show that an extra fourth part counts as newer, that the
            // first part decides before any later one, and that any version beats an empty one.
            Assert.True( FileCompare.VesionCompare( "1.2.10", "1.2.9" ) );
            Assert.False( FileCompare.VesionCompare( "1.2.9", "1.10.0" ) );
            Assert.False( FileCompare.VesionCompare( "1.2.0", "1.2.0" ) );
            Assert.True( FileCompare.VesionCompare( "1.0.0.1", "1.0.0" ) );
            Assert.False( FileCompare.VesionCompare( "1.9.9.9", "2.0.0" ) );
            Assert.True( FileCompare.VesionCompare( "1.1.0", "" ) );
        }

        [Fact]
        public void CompareMd5_IsTrueOnlyForTheSameContent()
        {
            string a = UpdateScene.Write( m_dir, "a.xml", "<a>1</a>" );
            string b = UpdateScene.Write( m_dir, "b.xml", "<a>1</a>" );
            Assert.True( FileCompare.CompareMd5( a, b ) );
            Assert.False( FileCompare.CompareMd5( a, UpdateScene.Write( m_dir, "c.xml", "<a>2</a>" ) ) );
            Assert.False( FileCompare.CompareMd5( a, Path.Combine( m_dir, "missing.xml" ) ) );
            // A read-sharing handle still lets both files be hashed, while handles opened with
            // FileShare.None make the compare return false instead of throwing.
            using (File.OpenRead( a ))
            {
                Assert.True( FileCompare.CompareMd5( a, b ) );
            }
            using (File.Open( a, FileMode.Open, FileAccess.Read, FileShare.None ))
            using (File.Open( b, FileMode.Open, FileAccess.Read, FileShare.None ))
            {
                Assert.False( FileCompare.CompareMd5( a, b ) );
            }
        }

        [Fact]
        public void XmlLoader_ReadsNodesOfAFileList()
        {
            // The list wraps MainVersion in Head and puts comments between and inside File
            // elements, so the asserts show that lookups reach nested nodes and skip comments.
            XmlLoader loader = XmlLoader.Load( UpdateScene.Write( m_dir, "list.xml",
                "<FileList><Head><MainVersion>1.1.0</MainVersion></Head><UpdataFiles>" +
                "<File><Name>sub/a.txt</Name><Version>1.1</Version></File><!-- b -->" +
                "<File><Name>b.txt</Name><!-- 1.0 --><Version>1.0</Version></File></UpdataFiles></FileList>" ) );

            Assert.Equal( "1.1.0", loader.GetNodeValue( "MainVersion" ) );
            // An absent node reads as an empty string, an absent parent as an empty list, and a
            // missing file loads as null.
            Assert.Equal( string.Empty, loader.GetNodeValue( "VersionInfo" ) );
            var files = loader.GetNodesValue( "UpdataFiles", "File" );
            Assert.Equal( 2, files.Count );
            Assert.Equal( "sub/a.txt", files[0]["Name"] );
            Assert.Equal( "1.0", files[1]["Version"] );
            Assert.Empty( loader.GetNodesValue( "Missing", "File" ) );
            Assert.Null( XmlLoader.Load( Path.Combine( m_dir, "missing.xml" ) ) );
        }
    }
}
