/*
 * Exception recording which permission failure occurred, either not authenticated or access
 * refused. It also holds the IDroit that was being checked, and both are fixed at construction.
 */
namespace Misanix.Security.Permissions.CAS
{
    using Misanix.Common.Exceptions;
    using System;
    using System.Security;
    using System.Security.Permissions;

    [Serializable]
    public class MisanixPermissionException : MisanixException
    {
        private PermissionExceptionType _permissionError;

        public MisanixPermissionException(string msg, PermissionExceptionType error, IDroit droit) : base(msg)
        {
            this.Droit = droit;
            this._permissionError = error;
        }

        public PermissionExceptionType PermissionError =>
            this._permissionError;

        /// <summary>
        /// Set only in the constructor, and it may be null if the caller passes none.
        /// </summary>
        public IDroit Droit { get; private set; }
    }
}
