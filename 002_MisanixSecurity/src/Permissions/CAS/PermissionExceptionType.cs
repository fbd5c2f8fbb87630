/*
 * Two failure kinds: NonAuthenticate is 0, which is also the default value, and RefuseAccess is 1.
 */
namespace Misanix.Security.Permissions.CAS
{
    using System;

    [Serializable]
    public enum PermissionExceptionType
    {
        NonAuthenticate,
        RefuseAccess
    }
}
