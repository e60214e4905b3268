/*
 * Wraps phone-book entries as objects with a contact name and phone number, and gathers them in an
 * ObservableCollection, which raises a change notification on each add.
 */
using System.Collections.ObjectModel;
using System.Windows;
using AcSmsCOMLib;


namespace SMS_Application
{
    public class CPhoneBookBinding
    {
        private string _ContactName;
        private string _PhoneNumber;

        public string ContactName
        {
            get { return _ContactName; }
            set { _ContactName = value; }
        }
        public string PhoneNumber
        {
            get { return _PhoneNumber; }
            set { _PhoneNumber = value; }
        }
        public CPhoneBookBinding(string contname, string phnum)
        {
            this._ContactName=contname;
            this._PhoneNumber=phnum;
        }
        /// <summary>
        /// Copies the name and phone number strings out of the AC_PHONEBOOK record into this
        /// object's own fields.
        /// </summary>
        public CPhoneBookBinding(AC_PHONEBOOK sPbk)
        {
            _ContactName = sPbk.m_szName;
            _PhoneNumber = sPbk.m_szPhoneNumber;
        }

        /// <summary>
        /// Leaves both fields null until the properties are set.
        /// </summary>
        public CPhoneBookBinding()
        { }
    }
    public class PhoneBookInfoCollection : ObservableCollection<CPhoneBookBinding>
    {
        public PhoneBookInfoCollection()
        { 
        }
        /// <summary>
        /// Starts the collection with one entry built from the record's name and number.
        /// </summary>
        public PhoneBookInfoCollection( AC_PHONEBOOK sPbk)
        {
            this.Add(new CPhoneBookBinding(sPbk.m_szName, sPbk.m_szPhoneNumber));
        }

        /// <summary>
        /// Adds the given object as it is, with no duplicate or null check.
        /// </summary>
        public void AddPhoneDetails(CPhoneBookBinding cPbkBind)
        {
            this.Add(cPbkBind);
        }
    }
}
