/*
 * Carries a password reset token: the token text, the account name it belongs to, its creation
 * time and its expiry, with IsOutTime reporting whether that expiry has passed.
 */
using Misanix.Common.Core;
using System;
using System.Runtime.Serialization;

namespace Misanix.Security.Principal
{
    public class PasswordToken : Entity, IPersistenceState
    {
        private string _token;
        private string _username;
        private DateTime _createTime;
        private DateTime _expire;
        #region 属性
        [DataMember]
        public string Token
        {
            get { return _token; }
            set { _token = value; }
        }

        [DataMember]
        public string UserName
        {
            get { return _username; }
            set { _username = value; }
        }

        [DataMember]
        public DateTime CreateTime
        {
            get { return _createTime; }
            set { _createTime = value; }
        }

        [DataMember]
        public DateTime Expire
        {
            get { return _expire; }
            set { _expire = value; }
        }

        public bool IsOutTime
        {
            // Compared against the local clock on every read; the token counts as expired only
            // once now is strictly later than Expire.
            get { return DateTime.Now > Expire; }
        }
        #endregion
    }
}
