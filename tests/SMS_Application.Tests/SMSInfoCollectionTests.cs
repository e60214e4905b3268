/*
 * Checks that an SMS record turned into a list row keeps its index and time text, that a row added
 * with the time 01/01/1111 00:00:00 shows an empty time, and that rows stay in the order they were
 * added.
 */
using AcSmsCOMLib;
using Xunit;

namespace SMS_Application.Tests
{
    public class SMSInfoCollectionTests
    {
        [Fact]
        public void DeviceRecordBecomesListRowKeepingIndexAndTime()
        {
            SMS sms = new SMS { m_szNumber = "5550100", m_szSMSText = "Hello", m_szTimeZone = "12/25/2013 08:05:09", m_dwMsgIndex = 7 };
            SMSInfo row = new SMSInfoCollection(sms)[0];
            Assert.Equal(7u, row.Index);
            Assert.Equal("12/25/2013 08:05:09", row.Time);

            SMSInfoCollection rows = new SMSInfoCollection();
            rows.AddSMSDetails(new SMSInfo(new SMS { m_szTimeZone = "01/01/1111 00:00:00", m_dwMsgIndex = 8 }));
            rows.AddSMSDetails(row);
            Assert.Equal("", rows[0].Time);
            Assert.Equal(8u, rows[0].Index);
            Assert.Equal("12/25/2013 08:05:09", rows[1].Time);
        }
    }
}
