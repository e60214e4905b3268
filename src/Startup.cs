/*
 * Entry point that starts the WPF App only when CDotNETChecker reports .NET Framework 3 for this
 * application; otherwise Main simply returns.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Markup;
using System.Runtime.CompilerServices;

namespace SMS_Application
{
    using System;
    using SMS_Application.Resource;
    using System.Windows;


    class AppEntry
    {
        class Startup
        {
            [STAThreadAttribute()]
            public static void Main()
            {
                if (CDotNETChecker.IsDotNetInstalled(EDotNet.Framework3, "SMS_Application"))
                { 
                    WPFAppStart();
                }
            }

            /// <summary>
            /// NoInlining keeps WPFAppStart as a separate method, so App and the WPF types are
            /// resolved only when it is JIT-compiled, after the framework check.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public static void WPFAppStart()
            {
                App app = new App();
                app.InitializeComponent();
                app.Run();
            }
        }
    }
}
