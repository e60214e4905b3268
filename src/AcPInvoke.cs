/*
 * Declares the native entry points the application calls: Win32 functions from user32.dll for
 * window messaging and activation, and functions exported by ACGUIHlpr.dll for PIN entry, help,
 * registry updates and another launch call. All members are static, so callers use the class name
 * directly.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows;

namespace SMS_Application
{
    public class AcPInvoke
    {
        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = false)]
        public static extern IntPtr PostMessage(IntPtr hwnd, uint msg, IntPtr wParam, IntPtr lParam);


        [DllImport("ACGUIHlpr.dll")]
        public static extern bool LaunchEnterPINForWpf([MarshalAs(UnmanagedType.LPTStr)]String sPnpID, long nHandle);
        /// <summary>
        /// For the same string this returns the same message number in every process, so separate
        /// instances can agree on a custom message.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall, SetLastError = false)]
        public static extern uint RegisterWindowMessage(string strWndMsg);

        [DllImport("ACGUIHlpr.dll")]
        public static extern void LaunchACSMSHelpForWpf();

        [DllImport("ACGUIHlpr.dll")]
        public static extern void DoRegOperationforSMS([MarshalAs(UnmanagedType.LPTStr)]String szKeyName, [MarshalAs(UnmanagedType.LPTStr)]String szValName, int dwVal, [MarshalAs(UnmanagedType.LPTStr)]String szValue);

        [DllImport("ACGUIHlpr.dll")]
        public static extern bool LaunchTpFnF5(long nHandle);
        /// <summary>
        /// Passing null for the class name matches windows by title alone; the result is zero when
        /// no window matches.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        //Show the window using P/Invoke.
        [DllImport("user32.dll")]
        public static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);       


        /// <summary>
        /// Sets the window to the foreground using P/Invoke system calls.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);
    }
}
