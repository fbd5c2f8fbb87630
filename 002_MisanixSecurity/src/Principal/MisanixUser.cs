/*
 * Represents a user account as serializable data: user ID and user name are fixed when the object
 * is built, while password, state, open ID, email, role value and nickname are assigned
 * afterwards, as the ticket parser does with an object initializer.
 */
using Misanix.Common.Core;
using System;
using System.Runtime.Serialization;

namespace Misanix.Security.Principal
{
    [Serializable]
    public class MisanixUser : Entity, IPersistenceState
    {
        private string _userId;
        private string _userName;
        private string _password;
        private int _state;
        private string _openId;
        private string _email;
        private int _roleValue;
        private string _nickName;

        /// <summary>
        /// Both identity values are stored as given, with no check for null or empty text.
        /// </summary>
        public MisanixUser(string UserID, string UserName)
        {
            this.UserID = UserID;
            this.UserName = UserName;
        }

        [DataMember]
        public string UserID { get { return _userId; } private set { _userId = value; } }

        [DataMember]
        public string UserName { get { return _userName; } private set { _userName = value; } }

        /// <summary>
        /// When the user is rebuilt from a ticket string this is set to "#", because the ticket
        /// carries no password.
        /// </summary>
        [DataMember]
        public string Password { get { return _password; } set { _password = value; } }

        [DataMember]
        public int State { get { return _state; } set { _state = value; } }

        [DataMember]
        public string OpenID { get { return _openId; } set { _openId = value; } }

        [DataMember]
        public string EMail { get { return _email; } set { _email = value; } }

        [DataMember]
        public int RoleValue { get { return _roleValue; } set { _roleValue = value; } }

        [DataMember]
        public string NickName { get { return _nickName; } set { _nickName = value; } }
    }
}
