/*
 * Starts the application as a single instance. The mutex name gets the Global\ prefix on NT 5 or
 * later and on Unix, and other platforms get a message and exit. Only the process whose immediate
 * WaitOne succeeds runs wattsan_form; a later one exits without a message. The mutex handle is
 * closed after the form's message loop ends.
 */
using System;
using System.Windows.Forms;
using System.Threading;

namespace wattsan
{
    static class Program
    {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main()
        {
            string strMutexName = "mutexWattsan";

            const string GLOBAL = "Global";

            OperatingSystem os = Environment.OSVersion;
            // PlatformID.Win32NT with major version 5 or above, or Unix, takes the Global\ name.
            // Every other platform exits here.
            if ((os.Platform == PlatformID.Win32NT && os.Version.Major >= 5) || os.Platform == PlatformID.Unix)
            {
                strMutexName = GLOBAL + @"\" + (strMutexName);
            }
            else
            {
                MessageBox.Show("Windows XP 以降のOS上で使用してください",
                    "Wattsan", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            Mutex mt;
            try
            {
                // Any exception from creating the mutex is treated as another instance already
                // running.
                mt = new Mutex(false, strMutexName);
            }
            catch
            {
                MessageBox.Show("既に起動しています",
                    "Wattsan", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // A timeout of 0 returns at once, and false means another process owns the mutex.
            if (mt.WaitOne(0, false))
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new wattsan_form());
            }
            mt.Close();
        }
    }
}
