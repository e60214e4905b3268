using System;
using Microsoft.Win32;
using SMS_Application.Resource;

namespace SMS_Application
{
    /// <summary>
    /// Reads the .NET Framework releases recorded by their setups. It touches no WPF type, so it
    /// can run before WPF is known to be there.
    /// </summary>
    public class CDotNETChecker
    {
        const string NDP_REG_KEY = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\NET Framework Setup\NDP\";

        /// <summary>
        /// Each release with the key below NDP, the value and the least number that marks it
        /// installed.
        /// </summary>
        static readonly object[,] m_arrReleases =
        {
            { EDotNet.Framework2, "v2.0.50727", "Install", 1 },
            { EDotNet.Framework2SP1, "v2.0.50727", "SP", 1 },
            { EDotNet.Framework2SP2, "v2.0.50727", "SP", 2 },
            { EDotNet.Framework3, @"v3.0\Setup", "InstallSuccess", 1 },
            { EDotNet.Framework3SP1, "v3.0", "SP", 1 },
            { EDotNet.Framework3SP2, "v3.0", "SP", 2 },
            { EDotNet.Framework35, "v3.5", "Install", 1 },
            { EDotNet.Framework35SP1, "v3.5", "SP", 1 },
            { EDotNet.Framework4Client, @"v4\Client", "Install", 1 },
            { EDotNet.Framework4Full, @"v4\Full", "Install", 1 }
        };

        /// <summary>
        /// True when eRequired or any later release is installed; otherwise tells the user, with
        /// szAppName as caption, and returns false.
        /// </summary>
        public static bool IsDotNetInstalled(EDotNet eRequired, string szAppName)
        {
            for (int i = 0; i < m_arrReleases.GetLength(0); i++)
            {
                if ((EDotNet)m_arrReleases[i, 0] >= eRequired &&
                    Convert.ToInt32(Registry.GetValue(NDP_REG_KEY + m_arrReleases[i, 1], (string)m_arrReleases[i, 2], 0)) >= (int)m_arrReleases[i, 3])
                {
                    return true;
                }
            }
            System.Windows.Forms.MessageBox.Show(SMSApplicationResource.DOTNET_MISSING_INFORMATION, szAppName);
            return false;
        }
    }
}
