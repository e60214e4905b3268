using System;
using System.Windows;
using System.ServiceProcess;
using System.IO;
using System.Diagnostics;
using AcSmsCOMLib;
using Microsoft.Win32;

namespace SMS_Application
{
    /// <summary>
    ///To perform the System state checks before launching the application. *
    /// </summary>

    public class PerformSystemChecks
    {
        /// <summary>
        /// One COM object serves every check, so all queries after CheckIfWanAdapterPresent run
        /// against the same adapter identified by m_szPnpId.
        /// </summary>
        public SMSInterfaceClass m_oSms = new SMSInterfaceClass();
        private ADAPTER_INFO oAdptType = new ADAPTER_INFO();
        public string m_szPnpId = null;
        public bool m_bIsWanCardFound = false;
        public bool m_bIsSIMPresent = false;
        /// <summary>
        /// Passed as the owner handle to the PIN entry dialog; it stays 0 unless a caller sets it
        /// before the SIM lock check.
        /// </summary>
        public long m_lHandle = 0;

        /// <summary>
        /// Runs the checks in a fixed order, each depending on the one before: service, adapter,
        /// radio switches, adapter readiness, then SIM and SMS support. Returns true only when
        /// every step passes.
        /// </summary>
        public bool PerformApplicationStartCheck()
        {
            if (IsAcSvcRunning() == false)
            {
                return false;
            }


            // This call must come first among the adapter checks because it fills m_szPnpId, which
            // every later query passes to the COM object.
            CheckIfWanAdapterPresent();
            if (m_bIsWanCardFound == false)
            {
                return false;
            }

            #region Hardware
            if (IsHardwareAndSoftwareRadioSwitchEnabled() == false)
                return false;

            if (CheckAdapterReady() == false)
                return false;
        	#endregion

            #region WAN if connection is GSM/UMTS mode, additional manipulation required to be done for SMS store operations
            // Any mode other than CDMA counts as GSM here, so SIM presence and PIN lock are
            // checked only on that path.
            bool bIsWanModeUmts = IsWanConnectionModeGSM();
            if(bIsWanModeUmts)
            {
                CheckIsSIMPresent();
                if(m_bIsSIMPresent == false)
                {
                    // A missing SIM shuts the application down here, while every other failed
                    // check only returns false.
                    Application.Current.Shutdown();
                    return false;
                }
                // CheckRadioStatus also turns an off radio on and still reports true, so the SIM
                // lock check runs after that switch-on request.
                if(CheckRadioStatus() == true)
                {
                    if (CheckSIMLockStatus() == false)
                        return false;
                    // Both out values are discarded; only the return value, whether an adapter
                    // reports SMS types, decides the result.
                    bool bIsUmtsMode, bIsSimPresent;
                    bIsUmtsMode = false;
                    bIsSimPresent = false;
                    if (IsSMSsupported(out bIsUmtsMode, out bIsSimPresent) == true)
                        return true;
                    else
                        return false;
                }
                else
                {
                    return false;
                }
            }      
            else
            #endregion

            #region WAN card present, but not in UMTS connection mode
            {
                // In CDMA mode SIM and PIN checks are skipped and only SMS support decides the
                // result.
                bool bIsUmtsMode, bIsSimPresent;
                bIsUmtsMode = false;
                bIsSimPresent = false;
                if (IsSMSsupported(out bIsUmtsMode, out bIsSimPresent) == true)
                    return true;
                else
                    return false;
            }
            #endregion
        }

        /// <summary>
        /// To check whether the AcSvc service is running.
        /// </summary>
        /// <returns>True if AcSvc is running, else false</returns>

        public bool IsAcSvcRunning()
        {
            // Only the service status is read; a service that is not installed counts as not
            // running. The controller is disposed on both branches before returning.
            ServiceController serviceCtrl = new ServiceController();
            serviceCtrl.ServiceName = "AcSvc";
            bool bRunning = false;
            try
            {
                bRunning = serviceCtrl.Status == ServiceControllerStatus.Running;
            }
            catch (InvalidOperationException)
            {
            }
            if(bRunning)
            {
                serviceCtrl.Dispose();
                return true;
            }
            else
            {
                // When the service is not running the user is told and the application shut down
                // before the caller receives false.
                MessageBox.Show(SMS_Application.Resource.SMSApplicationResource.ABORT_APPLN_ACSVC, SMS_Application.Resource.SMSApplicationResource.ACCESS_CONNECTIONS_CAPTION, MessageBoxButton.OK, MessageBoxImage.Hand);
                serviceCtrl.Dispose();
                Application.Current.Shutdown();
                return false;
            }
        }

