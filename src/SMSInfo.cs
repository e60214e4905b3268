/*
 * Holds one text message's sender name, sender number, text, time string and storage index as
 * read-write properties. An instance is filled either from separate values, from an SMS record, or
 * left empty and set through the properties.
 */
using System;
using System.Windows;
using AcSmsCOMLib;

namespace SMS_Application
{
    #region SMS INFO Class Defination
    public class SMSInfo
    {
        #region Declarations (class members)
        private string _SenderName;
        private string _SenderNumber;
        private string _Message;
        private string _Time;
        /// <summary>
        /// Unsigned index, taken from the caller or from the record's m_dwMsgIndex field.
        /// </summary>
        private uint _Index;
        #endregion
        #region Properties

        public string SenderName
        {
            get { return _SenderName; }
            set { _SenderName = value; }
        }

        public string SenderNumber
        {
            get { return _SenderNumber; }
            set { _SenderNumber = value; }
        }

        public string Message
        {
            get { return _Message; }
            set { _Message = value; }
        }

        /// <summary>
        /// The time is kept as a string, so it is stored without parsing and any formatting comes
        /// from whatever supplied it.
        /// </summary>
        public string Time
        {
            get { return _Time; }
            set { _Time = value; }
        }

        public uint Index
        {
            get { return _Index; }
            set { _Index = value; }
        }


        #endregion

        #region Constructor and custum methods
        /// <summary>
        /// To initialize the SMS Info class members.
        /// </summary>

        public SMSInfo(string sendername, string sendernumber, string smscontent, string smsdate, uint index, int messageStatus)
        {
            _SenderName = sendername;
            _SenderNumber = sendernumber;
            _Message = smscontent;
            // The date string is stored as given, with no parsing or check.
            _Time = smsdate;
            _Index = index;
        }

        /// <summary>
        /// Overload of the constructor.
        /// </summary>
        /// <param name="sSMSInfo"></param>

        public SMSInfo(SMS sSMSInfo)
        {
            // Each field is copied straight from the matching member of the SMS record.
            _SenderName = sSMSInfo.m_szName;
            _SenderNumber = sSMSInfo.m_szNumber;
            _Message = sSMSInfo.m_szSMSText;
            // The time is taken from the record's m_szTimeZone member.
            _Time = sSMSInfo.m_szTimeZone;
            _Index = sSMSInfo.m_dwMsgIndex;
        }

        /// <summary>
        /// Overload of the constructor.
        /// </summary>

        public SMSInfo() { }
        #endregion
    }
    #endregion
}
