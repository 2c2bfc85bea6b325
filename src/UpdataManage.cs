/*
 * Updates a program folder from an FTP server by comparing a local XML file list with a freshly
 * downloaded one. The constructor reads the server address, and PraseExe then supplies the program
 * name, which serves both as the FTP folder and as the executable to restart. DownLoadConfig
 * fetches the remote list as updateFileListNew.xml, which the check methods and DownFiles read
 * alongside the local list. Updata stops the running programs and runs DownFiles on a worker
 * thread behind a progress dialog. frm_ActUpdateFinished then promotes the new list and restarts
 * the program; when the second argument is "2", no dialog is shown.
 */
namespace Update
{
    using Microsoft.VisualBasic.Devices;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Windows.Forms;

    internal class UpdataManage
    {
        /// <summary>
        /// Name of the local file list. Load switches it to updataFileList.xml when this file is
        /// absent, and the remote list is fetched under whichever name is chosen.
        /// </summary>
        private string m_fileListOld = "updateFileList.xml";
        private const string m_pathConfig = "updateConfig.xml";
        private const string m_fileListNew = "updateFileListNew.xml";
        public const string m_strDeleteName = "Update_D.exe";
        public const string m_strNewUpdateName = "Update_.exe";
        public const string m_strOldUpdateName = "Update.exe";
        private FtpClient m_ftp;
        private string m_ip;
        /// <summary>
        /// Read once at construction, so every message from this instance uses the language active
        /// at that moment.
        /// </summary>
        private bool m_isEnglish = (LanguageManage.Instance().LanguageType == LanguageType.English);
        private string m_processName;
        private const string m_strPPTName = "PPTService";
        /// <summary>
        /// Optional second argument, "0" when none is given. The value "2" suppresses every prompt
        /// and the progress dialog.
        /// </summary>
        private string m_strArg = "0";
        private const string m_strWatchdogName = "TouchDeamon";

        public UpdataManage()
        {
            this.Load();
        }

        /// <summary>
        /// Waits one second after the result is set, then closes the form through BeginInvoke. The
        /// close is only issued when called from a thread other than the form's, as it is from
        /// DownFiles.
        /// </summary>
        private void CloseForm(Form frm)
        {
            try
            {
                Thread.Sleep(1000);
                if ((frm != null) && frm.InvokeRequired)
                {
                    frm.BeginInvoke(new Action(frm.Close));
                }
            }
            catch (Exception exception)
            {
                AppLog.Error(exception.Message);
            }
        }

        /// <summary>
        /// Returns FileCompare.CompareMd5 over the local and downloaded lists, both taken from the
        /// startup folder.
        /// </summary>
        public bool CheckConfig()
        {
            return FileCompare.CompareMd5(Application.StartupPath + "/" + this.m_fileListOld, Application.StartupPath + "/" + m_fileListNew);
        }

        /// <summary>
        /// A missing list leaves its version as an empty string, which is still passed to
        /// FileCompare.VesionCompare with the new version first.
        /// </summary>
        public bool CheckMainVersion()
        {
            string oldVersion = "";
            string newVersion = "";
            XmlLoader loader = XmlLoader.Load(Application.StartupPath + "/" + this.m_fileListOld);
            if (loader != null)
            {
                oldVersion = loader.GetNodeValue("MainVersion");
            }
            AppLog.Info("CheckMainVersion-loadxml: " + Application.StartupPath + "/" + m_fileListNew);
            XmlLoader newLoader = XmlLoader.Load(Application.StartupPath + "/" + m_fileListNew);
            if (newLoader != null)
            {
                newVersion = newLoader.GetNodeValue("MainVersion");
            }
            return FileCompare.VesionCompare(newVersion, oldVersion);
        }

        /// <summary>
        /// Errors are logged, not thrown. frm_ActUpdateFinished calls this after possibly moving
        /// the file away.
        /// </summary>
        public void DeleteConfig()
        {
            try
            {
                AppLog.Info("Delete config, path: " + Application.StartupPath + "/" + m_fileListNew);
                System.IO.File.Delete(Application.StartupPath + "/" + m_fileListNew);
            }
            catch (Exception exception)
            {
                AppLog.Error(exception.Message);
            }
        }

