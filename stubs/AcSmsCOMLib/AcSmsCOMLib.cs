// Stand-in for AcSmsCOMLib, the COM library of the AcSvc connection service through which the
// program reaches the WWAN modem: adapter, radio, SIM, SMS store and SIM phonebook. It is not the
// service. It keeps one modem per process in memory: one adapter, radio on, WCDMA mode, SIM present
// and unlocked. Received messages are read once from the file named by the environment variable
// ACSMS_INBOX, if set: one message a line, number, time as dd/MM/yyyy HH:mm:ss and text, separated
// by tabs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace AcSmsCOMLib
{
    public enum SMS_STATUS
    {
        SMS_STATUS_ALL,
        SMS_STATUS_ALL_STORED,
        SMS_STATUS_All_READ,
        SMS_STATUS_STORED_UNREAD,
        SMS_STATUS_STORED_UNSENT,
        SMS_STATUS_STORED_SENT,
        SMS_STATUS_STORED_DRAFT,
        S_DRAFT
    }

    public enum RETVAL
    {
        ACSMSAPI_SUCCESS = 0,
        ACSMSAPI_SMS_NOT_FOUND = 1,
        ACSMSAPI_WANSIM_LOCKED = 303,
        ACSMSAPI_WANSIM_NOT_FOUND = 304,
        ACSMSAPI_WANSIM_NOT_READY = 305,
        ACSMSAPI_WANADAPTER_NOT_READY = 309,
        ACSMSAPI_PHONEBOOK_ENTRY_EXISTS = 1016
    }

    public enum ACM_WAN_CONNECTION_MODE { ACM_WAN_MODE_WCDMA, ACM_WAN_MODE_CDMA }

    public enum ACSMS_WAN_CONN_STATUS { ACSMS_WAN_STATUS_DISCONNECTED, ACSMS_WAN_STATUS_CONNECTED }

    public enum ACSMS_WAN_PROPERTY { ACSMS_WAN_ADP_VALUE_SMS_SUPPORTED_TYPES, ACSMS_WAN_ADP_VALUE_MIN }

    public enum ACSMS_WAN_SIM_REQ_OPERATION { ACSMS_WAN_SIM_REQ_NONE, ACSMS_WAN_SIM_REQ_ENTER_PIN, ACSMS_WAN_SIM_REQ_UNBLOCK_PIN }

    public enum ACSMS_WL_RADIO_STATE { ACSMS_WLRADIO_OFF, ACSMS_WLRADIO_ON }

    public enum RADIOOFF_CAUSE { ACSMS_RADIOOFF_NONE, ACSMS_RADIOOFF_HW_SWITCH, ACSMS_RADIOOFF_BIOS }

    public struct SMS
    {
        public string m_szName;
        public string m_szNumber;
        public string m_szSMSText;
        public string m_szTimeZone;
        public string m_szServiceCenterNumber;
        public uint m_dwMsgIndex;
        public SMS_STATUS m_eSMSStatus;
        public int m_nIsOnSIM;
    }

    public struct AC_PHONEBOOK
    {
        public string m_szName;
        public string m_szPhoneNumber;
    }

    public struct ADAPTER_INFO
    {
        public string szPnpID;
    }

    public struct SMS_CONFIG
    {
        public string m_szServiceCenterNumber;
    }

    public struct SMS_MEMORY_STATUS
    {
        public int m_bDeviceSMSMemoryFull;
        public int m_bSIMSMSMemoryFull;
    }

    public struct WAN_CONNECTION_STATUS
    {
        public ACSMS_WAN_CONN_STATUS eConnStatus;
    }

    [ComImport, Guid("5B8E2F61-3C7A-4D10-9E4B-2A6F0C81D3B7"), CoClass(typeof(SMSInterfaceClass))]
    public interface SMSInterface
    {
        bool Is64BitWindows();
    }

    public class SMSInterfaceClass : SMSInterface
    {
        /// <summary>
        /// The adapter list, its PnP ID and the service centre number are fixed in this stub,
        /// whereas the service reports what the attached modem and SIM actually hold.
        /// </summary>
        const string PNP_ID = @"USB\VID_0000&PID_0000\WWAN0";
        const string SERVICE_CENTER_NUMBER = "+10000000000";
        const int SIM_SMS_CAPACITY = 20;

        static readonly List<SMS> m_lstMessages = new List<SMS>();
        static readonly List<AC_PHONEBOOK> m_lstPhonebook = new List<AC_PHONEBOOK>();
        static uint m_unLastIndex;
        static ACSMS_WL_RADIO_STATE m_eRadioState = ACSMS_WL_RADIO_STATE.ACSMS_WLRADIO_ON;

        static SMSInterfaceClass()
        {
            string szInbox = Environment.GetEnvironmentVariable("ACSMS_INBOX");
            if (string.IsNullOrEmpty(szInbox))
            {
                return;
            }
            foreach (string szLine in File.ReadAllLines(szInbox))
            {
                string[] arrParts = szLine.Split(new char[] { '\t' }, 3);
                if (arrParts.Length == 3)
                {
                    SMS sms = new SMS();
                    sms.m_szNumber = arrParts[0];
                    sms.m_szTimeZone = arrParts[1];
                    sms.m_szSMSText = arrParts[2];
                    sms.m_dwMsgIndex = ++m_unLastIndex;
                    sms.m_eSMSStatus = SMS_STATUS.SMS_STATUS_STORED_UNSENT;
                    sms.m_nIsOnSIM = 1;
                    m_lstMessages.Add(sms);
                }
            }
        }

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        static extern uint RegisterWindowMessage(string strWndMsg);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        static extern IntPtr PostMessage(IntPtr hwnd, uint msg, IntPtr wParam, IntPtr lParam);

        public bool Is64BitWindows()
        {
            return Environment.Is64BitOperatingSystem;
        }

        public void GetWANAdapterList(out Array adapterList)
        {
            ADAPTER_INFO adapter = new ADAPTER_INFO();
            adapter.szPnpID = PNP_ID;
            adapterList = new ADAPTER_INFO[] { adapter };
        }

        public void IsSoftwareMasterRadioPresent(ref int iPresent)
        {
            iPresent = 0;
        }

        public void GetSoftwareControlledRadioState(string szPnpID, ref int iState)
        {
            iState = m_eRadioState == ACSMS_WL_RADIO_STATE.ACSMS_WLRADIO_ON ? 1 : 0;
        }

        public void GetRadioDisabledByBIOSOrHWSwitch(string szPnpID, ref RADIOOFF_CAUSE eCause)
        {
            eCause = RADIOOFF_CAUSE.ACSMS_RADIOOFF_NONE;
        }

        public int GetRadioStatus(string szPnpID, out ACSMS_WL_RADIO_STATE eState)
        {
            eState = m_eRadioState;
            return (int)RETVAL.ACSMSAPI_SUCCESS;
        }

        public void SetRadioStatus(string szPnpID, ACSMS_WL_RADIO_STATE eState, bool bPersist, bool bAllRadios)
        {
            // Only this one in-memory state changes. szPnpID, bPersist and bAllRadios are ignored,
            // so nothing outlasts the process.
            m_eRadioState = eState;
        }

        public void GetWanAdapterCurrentConnectionMode(string szPnpID, ref ACM_WAN_CONNECTION_MODE eMode)
        {
            eMode = ACM_WAN_CONNECTION_MODE.ACM_WAN_MODE_WCDMA;
        }

        public int GetSIMLockStatus(string szPnpID, out bool bLocked, out ACSMS_WAN_SIM_REQ_OPERATION eOperation, out uint unRetriesLeft)
        {
            // The SIM always reports unlocked with no PIN request, whatever the state of a real
            // card.
            bLocked = false;
            eOperation = ACSMS_WAN_SIM_REQ_OPERATION.ACSMS_WAN_SIM_REQ_NONE;
            unRetriesLeft = 3;
            return (int)RETVAL.ACSMSAPI_SUCCESS;
        }

        public int GetAdptChar(string szPnpID, uint unProperty)
        {
            return unProperty == (uint)ACSMS_WAN_PROPERTY.ACSMS_WAN_ADP_VALUE_SMS_SUPPORTED_TYPES ? 1 : 0;
        }

        public WAN_CONNECTION_STATUS GetWanConnectionStatus(string szPnpID)
        {
            WAN_CONNECTION_STATUS status = new WAN_CONNECTION_STATUS();
            // The connection always reports connected, unlike the service, which reports the
            // modem's actual connection state.
            status.eConnStatus = ACSMS_WAN_CONN_STATUS.ACSMS_WAN_STATUS_CONNECTED;
            return status;
        }

        public void GetMCCMNCValuesForSIM(string szPnpID, ref uint unMCC, ref uint unMNC)
        {
            // 001/01 is the test network code, which no carrier setting of the program matches.
            unMCC = 0x001;
            unMNC = 0x01;
        }

        public void GetSMSConfiguration(string szPnpID, out SMS_CONFIG config)
        {
            config = new SMS_CONFIG();
            config.m_szServiceCenterNumber = SERVICE_CENTER_NUMBER;
        }

        public void GetSMSMemoryStatus(string szPnpID, out SMS_MEMORY_STATUS status)
        {
            int nOnSIM = m_lstMessages.FindAll(sms => sms.m_nIsOnSIM == 1).Count;
            status = new SMS_MEMORY_STATUS();
            // m_bDeviceSMSMemoryFull is never set, so device memory never reports full in this
            // stub.
            status.m_bSIMSMSMemoryFull = nOnSIM >= SIM_SMS_CAPACITY ? 1 : 0;
        }

        public void GetSMSList(string szPnpID, SMS_STATUS eStatus, int nStore, out Array smsList)
        {
            List<SMS> lstFound = new List<SMS>();
            foreach (SMS sms in m_lstMessages)
            {
                if (eStatus == SMS_STATUS.SMS_STATUS_ALL_STORED || sms.m_eSMSStatus == eStatus)
                {
                    SMS smsCopy = sms;
                    GetNameFromContactNumber(sms.m_szNumber, out smsCopy.m_szName);
                    lstFound.Add(smsCopy);
                }
            }
            smsList = lstFound.Count > 0 ? lstFound.ToArray() : null;
        }

        public ulong GetSMS(string szPnpID, ref SMS sms, uint unIndex, int nStore, SMS_STATUS eStatus, int nMarkRead, int nMoveOffSIM)
        {
            int i = m_lstMessages.FindIndex(stored => stored.m_dwMsgIndex == unIndex);
            if (i < 0)
            {
                return (ulong)RETVAL.ACSMSAPI_SMS_NOT_FOUND;
            }
            sms = m_lstMessages[i];
            SMS smsStored = sms;
            if (nMarkRead == 1)
            {
                smsStored.m_eSMSStatus = SMS_STATUS.SMS_STATUS_STORED_UNREAD;
            }
            if (nMoveOffSIM == 1)
            {
                smsStored.m_nIsOnSIM = 0;
            }
            m_lstMessages[i] = smsStored;
            return (ulong)RETVAL.ACSMSAPI_SUCCESS;
        }

        public void DeleteSMS(string szPnpID, uint unIndex, SMS_STATUS eStatus, int nStore)
        {
            m_lstMessages.RemoveAll(sms => sms.m_dwMsgIndex == unIndex);
        }

        /// <summary>
        /// Stores a sent copy, then announces the result as the service does: the registered
        /// message "_SendSuccess" to every top-level window, lParam 0 for success.
        /// </summary>
        public void SendSMS(string szPnpID, SMS sms)
        {
            sms.m_dwMsgIndex = ++m_unLastIndex;
            sms.m_eSMSStatus = SMS_STATUS.SMS_STATUS_STORED_SENT;
            sms.m_nIsOnSIM = 0;
            m_lstMessages.Add(sms);
            // Success is always announced, though no message leaves the machine.
            PostMessage(new IntPtr(0xFFFF), RegisterWindowMessage("_SendSuccess"), IntPtr.Zero, IntPtr.Zero);
        }

        public void GetPhonebookList(out Array phonebookList)
        {
            phonebookList = m_lstPhonebook.Count > 0 ? m_lstPhonebook.ToArray() : null;
        }

        public void GetNameFromContactNumber(string szNumber, out string szName)
        {
            int i = m_lstPhonebook.FindIndex(entry => entry.m_szPhoneNumber == szNumber);
            szName = i < 0 ? szNumber : m_lstPhonebook[i].m_szName;
        }

        public int AddNewEntryInPhonebook(AC_PHONEBOOK entry)
        {
            if (m_lstPhonebook.Exists(stored => stored.m_szPhoneNumber == entry.m_szPhoneNumber))
            {
                return (int)RETVAL.ACSMSAPI_PHONEBOOK_ENTRY_EXISTS;
            }
            m_lstPhonebook.Add(entry);
            return (int)RETVAL.ACSMSAPI_SUCCESS;
        }

        public int ModifyEntryInPhonebook(AC_PHONEBOOK newEntry, AC_PHONEBOOK oldEntry)
        {
            if (m_lstPhonebook.Exists(stored => stored.m_szPhoneNumber == newEntry.m_szPhoneNumber && !stored.Equals(oldEntry)))
            {
                return (int)RETVAL.ACSMSAPI_PHONEBOOK_ENTRY_EXISTS;
            }
            int i = m_lstPhonebook.IndexOf(oldEntry);
            if (i >= 0)
            {
                m_lstPhonebook[i] = newEntry;
            }
            return (int)RETVAL.ACSMSAPI_SUCCESS;
        }

        public void DeleteEntryFromPhonebook(string szNumber)
        {
            m_lstPhonebook.RemoveAll(entry => entry.m_szPhoneNumber == szNumber);
        }
    }
}
