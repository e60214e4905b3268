/*
 * Holds shared constants: registry paths, a success code, service request codes and error numbers.
 * The paths that start with HKEY_LOCAL_MACHINE are in the full form Registry.SetValue takes, as
 * App uses for the base keys, while the SMS paths name no hive and are relative to one.
 */
namespace SMS_Application
{
    public class SMSConstents
    {
        public static string AC_BASE_REG_KEY = @"HKEY_LOCAL_MACHINE\Software\Evritra\Access Connections";
        public static string AC_BASE_REG_KEY_OS64BIT = @"HKEY_LOCAL_MACHINE\Software\Wow6432Node\Evritra\Access Connections";
        public static string AC_SMS_KEY = @"Software\Evritra\Access Connections\SMS";
        public static string AC_SMS_KEY_OS64BIT = @"Software\Wow6432Node\Evritra\Access Connections\SMS";       
        public const int AC_SMS_SUCCESS = 0;
        public const uint ACSVCWWAN_ISSMSFEATURESUPPORTED = 0xFE000003;
        public const uint ACSVCWWAN_ISGOBI3KCARD = 0xFE000004;       
        public const int AC_ERR_WAN_SIM_BLOCKED = 300;
        public const int AC_ERR_WAN_SIM_LOCKED = 303;
        public const int AC_ERR_WAN_SIM_REMOVED = 304;
        public const int AC_ERR_WAN_DEVICE_IS_NOT_READY = 309;
        public const int AC_ERR_WAN_SMS_PHONEBOOK_ENTRY_EXISTS = 1016;
        public const string HOTKEY_REGPATH = @"HKEY_LOCAL_MACHINE\Software\Evritra\TPHOTKEY";
    }
}
