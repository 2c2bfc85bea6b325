/*
 * Entry point of an updater that loads its dependent assemblies from embedded resources, allows
 * one instance through a named mutex, and, when run as the copy named Update_, swaps that copy in
 * as Update.exe and exits. Otherwise it requires at least one argument, which PraseExe turns into
 * StrArg, and then calls UpdataManage in a fixed order: DownLoadConfig, then CheckConfig, then
 * CheckMainVersion, then Updata. StrArg "1" shows a checking dialog while the download runs on a
 * worker thread. Any other value downloads with no dialog, where "0" asks before updating and
 * other values update silently.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Reflection;
using System.IO;
using Microsoft.VisualBasic.Devices;
using System.Diagnostics;

namespace Update
{
    static class Program
    {
        static public Mutex Run;

        static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            Console.WriteLine("args.Name: " + args.Name);
            Console.WriteLine("new AssemblyName(args.Name).Name: " + new AssemblyName(args.Name).Name);

            // 这样可以规避安装路径的问题
            string resourceName = "Update." + new AssemblyName(args.Name).Name + ".dll";

            Console.WriteLine("resourceName: " + resourceName);
            using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName))
            {
                if (stream == null)
                {
                    return null;
                }
                Byte[] assemblyData = new Byte[stream.Length];
                stream.Read(assemblyData, 0, assemblyData.Length);
                return Assembly.Load(assemblyData);
            }
        }

        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static int Main(string[] args)
        {
            // Registered first so that any later code needing an embedded assembly can resolve it.
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);
            bool isRun;
            // Creating the mutex with initial ownership sets isRun to false when another process
            // already created "SmsProgram", and that case exits with -1. The static field keeps a
            // reference for the life of Main.
            Run = new Mutex(true, "SmsProgram", out isRun);
            if (!isRun)
            {
                return -1;
            }
            Process cur = Process.GetCurrentProcess();
            // Self-replacement step for the Update_ copy: the old Update.exe is renamed aside to
            // Update_D.exe, this copy takes the name Update.exe, and the renamed old file is
            // deleted if present.
            if (cur.ProcessName.Equals("Update_"))
            {
                AppLog.Info("ProcessName.Equals(Update_)！");
                Computer computer = new Computer();
                computer.FileSystem.RenameFile(Application.StartupPath + "/Update.exe", "Update_D.exe");
                computer.FileSystem.RenameFile(Application.StartupPath + "/Update_.exe", "Update.exe");
                AppLog.Info("Before Rename Update.exe！");
                if (File.Exists(Application.StartupPath + "/Update_D.exe"))
                {
                    File.Delete(Application.StartupPath + "/Update_D.exe");
                    AppLog.Info("Delete Update_D.exe !");
                }
                return 0;
            }
            // A normal run removes any Update_D.exe left behind by an earlier swap.
            if (File.Exists(Application.StartupPath + "/Update_D.exe"))
            {
                File.Delete(Application.StartupPath + "/Update_D.exe");
                AppLog.Info("Delete Update_D.exe !");
            }


             // Chooses between the English and Chinese text for every dialog shown below.
             bool isEnglish = LanguageManage.Instance().LanguageType == LanguageType.English;
            if (args.Count() < 1)
            {
                AppLog.Error("Insufficient input parameters！");
                return -1;
            }
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            UpdataManage updataManage = new UpdataManage();
            updataManage.PraseExe(args);

            // Interactive mode: the result of the checking dialog decides whether the download
            // counts as successful.
            if (updataManage.StrArg.Equals("1"))
            {//调试下载最新程序
                FrmChecking frmChecking = new FrmChecking(isEnglish?"Checkting…":"检测中");
                // DownLoadConfig runs off the UI thread and receives the dialog. Any result other
                // than OK is reported as an unreachable server and returns -1.
                Thread thCheck = new Thread(() => 
                {
                    updataManage.DownLoadConfig(frmChecking);
                });
                // 对话框显示后再开始下载，下载结束时才能关闭它
                frmChecking.Shown += (s, e) => thCheck.Start();
                if (frmChecking.ShowDialog() != DialogResult.OK)
                {
                    FrmAsk frmcfgAsk = new FrmAsk();
                    frmcfgAsk.SetText(isEnglish?"Prompt":"提示", isEnglish? "Failed to access upgrading server!": "无法访问服务器!");
                    frmcfgAsk.ShowButton(false, true);
                    frmcfgAsk.ShowDialog();
                    return -1;
                }
                AppLog.Info("Cance to update!");
                // A true result from CheckConfig is treated as already up to date, so only false
                // leads on to the program version check.
                if (!updataManage.CheckConfig())
                {
                    // A true result means a newer main program is available and the user is asked
                    // before updating.
                    if (updataManage.CheckMainVersion())
                    {
                        AppLog.Info("New version!");
                        string strMsg = updataManage.GetVerisonInfo();
                        FrmAsk frmAsk = new FrmAsk();
                        frmAsk.SetText(isEnglish? "New version": "检测到版本更新",
                            strMsg + (isEnglish? "Exit to update now?":"是否立即关闭程序进行更新？"));
                        if (frmAsk.ShowDialog() == DialogResult.OK)
                        {
                            if (updataManage.Updata())
                            {
                                FrmAsk upok = new FrmAsk();
                                upok.SetText(isEnglish? "Prompt":"提示", isEnglish ? "Updated.":"更新结束!");
                                upok.ShowButton(false, true);
                                upok.ShowDialog();
                            }

                            else
                            {
                                AppLog.Error("Update failed！");
                            }
                        }
                        else
                        {
                            AppLog.Info("Cance to update!");
                        }

                    }
                    else
                    {
                        AppLog.Info("Latest version already.");
                        FrmAsk fask = new FrmAsk();
                        fask.SetText(isEnglish? "Prompt":"提示", isEnglish ? "Latest version already.": "已经是最新版本!");
                        fask.ShowButton(false, true);
                        fask.ShowDialog();
                        // When no update is needed, the downloaded configuration is removed
                        // through DeleteConfig.
                        updataManage.DeleteConfig();
                    }
                }
                else
                {
                    AppLog.Info("Latest version already.");
                    FrmAsk frmcfgAsk = new FrmAsk();
                    frmcfgAsk.SetText(isEnglish? "Prompt":"提示", isEnglish ? "Latest version already." : "已经是最新版本!");
                    frmcfgAsk.ShowButton(false, true);
                    frmcfgAsk.ShowDialog();
                    updataManage.DeleteConfig();
                }
            }
            else
            { //由mes.app下载最新程序
                // Non-interactive mode passes no dialog. A false result ends the run silently with
                // 0.
                if (updataManage.DownLoadConfig(null))
                {//下载.config文件
                    if (!updataManage.CheckConfig())
                    {//配置文件版本比较
                        if (updataManage.CheckMainVersion())
                        {//程序版本比较
                            //强制升级
                            if (updataManage.StrArg.Equals("0"))
                            {
                                // Asks the user before updating. Declining deletes the
                                // configuration, which the interactive mode does not do.
                                string strMsg = updataManage.GetVerisonInfo();
                                FrmAsk frmAsk = new FrmAsk();
                                frmAsk.SetText(isEnglish? "New version":"检测到版本更新",
                                    strMsg + (isEnglish?"Exit to update now?":"是否立即关闭程序进行更新？"));
                                if (frmAsk.ShowDialog() == DialogResult.OK)
                                {
                                    if (updataManage.Updata())
                                    {
                                        FrmAsk upok = new FrmAsk();
                                        upok.SetText(isEnglish? "Prompt":"提示", isEnglish ? "Updated." : "更新结束!");
                                        upok.ShowButton(false, true);
                                        upok.ShowDialog();
                                        AppLog.Info("Update finished！");
                                    }
                                    else
                                    {
                                        AppLog.Error("Failed to update！");
                                    }
                                }
                                else
                                {
                                    updataManage.DeleteConfig();
                                }
                            }
                            //后台升级
                            else
                            {
                                // Updates in the background with no prompt. The outcome is only
                                // logged.
                                if (updataManage.Updata())
                                {
                                    AppLog.Info("Update finished！");
                                }
                                else
                                {
                                    AppLog.Error("Failed to update！");
                                }
                            }
                        }
                        else
                        {
                            updataManage.DeleteConfig();
                        }
                    }
                    else
                    {
                        updataManage.DeleteConfig();
                    }
                }
            }
            // Both modes end here with 0 whether or not Updata succeeded. Only the mutex, argument
            // and interactive download failures return -1.
            return 0;
        }
    }
}