        /// <summary>
        /// To check whether any of the WAN adapter is present in the system.
        /// </summary>
        

        public void CheckIfWanAdapterPresent()
        {
            // A null list means no adapters; an empty non-null list still sets the found flag and
            // leaves m_szPnpId null.
            Array WanAdapterList;
            m_oSms.GetWANAdapterList(out WanAdapterList);
            if (WanAdapterList != null) // Wan Adapter Found
            {
                m_bIsWanCardFound = true;
                foreach (ADAPTER_INFO adptInfo in WanAdapterList)
                {
                    // With several adapters each overwrites the previous one, so the last adapter
                    // in the list is the one every later check uses.
                    m_szPnpId = adptInfo.szPnpID;
                }
            }
            else // Wan Adapter Not Found 
            {
                MessageBox.Show(SMS_Application.Resource.SMSApplicationResource.ABORT_APPLN_WWAN_CARD, SMS_Application.Resource.SMSApplicationResource.ACCESS_CONNECTIONS_CAPTION, MessageBoxButton.OK, MessageBoxImage.Hand); // No WAN Adapters Found
                m_bIsWanCardFound = false;
            }
          }

        /// <summary>
        /// To check whether hardware switch is OFF or software radio is OFF.
        /// </summary>
        /// <returns>True if the switch is ON, False otherwise</returns>

        public bool IsHardwareAndSoftwareRadioSwitchEnabled()
        {
            // A value of 1 means a software master radio exists; only then is the software radio
            // state read, otherwise the BIOS and hardware switch cause is checked.
            int iMasterSwitch = 0;
            m_oSms.IsSoftwareMasterRadioPresent(ref iMasterSwitch);
            if(iMasterSwitch == 1)
            {
                int val = 0;
                m_oSms.GetSoftwareControlledRadioState("", ref val); // To check whether the Soft Radio is enabled/OFF
                if(val == 1) // i.e. if the Soft Radio is enabled or switched ON
                {
                    return true;
                }
                else  // if the Soft Radio is not enabled or switched OFF
                {
                    MessageBoxResult result = MessageBox.Show(SMS_Application.Resource.SMSApplicationResource.SOFTWARE_RADIO_OFF, SMS_Application.Resource.SMSApplicationResource.ACCESS_CONNECTIONS_CAPTION, MessageBoxButton.YesNo, MessageBoxImage.Asterisk);
                    if (result == MessageBoxResult.Yes)
                    {
                        LaunchTpFnF5App(); // Application to switch Soft Radio switches ON
                    }
                    // Returns false even after the user agrees to launch the helper, so the start
                    // check fails and has to be run again once the radio is on.
                    return false;
                }
                
            }// End of if (iMasterSwitch == 1)
            else // no Soft Master Radio present
            {
                RADIOOFF_CAUSE oRadioOffCause = RADIOOFF_CAUSE.ACSMS_RADIOOFF_NONE;
                m_oSms.GetRadioDisabledByBIOSOrHWSwitch(m_szPnpId, ref oRadioOffCause); // To check whether the Radio was switched OFF by Hardware.
                // A hardware switch and a BIOS disable show the same modal window and both fail
                // the check; any other cause falls through to true.
                if (oRadioOffCause == RADIOOFF_CAUSE.ACSMS_RADIOOFF_HW_SWITCH)
                {
                    RadioOffbyHW oHWRSwitch = new RadioOffbyHW();
                    oHWRSwitch.Cursor = System.Windows.Input.Cursors.Arrow;
                    // The window's Tag holds a reference to itself only while the dialog is open
                    // and is cleared after it closes.
                    oHWRSwitch.Tag = oHWRSwitch;
                    oHWRSwitch.Topmost = true;
                    oHWRSwitch.ShowDialog();
                    oHWRSwitch.Topmost = false;
                    oHWRSwitch.Tag = null;
                    return false;
                } // End of if (oRadioOffCause == RADIOOFF_CAUSE.ACSMS_RADIOOFF_HW_SWITCH)
                else
                    if (oRadioOffCause == RADIOOFF_CAUSE.ACSMS_RADIOOFF_BIOS)
                    {
                        RadioOffbyHW oHWRSwitch = new RadioOffbyHW();
                        oHWRSwitch.Cursor = System.Windows.Input.Cursors.Arrow;
                        oHWRSwitch.Tag = oHWRSwitch;
                        oHWRSwitch.Topmost = true;
                        oHWRSwitch.ShowDialog();
                        oHWRSwitch.Topmost = false;
                        oHWRSwitch.Tag = null;
                        return false;
                    } // End of if (oRadioOffCause == RADIOOFF_CAUSE.ACSMS_RADIOOFF_BIOS)
            }
            return true;
        }

