/*
 * Helpers that end every running process with a given name and start a process by name.
 */
using System;
using System.Linq;
using System.Diagnostics;
using System.Threading;

namespace Update
{
    class TaskManage
    {
        /// <summary>
        /// 停止进程
        /// </summary>
        /// <param name="processName">进程名</param>
        public static void StopProcess(string processName)
        {
            try
            {
                // Caps the wait loop below at 5 checks of 20 ms each, about 100 ms in total.
                int iCount = 5;
                Process[] processes = Process.GetProcessesByName(processName);
                foreach (Process process in processes)
                {
                    try
                    {
                        process.Kill();
                    }
                    catch (InvalidOperationException)
                    {
                        // 进程已退出
                    }
                }

                // Refreshes the process list until none remain or the checks run out. The method
                // returns either way, so processes may still be alive when it returns.
                while (processes.Count() > 0 && iCount > 0)
                {
                    processes = Process.GetProcessesByName(processName);
                    iCount--;
                    AppLog.Info("Process.count: "+processes.Count());
                    Thread.Sleep(20);
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 启动进程
        /// </summary>
        /// <param name="processName">进程名</param>
        public static void StartProcess(string processName)
        {
            // The name is passed directly to Process.Start, so it is resolved as a file or command
            // name.
            Process.Start(processName);
        }
    }
}
