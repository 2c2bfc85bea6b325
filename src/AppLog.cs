using log4net;
using log4net.Config;
using System;
using System.IO;

namespace Update
{
    /// <summary>
    /// 日志，经 log4net 写入 Update.exe 旁的日志文件（配置见 App.config）
    /// </summary>
    public static class AppLog
    {
        // 不保存 log4net 类型的字段：Program.Main 挂上 AssemblyResolve 之前就会加载本类
        // 配置固定读 Update.exe.config，以 Update_.exe 运行时也写同一日志
        static AppLog()
        {
            XmlConfigurator.Configure( new FileInfo( AppDomain.CurrentDomain.BaseDirectory + "/Update.exe.config" ) );
        }

        public static void Info( string msg )
        {
            LogManager.GetLogger( typeof( AppLog ) ).Info( msg );
        }

        public static void Error( string msg )
        {
            LogManager.GetLogger( typeof( AppLog ) ).Error( msg );
        }
    }
}
