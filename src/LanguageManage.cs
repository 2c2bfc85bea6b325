/*
 * Lazily creates one shared instance that reads the UI language from an XML file under the
 * application's startup folder. It exposes that language as LanguageType, which the forms use to
 * choose English or Chinese text.
 */
using log4net;
using log4net.Config;
using System;
using System.Windows.Forms;
using Update;

namespace Update
{
    public class LanguageManage
    {
        const string m_languageConfig = "/translation/wordType.xml";
        static object m_ob = new object( );
        LanguageType m_languageType;
        public LanguageType LanguageType
        {
            get { return m_languageType; }
        }

        /// <summary>
        /// 管理器实例
        /// </summary>
        private static LanguageManage m_languageManage;

        /// <summary>
        /// 获取单例读取配置文件信息
        /// </summary>
        /// <returns></returns>
        public static LanguageManage Instance( )
        {
            // Double-checked locking: the outer test skips the lock once the instance exists, and
            // the inner one stops two racing threads from both constructing it.
            if (m_languageManage == null)
            {
                lock (m_ob)
                {
                    if (m_languageManage == null)
                    {
                        m_languageManage = new LanguageManage( );
                    }
                }
            }
            return m_languageManage;
        }

        /// <summary>
        /// 构造方法，私有，无法直接实例化
        /// </summary>
        private LanguageManage( ) {
            try
            {
                XmlLoader xmlLoader = XmlLoader.Load( Application.StartupPath + m_languageConfig );
                string strRes = xmlLoader.GetNodeValue("Value");
                // Any value other than "english", in any letter case, selects Chinese.
                if (strRes.ToLower().Equals("english"))
                {
                    m_languageType = LanguageType.English;
                }
                else {
                    m_languageType = LanguageType.Chinese;
                }
            }catch{
                // If the file cannot be read or parsed, m_languageType keeps its enum default and
                // the error is only logged.
                AppLog.Error( "Language file corruption!" );
            } 
        }
    }
}
