/*
 * Keeps the application to a single instance through a named mutex. A second launch with more than
 * two arguments whose first is Reply or Open stores the arguments in the registry and broadcasts a
 * registered window message. Any other second launch brings the running instance's window to the
 * front. In both cases the second process then shuts down, while the first instance continues
 * normally.
 */
using System;
using System.Windows;
using System.Threading;
using AcSmsCOMLib;
using Microsoft.Win32;
using SMS_Application.Resource;

namespace SMS_Application
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        const string UNIQUE_APP_NAME = "SMS_Application";

        /// <summary>
        /// Created already owned by the first instance and kept in a field for as long as the app
        /// runs.
        /// </summary>
        Mutex myMutex;
        public static string[] CommandLineArgs;
        void App_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            //Mark the event as handled, 
            //so the program doesn't shut down.
            e.Handled = true;            
        }

        private void App_Startup(object sender, StartupEventArgs e)
        {
            // Starts as an empty array so the Length checks in OnStartup work when there are no
            // arguments; when arguments exist, it is replaced by e.Args itself.
            CommandLineArgs = new string[e.Args.Length];
            if (e.Args.Length > 0)
            {
                CommandLineArgs = e.Args;
            }          
        }
        public static void ShowToFront(string windowName)
        {
            IntPtr window = AcPInvoke.FindWindow(null, windowName);
            // A value of 1 shows the window in its normal state, restoring it if minimized, before
            // it is activated.
            AcPInvoke.ShowWindow(window, 1);
            AcPInvoke.SetForegroundWindow(window);
        }
        protected override void OnStartup(StartupEventArgs e)
        {
            // base.OnStartup raises the Startup event, so App_Startup fills CommandLineArgs before
            // it is read below.
            base.OnStartup(e);           
            Boolean IsRunning;
            myMutex = new Mutex(true, UNIQUE_APP_NAME, out IsRunning);

            // False means the mutex name already existed, so another instance is running; when it
            // is true, neither branch runs and this instance starts normally.
            if (IsRunning == false)
            {               
                if (CommandLineArgs.Length > 2)
                {                    
                    if (CommandLineArgs[0].Equals("Reply", StringComparison.OrdinalIgnoreCase) || CommandLineArgs[0].Equals("Open", StringComparison.OrdinalIgnoreCase))
                    {
                        SMSInterface objSMS = new SMSInterface();
                        uint WM_SMSPROCESSCMDLINES = AcPInvoke.RegisterWindowMessage("_SMSProcessCMDLines_");

                        // On 64-bit Windows the value goes under the Wow6432Node path, the 32-bit
                        // registry view.
                        if (objSMS.Is64BitWindows())
                        {
                            Registry.SetValue(SMSConstents.AC_BASE_REG_KEY_OS64BIT, "SMSCMDLINE", CommandLineArgs, RegistryValueKind.MultiString);
                            
                        }
                        else
                        {
                            Registry.SetValue(SMSConstents.AC_BASE_REG_KEY, "SMSCMDLINE", CommandLineArgs, RegistryValueKind.MultiString);                            
                        }

                        // 0xFFFF is HWND_BROADCAST, so the message goes to every top-level window;
                        // it carries no data, and the arguments travel only through the registry
                        // value written above.
                        IntPtr wnd = new IntPtr(0xFFFF);
                        AcPInvoke.PostMessage(wnd, WM_SMSPROCESSCMDLINES, IntPtr.Zero, IntPtr.Zero);                       
                    }                   
                }
                else
                {
                    System.Diagnostics.Process currentProcess = System.Diagnostics.Process.GetCurrentProcess();                   
                    System.Diagnostics.Process[] process = System.Diagnostics.Process.GetProcessesByName(currentProcess.ProcessName);
                    foreach (System.Diagnostics.Process proc in process)
                    {
                        // Skips the current process and brings forward only the first other match.
                        // For example, the arguments Open and a give a length of 2, so they take
                        // this path instead of being forwarded.
                        if (proc.Id != currentProcess.Id)
                        {
                            ShowToFront(proc.MainWindowTitle);
                            break;
                        }
                    }
                }
                Application.Current.Shutdown();
            }
        }
    }
}