        /// <summary>
        /// To launch the |Fn+F5| application.
        /// </summary>
        

        public void LaunchTpFnF5App()
        {
            // A missing registry path and a missing executable lead to the same "not installed"
            // message.
            bool bLaunchErrorMessage = false;
            string szPath = GetTpFnF5AppFullPath();
            if (!szPath.Equals(""))
            {
                if (System.IO.File.Exists(szPath) == true)
                {
                    Process.Start(szPath);
                }
                else
                {
                    bLaunchErrorMessage = true;
                }
            }
            else
            {
                bLaunchErrorMessage = true;
            }
            if (bLaunchErrorMessage == true)
            {
                MessageBox.Show(SMS_Application.Resource.SMSApplicationResource.TPFNF5_NOT_INSTALLED, SMS_Application.Resource.SMSApplicationResource.ACCESS_CONNECTIONS_CAPTION, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }

        /// <summary>
        /// To get the path of "Fn+F5" application which is used to explicitly switching the radio switches ON.
        /// </summary>
        /// <returns>Full path of the |Fn+F5| application</returns>

        public string GetTpFnF5AppFullPath()
        {
            // Reads the default value of the key. A null result gives an empty string, which the
            // caller treats as not installed.
            object value = Registry.GetValue(SMSConstents.HOTKEY_REGPATH, "", "");
            if (value != null)
            {
                // Example: a stored folder C:\Tools gives C:\Tools\TpFnF5.exe.
                string szFullPath = value.ToString() + "\\TpFnF5.exe";
                return szFullPath;
            }
            return "";
        }

        /// <summary>
        /// To check whether Adapter Ready or Device not ready.
        /// </summary>
        /// <returns>True if Adapter is Ready</returns>

        public bool CheckAdapterReady()
        {
            ACSMS_WL_RADIO_STATE uRadioState = ACSMS_WL_RADIO_STATE.ACSMS_WLRADIO_OFF;
            // Only the not-ready return code fails this check; the radio state it returns is
            // ignored here.
            int iRetVal = m_oSms.GetRadioStatus(m_szPnpId, out uRadioState);
            if (iRetVal == (int) (RETVAL.ACSMSAPI_WANADAPTER_NOT_READY))
            {               
                MessageBox.Show(SMS_Application.Resource.SMSApplicationResource.DEVICE_NOT_READY, SMS_Application.Resource.SMSApplicationResource.ACCESS_CONNECTIONS_CAPTION, MessageBoxButton.OK, MessageBoxImage.Hand);// Device not ready
                return false;
            }
            return true;
        }

        /// <summary>
        /// To get the WAN connection mode GSM/CDMA.
        /// </summary>
        /// <returns>True if the connection mode is GSM, False otherwise</returns>

        public bool IsWanConnectionModeGSM()
        {
            // Starts at WCDMA, so if the call leaves the value unchanged the mode counts as GSM.
            ACM_WAN_CONNECTION_MODE eConnMode = ACM_WAN_CONNECTION_MODE.ACM_WAN_MODE_WCDMA;
            m_oSms.GetWanAdapterCurrentConnectionMode(m_szPnpId, ref eConnMode); // WCDMA(i.e. GSM) or CDMA

            if (eConnMode == ACM_WAN_CONNECTION_MODE.ACM_WAN_MODE_CDMA)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// To check whether Radio switch ON or OFF.
        /// (Displays message if radio switch is off)
        /// </summary>
        /// <returns>True if radio switch ON, false othewise</returns>

        public bool CheckRadioStatus()
        {
            ACSMS_WL_RADIO_STATE uRadioState = ACSMS_WL_RADIO_STATE.ACSMS_WLRADIO_OFF;
            int iRetVal = m_oSms.GetRadioStatus(m_szPnpId, out uRadioState); // To check whether radio switch is ON or OFF
            if (iRetVal == (int) (RETVAL.ACSMSAPI_WANADAPTER_NOT_READY))
            {                
                MessageBox.Show(SMS_Application.Resource.SMSApplicationResource.DEVICE_NOT_READY, SMS_Application.Resource.SMSApplicationResource.ACCESS_CONNECTIONS_CAPTION, MessageBoxButton.OK, MessageBoxImage.Hand);// Device not ready
                return false;
            }
            if (uRadioState == ACSMS_WL_RADIO_STATE.ACSMS_WLRADIO_OFF) // To switch the Radio switch ON if its OFF at this point
            {
                // Requests the radio be switched on and reports success at once without reading
                // the state again.
                m_oSms.SetRadioStatus(m_szPnpId, ACSMS_WL_RADIO_STATE.ACSMS_WLRADIO_ON, true, false);
                return true;
            }
            return true;
        }

        /// <summary>
        /// To check whether a SIM card is present.
        /// If not present, the application is aborted.
        /// </summary>        

        public void CheckIsSIMPresent()
        {
            bool bLockStatus = false;
            uint unRetriesLeft = 0;
            ACSMS_WAN_SIM_REQ_OPERATION eRequiredOperation = ACSMS_WAN_SIM_REQ_OPERATION.ACSMS_WAN_SIM_REQ_NONE;
            // Only the not-found return code is used here; the lock state and remaining retries
            // are handled in CheckSIMLockStatus.
            int iRetVal = m_oSms.GetSIMLockStatus(m_szPnpId, out bLockStatus, out eRequiredOperation, out unRetriesLeft);

            if (iRetVal == (int)RETVAL.ACSMSAPI_WANSIM_NOT_FOUND)
            {
                MessageBox.Show(SMS_Application.Resource.SMSApplicationResource.ABORT_APPLN_SIM_NOTFOUND, SMS_Application.Resource.SMSApplicationResource.ACCESS_CONNECTIONS_CAPTION, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                m_bIsSIMPresent = false;
            }
            else
            {
                m_bIsSIMPresent = true;
            }
        }

        /// <summary>
        /// To display the SIM lock prompt if the SIM is locked.
        /// </summary>
        /// <returns>True if the SIM is unlocked, false if it is blocked</returns>

        public bool CheckSIMLockStatus()
        {
            uint unRetriesLeft = 0;
            bool bLockStatus = false;
            ACSMS_WAN_SIM_REQ_OPERATION eRequiredOperation = ACSMS_WAN_SIM_REQ_OPERATION.ACSMS_WAN_SIM_REQ_NONE;
            int iRetVal = m_oSms.GetSIMLockStatus(m_szPnpId, out bLockStatus, out eRequiredOperation, out unRetriesLeft);

            // A SIM that is not ready is treated the same as one that asks for a PIN: the PIN
            // dialog is shown and the status read again afterwards.
            if (iRetVal == (int)RETVAL.ACSMSAPI_WANSIM_NOT_READY || eRequiredOperation == ACSMS_WAN_SIM_REQ_OPERATION.ACSMS_WAN_SIM_REQ_ENTER_PIN)
            {

                bool bSIMUnlockStatus = AcPInvoke.LaunchEnterPINForWpf(m_szPnpId, m_lHandle);

                if (bSIMUnlockStatus)
                {
                    // Reading again after the dialog catches a SIM that became blocked, or still
                    // wants a PIN, after a wrong entry.
                    iRetVal = m_oSms.GetSIMLockStatus(m_szPnpId, out bLockStatus, out eRequiredOperation, out unRetriesLeft);
                    if (iRetVal == (int)RETVAL.ACSMSAPI_WANSIM_LOCKED || eRequiredOperation == ACSMS_WAN_SIM_REQ_OPERATION.ACSMS_WAN_SIM_REQ_UNBLOCK_PIN)
                    {
                        // A blocked SIM gets the dialog once more for unblocking, but the check
                        // still fails and the start has to be repeated.
                        AcPInvoke.LaunchEnterPINForWpf(m_szPnpId, m_lHandle);
                        return false;
                    }
                    else if (eRequiredOperation == ACSMS_WAN_SIM_REQ_OPERATION.ACSMS_WAN_SIM_REQ_ENTER_PIN)
                    {
                        return false;
                    }
                    return true;
                }
                return false;
            }
            else if (iRetVal == (int)RETVAL.ACSMSAPI_WANSIM_LOCKED || eRequiredOperation == ACSMS_WAN_SIM_REQ_OPERATION.ACSMS_WAN_SIM_REQ_UNBLOCK_PIN)
            {
                bool bSIMUnlockStatus = AcPInvoke.LaunchEnterPINForWpf(m_szPnpId, m_lHandle);
                if (bSIMUnlockStatus == true)
                    return true;
                else
                    return false;
            }
            // Every other status, including no required operation, counts as unlocked.
            return true;
        }

        /// <summary>
        /// To perform the check whether SMS is supported or not.
        /// (If SIM is present, it is needed to use the SMS services)
        /// </summary>
        /// <param name="bIsUmtsMode"></param>
        /// <param name="bIsSimPresent"></param>

        public bool IsSMSsupported(out bool bIsUmtsMode, out bool bIsSimPresent)
        {
            bIsUmtsMode = false;
            bIsSimPresent = false;
            bool bIsCardDetected = false;
            Array WanAdapterList;
            m_oSms.GetWANAdapterList(out WanAdapterList);
            // Reads Length with no null test, unlike CheckIfWanAdapterPresent.
            if (WanAdapterList.Length > 0)
            {
                for (int i = 0; i < WanAdapterList.Length; i++)
                {
                    ADAPTER_INFO adptInfo = (ADAPTER_INFO)WanAdapterList.GetValue(i);
                    int retVal = m_oSms.GetAdptChar(adptInfo.szPnpID, (uint)ACSMS_WAN_PROPERTY.ACSMS_WAN_ADP_VALUE_SMS_SUPPORTED_TYPES);
                    // A non-zero value for supported SMS types marks a usable card; the loop stops
                    // at the first such adapter, whatever its SIM result.
                    if (retVal != 0)
                    {
                        bIsCardDetected = true;
                        // Set Sending Mode to WWAN, if card is in UMTS mode.
                        ACM_WAN_CONNECTION_MODE ContextType = ACM_WAN_CONNECTION_MODE.ACM_WAN_MODE_WCDMA;
                        m_oSms.GetWanAdapterCurrentConnectionMode(adptInfo.szPnpID, ref ContextType);
                        if (ContextType == ACM_WAN_CONNECTION_MODE.ACM_WAN_MODE_WCDMA)
                        {
                            bIsUmtsMode = true;
                        }
                        if (ContextType == ACM_WAN_CONNECTION_MODE.ACM_WAN_MODE_CDMA)
                        {
                            int iIsCDMASupported = 0;
                            // In CDMA mode SMS counts only when the registry flag is exactly 1 and
                            // the adapter reports a non-zero MIN value.
                            iIsCDMASupported = (int)(Registry.GetValue(SMSConstents.AC_BASE_REG_KEY, "CDMASmsEnabled", 0) ?? 0);
                            if (iIsCDMASupported == 1)
                            {
                                double dMIN = 0;
                                dMIN = m_oSms.GetAdptChar(adptInfo.szPnpID, (uint)ACSMS_WAN_PROPERTY.ACSMS_WAN_ADP_VALUE_MIN);
                                if (dMIN != 0)
                                {
                                    bIsUmtsMode = true;
                                }
                            }
                        }
                        uint uiRemainingRetries = 0;
                        bool lockStatus = false;
                        ACSMS_WAN_SIM_REQ_OPERATION requiredOperation = ACSMS_WAN_SIM_REQ_OPERATION.ACSMS_WAN_SIM_REQ_NONE;
                        int simLock = m_oSms.GetSIMLockStatus(adptInfo.szPnpID, out lockStatus, out requiredOperation, out uiRemainingRetries);
                        // Any return code other than not-found counts as a SIM being present,
                        // including locked or not ready.
                        if (simLock == (int)RETVAL.ACSMSAPI_WANSIM_NOT_FOUND)
                        {
                            break;
                        }
                        else
                        {
                            bIsSimPresent = true;
                            break;
                        }
                    }
                }
            }
            return bIsCardDetected;
        }


        /// <summary>
        /// To check whether the WAN connection status is connected.
        /// </summary>
        /// <returns>True if connection status is UP, false otherwise</returns>

        public bool CheckWanConnectionStatus()
        {
            // Polls once a second for up to 30 tries, about 30 seconds in total, and blocks the
            // calling thread the whole time.
            for (int i = 0; i < 30; i++)
            {
                if (m_oSms.GetWanConnectionStatus(m_szPnpId).eConnStatus == ACSMS_WAN_CONN_STATUS.ACSMS_WAN_STATUS_CONNECTED)
                {
                    return true;
                }
                System.Threading.Thread.Sleep(1000);
            }

            MessageBox.Show(SMS_Application.Resource.SMSApplicationResource.WWAN_SERVICE_NOAVAILABLE, SMS_Application.Resource.SMSApplicationResource.ACCESS_CONNECTIONS_CAPTION, MessageBoxButton.OK, MessageBoxImage.Hand);
            return false ;
        }

        /// <summary>
        /// To check whether the SIM/Device memory is full.
        /// If memory is full, the message is displayed.
        /// (No SMS can be sent in this scenario)
        /// </summary>
        /// <returns>True if memory is full, false otherwise</returns>

        public bool IsSIMOrDeviceSMSMemoryFull()
        {
            SMS_MEMORY_STATUS SMSDevMemStat = new SMS_MEMORY_STATUS();
            m_oSms.GetSMSMemoryStatus(m_szPnpId, out SMSDevMemStat);
            // Either store being full is enough, because the check reports one result for both.
            if (SMSDevMemStat.m_bDeviceSMSMemoryFull == 1 || SMSDevMemStat.m_bSIMSMSMemoryFull == 1)
            {
                MessageBox.Show(SMS_Application.Resource.SMSApplicationResource.SIM_OR_DEVICE_SMS_MEMROY_FULL, SMS_Application.Resource.SMSApplicationResource.ACCESS_CONNECTIONS_CAPTION, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return true;
            } // End of if ( SMSDevMemStat.m_bDeviceSMSMemoryFull == 1
            return false;
        }

        /// <summary>
        /// To check whether SMS feature enabled. 
        /// (Reads the appropriate registry entry to determine)
        /// </summary>
        /// <returns>True if feature enabled, false otherwise</returns>

        public bool IsSMSFeatureEnable()
        {
            bool bIs64Bit = false;
            int iEnableSMS = 0;
            // On 64-bit Windows the flag is read from a separate base key, so each bitness reads
            // its own registry location.
            bIs64Bit = m_oSms.Is64BitWindows();
            if (bIs64Bit == false)
            {
                iEnableSMS = (int)(Registry.GetValue(SMSConstents.AC_BASE_REG_KEY, "EnableSMS", 0) ?? 0);
            }
            else
            {
                iEnableSMS = (int)(Registry.GetValue(SMSConstents.AC_BASE_REG_KEY_OS64BIT, "EnableSMS", 0) ?? 0);
            }
            // Any positive value enables the feature; zero, a negative value or a missing value or
            // key disables it.
            if (iEnableSMS > 0)
            {
                return true;
            }
            return false;
        }
    } // End of public class PerformSystemChecks 

} // End of namespace SMS_Application
