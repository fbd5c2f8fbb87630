/*
 * Presents a user account as a .NET IIdentity: the name comes from the wrapped user's UserName,
 * the authentication type is a fixed label, and IsAuthenticated stays false until a caller sets
 * it.
 */
using System;
using System.Security.Principal;
using Misanix.Common.Core;

namespace Misanix.Security.Principal
{
    [Serializable]
    public class MisanixUserModel : EntityModel<MisanixUser>, IIdentity
    {
        private bool _isAuth;

        public MisanixUserModel(MisanixUser user)
            : base(user)
        {
        }

        #region IIdentity 成员

        public string AuthenticationType
        {
            get { return "MisanixAuthentication"; }
        }

        public bool IsAuthenticated
        {
            get { return _isAuth; }
            set { _isAuth = value; }
        }

        public string Name
        {
            get { return Entity.UserName; }
        }
        #endregion
    }
}
