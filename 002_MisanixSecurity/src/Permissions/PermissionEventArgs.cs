/*
 * Carries the result of a permission check to event handlers: the right involved and whether the
 * caller was authenticated, not authenticated or refused.
 */
using System;

namespace Misanix.Security.Permissions
{
    [Serializable]
    public enum PermissionEventEnums {Authenticated, NonAuthenticate,RefuseAccess}

    [Serializable]
    public class PermissionEventArgs : EventArgs
    {
        private PermissionEventEnums _permissionEventType;

        private IDroit _droit;

        public PermissionEventEnums PermissionEventType
        {
            get { return _permissionEventType; }
        }

        public IDroit Droit
        {
            get { return _droit; }
        }


        /// <summary>
        /// The error argument becomes PermissionEventType, and both values are set only here
        /// because the properties are read-only.
        /// </summary>
        public PermissionEventArgs(IDroit droit, PermissionEventEnums error)
        {
            _droit = droit;
            _permissionEventType = error;
        }
    }
}
