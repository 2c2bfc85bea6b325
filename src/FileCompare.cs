/*
 * Compares files by their MD5 digest and compares dotted version strings. CompareMd5 checks that
 * both paths exist and hashes each through GetMD5HashFromFile. A failed hash comes back as an
 * empty string and counts as a mismatch. VesionCompare walks the numeric parts of two versions in
 * step.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Security.Cryptography;
using Update;

namespace Update
{
    class FileCompare
    {


        public static bool CompareMd5( string file1, string file2 )
        {
            AppLog.Info( "File1：" + file1 + " File2： " + file2 );
            if (!File.Exists( file1 ) || !File.Exists( file2 ))
            {
                AppLog.Error( "File is not exist can't compare MD5!" );
                return false;
            }
            // An empty result means hashing file1 failed, and the md5 != "" test keeps two failed
            // hashes from counting as equal.
            string md5 = GetMD5HashFromFile( file1 );
            return md5 != "" && md5 == GetMD5HashFromFile( file2 );
        }
        /// <summary>
        /// 计算文件的MD5值
        /// </summary>
        /// <param name="fileName">文件全名</param>
        /// <returns></returns>
        public static string GetMD5HashFromFile( string fileName )
        {
            try
            {
                FileStream file = new FileStream( fileName, FileMode.Open, FileAccess.Read );
                MD5 md5 = new MD5CryptoServiceProvider();
                byte[] retVal = md5.ComputeHash( file );
                file.Close();
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < retVal.Length; i++)
                {
                    // "x2" writes two lowercase hex digits per byte, so the 16-byte MD5 becomes a
                    // 32-character string.
                    sb.Append( retVal[i].ToString( "x2" ) );
                }
                return sb.ToString();
            }
            catch (System.Exception ex)
            {
                AppLog.Error( "GetMD5HashFromFile() fail,error:" + ex.Message );
                return "";
            }
        }

        /// <summary>
        /// Returns true only when version1 is strictly newer. Parts are compared as integers, so
        /// "1.2.10" beats "1.2.9", and a part that is not an integer makes Int32.Parse throw.
        /// </summary>
        public static bool VesionCompare( string version1, string version2 )
        {
            string[] Lstr1 = version1.Split( new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries );
            string[] Lstr2 = version2.Split( new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries );

            for (int i = 0; i < Lstr1.Count() && i < Lstr2.Count(); i++)
            {
                if (System.Int32.Parse( Lstr1[i].Trim() ) > System.Int32.Parse( Lstr2[i].Trim() ))
                {
                    return true;
                }
                else if (System.Int32.Parse( Lstr1[i].Trim() ) < System.Int32.Parse( Lstr2[i].Trim() ))
                {
                    return false;
                }
            }
            // When all shared parts are equal the longer version wins, so "1.2.0" is newer than
            // "1.2", while "1.2" against "1.2" returns false.
            return Lstr1.Count() > Lstr2.Count();
        }
    }
}
