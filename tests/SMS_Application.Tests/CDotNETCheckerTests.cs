/*
 * Checks that the start-up .NET check accepts a machine whose v4\Full setup key records Install
 * when Framework3 is asked for. The test writes under HKEY_LOCAL_MACHINE, so it needs write access
 * there, and its finally block removes only what it added.
 */
using Microsoft.Win32;
using Xunit;

namespace SMS_Application.Tests
{
    public class CDotNETCheckerTests
    {
        const string FULL_KEY = @"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full";

        [Fact]
        public void StartGatePassesWhenOnlyALaterReleaseIsRecorded()
        {
            // Only what is not there yet is written, and exactly that is removed afterwards.
            string szCreatedKey = null;
            string szPath = "";
            // Walks the path one level at a time. The first level that does not open is the
            // topmost key CreateSubKey will make: if NDP exists but v4 does not, szCreatedKey
            // becomes ...\NDP\v4, and deleting that tree also removes Full.
            foreach (string szPart in FULL_KEY.Split('\\'))
            {
                szPath = szPath.Length == 0 ? szPart : szPath + "\\" + szPart;
                RegistryKey existing = Registry.LocalMachine.OpenSubKey(szPath);
                if (existing == null)
                {
                    szCreatedKey = szPath;
                    break;
                }
                existing.Dispose();
            }
            bool bValueWritten = false;
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(FULL_KEY))
            {
                // An Install value that is already there is left as it is, so the machine's own
                // record is neither overwritten nor deleted.
                if (key.GetValue("Install") == null)
                {
                    key.SetValue("Install", 1);
                    bValueWritten = true;
                }
            }
            try
            {
                Assert.True(CDotNETChecker.IsDotNetInstalled(EDotNet.Framework3, "SMS_Application"));
            }
            finally
            {
                if (szCreatedKey != null)
                {
                    Registry.LocalMachine.DeleteSubKeyTree(szCreatedKey);
                }
                else if (bValueWritten)
                {
                    using (RegistryKey key = Registry.LocalMachine.OpenSubKey(FULL_KEY, true))
                    {
                        key.DeleteValue("Install");
                    }
                }
            }
        }
    }
}
