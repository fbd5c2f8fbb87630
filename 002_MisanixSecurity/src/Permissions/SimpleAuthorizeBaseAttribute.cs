/*
 * Base for attributes whose required right is a struct value T. The full name of T becomes the
 * ResourceID, and the value is handed to base SetAccessCodes.
 */
namespace Misanix.Security.Permissions
{
    using System;

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, Inherited=true, AllowMultiple=true), Serializable]
    public abstract class SimpleAuthorizeBaseAttribute : AuthorizeBaseAttribute
    {
        protected void SetRight<T>(T requiredRight) where T: struct
        {
            base.ResourceID = typeof(T).FullName;
            base.SetAccessCodes<T>(requiredRight);
        }
    }
}