        /// <summary>
        /// Downloads "&lt;process name&gt;/&lt;local list name&gt;" into the startup folder as
        /// updateFileListNew.xml, so PraseExe must have run first. When called off the form's
        /// thread, the form's DialogResult becomes OK or Cancel from the outcome; any exception
        /// yields false.
        /// </summary>
        public bool DownLoadConfig(FrmChecking frm)
        {
            try
            {
                AppLog.Info("DownLoadConfig,path: " + Application.StartupPath + "; src name : " + this.m_processName + "/" + this.m_fileListOld + " dst name: " + m_fileListNew);
                bool bRes = this.m_ftp.DownLoadFile(Application.StartupPath, this.m_processName + "/" + this.m_fileListOld, m_fileListNew);
                if ((frm != null) && frm.InvokeRequired)
                {
                    frm.DialogResult = bRes ? DialogResult.OK : DialogResult.Cancel;
                }
                return bRes;
            }
            catch (Exception exception)
            {
                AppLog.Error(exception.Message);
                return false;
            }
        }

        /// <summary>
        /// Runs on the worker thread started by Updata. Each new-list entry is downloaded unless
        /// the old list has an entry with the same Name for which FileCompare.VesionCompare(new,
        /// old) is false. Old entries missing from the new list are then deleted from disk. The
        /// result goes to frm.SetResult, and the form is closed unless in silent mode.
        /// </summary>
        private void DownFiles(FrmChecking frm)
        {
            bool bRes = true;
            try
            {
                List<string> failedFiles = new List<string>();
                XmlLoader loader = XmlLoader.Load(Application.StartupPath + "/" + this.m_fileListOld);
                // Empty lists are used when a file is missing, so with no local list every new
                // entry is downloaded and nothing is deleted.
                List<Dictionary<string, string>> oldFiles = new List<Dictionary<string, string>>();
                if (loader != null)
                {
                    oldFiles = loader.GetNodesValue("UpdataFiles", "File");
                }
                AppLog.Info("DownFiles-loadxml: " + Application.StartupPath + "/" + m_fileListNew);
                XmlLoader newLoader = XmlLoader.Load(Application.StartupPath + "/" + m_fileListNew);
                List<Dictionary<string, string>> newFiles = new List<Dictionary<string, string>>();
                if (newLoader != null)
                {
                    newFiles = newLoader.GetNodesValue("UpdataFiles", "File");
                }
                if (newFiles.Count() > 0)
                {
                    foreach (Dictionary<string, string> newFile in newFiles)
                    {
                        // An entry without a Name element throws here and ends the whole pass in
                        // the outer catch with a false result.
                        string fileName = newFile["Name"];
                        if ((loader != null) && (oldFiles.Count() > 0))
                        {
                            // This match compares names exactly, while the deletion pass below
                            // treats backslash and slash as equal.
                            Dictionary<string, string> item = oldFiles.Find(dic => dic["Name"] == fileName);
                            if ((item != null) && (item.Count() > 0))
                            {
                                AppLog.Info("VesionCompare fileName: " + fileName + " version1:" + newFile["Version"] + " version2: " + item["Version"]);
                                if (!FileCompare.VesionCompare(newFile["Version"], item["Version"]))
                                {
                                    continue;
                                }
                            }
                        }
                        // Names come from the downloaded list, so each must resolve under the
                        // startup folder before anything is written. A rejected name counts as a
                        // failed file.
                        if (!IsInsideStartupPath(fileName))
                        {
                            AppLog.Error("File name outside of application folder: " + fileName);
                            bRes = false;
                            failedFiles.Add(fileName);
                            continue;
                        }
                        // The remote path is the entry name under the process-name folder; the
                        // local target is the same name relative to the startup folder.
                        if (!this.m_ftp.DownLoadFile(Application.StartupPath, this.m_processName + "/" + fileName, fileName))
                        {
                            bRes = false;
                            failedFiles.Add(fileName);
                        }
                    }
                }
                // Removes files listed locally but absent from the new list. Backslashes are
                // turned into slashes on both sides, so a\b.dll matches a/b.dll.
                foreach (Dictionary<string, string> oldFile in oldFiles)
                {
                    string oldName = oldFile["Name"];
                    Dictionary<string, string> item = newFiles.Find(dic => dic["Name"].Replace(@"\", "/") == oldName.Replace(@"\", "/"));
                    if (item == null)
                    {
                        if (!IsInsideStartupPath(oldName))
                        {
                            AppLog.Error("File name outside of application folder: " + oldName);
                            continue;
                        }
                        // A locked file or any other failure here ends the pass in the outer catch
                        // and marks the update failed.
                        System.IO.File.Delete(Application.StartupPath + "/" + oldName);
                    }
                }
                if (!bRes)
                {
                    // Builds the message from the failed names. For a.dll and b.dll the text grows
                    // to " a.dll、b.dll、", the last separator is removed, and "." or "。" is
                    // appended, giving " a.dll、b.dll." in English.
                    string files = " ";
                    failedFiles.ForEach(delegate (string file) {
                        files = files + file;
                        files = files + "、";
                    });
                    files = files.Remove(files.LastIndexOf('、'), 1);
                    files = files + (this.m_isEnglish ? "." : "。");
                    AppLog.Error("Updating the following files failed: " + files);
                    if (this.m_strArg != "2")
                    {
                        FrmAsk ask = new FrmAsk();
                        ask.SetText(this.m_isEnglish ? "Updating the following files failed!" : "下列文件更新失败！", files);
                        ask.ShowButton(false, true);
                        ask.ShowDialog();
                    }
                }
            }
            catch (Exception exception)
            {
                bRes = false;
                AppLog.Error(exception.Message);
            }
            // Reported even after an exception, which has already set bRes to false.
            if (frm != null)
            {
                frm.SetResult(bRes);
            }
            // In silent mode the form is left alone, since Updata never showed it.
            if (this.StrArg != "2")
            {
                this.CloseForm(frm);
            }
        }

        /// <summary>
        /// Returns true only when the name resolves inside the startup folder. The base gets
        /// exactly one trailing separator, so a sibling such as C:\AppOld does not pass for C:\App.
        /// GetFullPath collapses .. segments: with base C:\App\, ..\x.dll resolves to C:\x.dll and
        /// is rejected. Empty names and names that make GetFullPath throw are rejected too.
        /// </summary>
        private static bool IsInsideStartupPath(string relativeName)
        {
            if (string.IsNullOrEmpty(relativeName))
            {
                return false;
            }
            try
            {
                string basePath = System.IO.Path.GetFullPath(Application.StartupPath).TrimEnd('\\', '/') + System.IO.Path.DirectorySeparatorChar;
                string fullPath = System.IO.Path.GetFullPath(basePath + relativeName);
                return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception exception)
            {
                AppLog.Error(exception.Message);
                return false;
            }
        }

        /// <summary>
        /// Returns the VersionInfo text of the downloaded list, or an empty string when the list or
        /// node is missing.
        /// </summary>
        public string GetVerisonInfo()
        {
            string nodeValue = "";
            AppLog.Info("GetVerisonInfo-loadxml: " + Application.StartupPath + "/" + m_fileListNew);
            XmlLoader loader = XmlLoader.Load(Application.StartupPath + "/" + m_fileListNew);
            if (loader != null)
            {
                nodeValue = loader.GetNodeValue("VersionInfo");
            }
            AppLog.Info("versionInfo: " + nodeValue);
            return nodeValue;
        }

        /// <summary>
        /// Picks the local list name: when updateFileList.xml is absent, updataFileList.xml is used
        /// instead; when both exist, the latter is deleted. The server address comes from the UdIp
        /// node of updateConfig.xml, and without that file the FtpClient gets a null address.
        /// </summary>
        private void Load()
        {
            if (!System.IO.File.Exists(Application.StartupPath + "/" + this.m_fileListOld))
            {
                this.m_fileListOld = "updataFileList.xml";
            }
            else if (System.IO.File.Exists(Application.StartupPath + "/updataFileList.xml"))
            {
                System.IO.File.Delete(Application.StartupPath + "/updataFileList.xml");
            }
            else
            {
                AppLog.Info(Application.StartupPath + "/updataFileList.xml is not exist！");
            }
            XmlLoader loader = XmlLoader.Load(Application.StartupPath + "/" + m_pathConfig);
            if (loader != null)
            {
                this.m_ip = loader.GetNodeValue("UdIp");
            }
            this.m_ftp = new FtpClient(this.m_ip, "ftpUpdata", "FTP_PASSWORD");
        }

        /// <summary>
        /// The first argument names the program: it is the FTP folder for every download and the
        /// executable stopped and restarted. With no arguments the name stays null and only a log
        /// line records it.
        /// </summary>
        public void PraseExe(string[] args)
        {
            if (args.Count() < 1)
            {
                AppLog.Info("Insufficient input parameters!");
            }
            else
            {
                this.m_processName = args[0];
                if (args.Count() >= 2)
                {
                    this.m_strArg = args[1];
                }
            }
        }

        /// <summary>
        /// If a replacement updater Update_.exe exists, the current Update.exe is renamed to
        /// Update_D.exe and the replacement takes its name, so nothing is overwritten in place.
        /// Then "&lt;process name&gt;.exe" is started if present. Any failure shows a restart
        /// prompt unless in silent mode.
        /// </summary>
        public void StartApp()
        {
            try
            {
                if (System.IO.File.Exists(Application.StartupPath + "/" + m_strNewUpdateName))
                {
                    Computer computer = new Computer();
                    computer.FileSystem.RenameFile(Application.StartupPath + "/" + m_strOldUpdateName, m_strDeleteName);
                    computer.FileSystem.RenameFile(Application.StartupPath + "/" + m_strNewUpdateName, m_strOldUpdateName);
                    AppLog.Info("Rename Update.exe！");
                }
                if (System.IO.File.Exists(Application.StartupPath + "/" + this.m_processName + ".exe"))
                {
                    TaskManage.StartProcess(Application.StartupPath + "/" + this.m_processName + ".exe");
                }
            }
            catch (Exception exception)
            {
                AppLog.Error(exception.Message);
                if (this.m_strArg != "2")
                {
                    FrmAsk ask = new FrmAsk();
                    ask.SetText(this.m_isEnglish ? "Prompt" : "提示", this.m_isEnglish ? "Restarting failed! Please restart manually!" : "重启程序失败！请手动重启！");
                    ask.ShowButton(false, true);
                    ask.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Stops PPTService and the target program before any file is replaced. If stopping throws,
        /// nothing is downloaded and false is returned.
        /// </summary>
        public bool Updata()
        {
            try
            {
                TaskManage.StopProcess(m_strPPTName);
                TaskManage.StopProcess(this.m_processName);
            }
            catch (Exception exception)
            {
                AppLog.Error(exception.Message);
                if (this.m_strArg != "2")
                {
                    FrmAsk ask = new FrmAsk();
                    ask.SetText(this.m_isEnglish ? "Prompt" : "提示", this.m_isEnglish ? "Exiting failed!" : "关闭程序失败!");
                    ask.ShowButton(false, true);
                    ask.ShowDialog();
                }
                return false;
            }
            try
            {
                // frm_ActUpdateFinished is attached before the worker thread starts. The download
                // then runs off the UI thread while the modal dialog blocks here.
                FrmChecking frm = new FrmChecking();
                frm.ActUpdateFinished += new Action<bool>(this.frm_ActUpdateFinished);
                new Thread(delegate () {
                    this.DownFiles(frm);
                }).Start();
                // In silent mode the dialog is skipped, and true is returned while DownFiles may
                // still be running.
                if (this.StrArg != "2")
                {
                    frm.ShowDialog();
                }
            }
            catch (Exception exception2)
            {
                AppLog.Error(exception2.Message);
                if (this.m_strArg != "2")
                {
                    FrmAsk ask2 = new FrmAsk();
                    ask2.SetText(this.m_isEnglish ? "Prompt" : "提示", this.m_isEnglish ? "Updating failed!" : "更新失败！");
                    ask2.ShowButton(false, true);
                    ask2.ShowDialog();
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Handler for the form's ActUpdateFinished event. On success the local list is replaced by
        /// the downloaded one, always named updateFileList.xml; on failure the local list is kept.
        /// Either way the downloaded list is removed and the program restarted.
        /// </summary>
        private void frm_ActUpdateFinished(bool bRes)
        {
            AppLog.Info("frm_ActUpdateFinished,result: " + bRes);
            if (bRes)
            {
                if (System.IO.File.Exists(Application.StartupPath + "/" + this.m_fileListOld))
                {
                    AppLog.Info("Delete old filelist: " + Application.StartupPath + "//" + this.m_fileListOld);
                    System.IO.File.Delete(Application.StartupPath + "/" + this.m_fileListOld);
                }
                if (System.IO.File.Exists(Application.StartupPath + "/" + m_fileListNew))
                {
                    System.IO.File.Move(Application.StartupPath + "/" + m_fileListNew, Application.StartupPath + "/updateFileList.xml");
                    AppLog.Info("Move ,new filelist: " + Application.StartupPath + "/" + m_fileListNew + "dst filename: " + Application.StartupPath + "/updateFileList.xml");
                }
            }
            this.DeleteConfig();
            this.StartApp();
        }

        public string StrArg
        {
            get
            {
                return this.m_strArg;
            }
        }
    }
}
