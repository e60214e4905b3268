using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using AcSmsCOMLib;

namespace SMS_Application
{
    /// <summary>
    /// SMSInfoCollection Class
    /// </summary>

    public class SMSInfoCollection : ObservableCollection<SMSInfo>
    {
        #region Constructers and Methods
        /// <summary>
        /// Overload of the constructor.
        /// </summary>

        public SMSInfoCollection()
        {
        }

        /// <summary>
        /// Overload of the constructor.
        /// </summary>

        public SMSInfoCollection(SMS sSms)
        {
            this.Add(new SMSInfo(sSms));
        }

        /// <summary>
        /// To add the SMS details to the List.
        /// </summary>
        /// <param name="cSMSInfo"></param>
        public void AddSMSDetails(SMSInfo cSMSInfo)
        {
            // Any time string containing "1111" is shown as blank; this changes the passed object
            // before it is added.
            if (cSMSInfo.Time.Contains("1111"))
            {
                cSMSInfo.Time = "";
            }
            this.Add(cSMSInfo);
        }
        #endregion
    }
}
