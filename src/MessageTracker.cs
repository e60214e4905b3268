// Code added for tracking Broadcast Message coming from Access Connections.
using System;

namespace SMS_Application
{
    public class MessageTracker
    {
        /// <summary>
        /// The registered ID is returned through the out parameter of RegisterACWndMsg, and that
        /// method does not set this field.
        /// </summary>
        public uint unRegMsgID;

        /// <summary>
        /// Register the broadcast window message from Access Connections.
        /// </summary>
        /// <param name="unRegMsgID"></param>
        /// <returns>True if the message is registered, false otherwise</returns>

        public bool RegisterACWndMsg(out uint unRegMsgID)
        {
            uint retVal = 0;
            try
            {
                retVal = AcPInvoke.RegisterWindowMessage("_ACNewSMSArrive_");
                // Zero means registration failed, and so does an exception; in both cases the out
                // value is 0.
                if (retVal == 0)
                {
                    unRegMsgID = 0;
                    return false;
                }
            }
            catch (Exception)
            {
                unRegMsgID = 0;
                return false;
            }
            unRegMsgID = retVal;
            return true;
        }
    }
} // End of namespace SMS_Application
