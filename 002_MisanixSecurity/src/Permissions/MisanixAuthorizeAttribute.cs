/*
 * Attribute that takes required rights as a comma-separated string of integers and adds each one
 * as an access code through the base class.
 */
namespace Misanix.Security.Permissions
{
    using System;

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, Inherited=true, AllowMultiple=true), Serializable]
    public class MisanixAuthorizeAttribute : AuthorizeBaseAttribute
    {
        public string RequiredRights
        {
            get
            {
                // Reading throws, so the property works only as a setter, for example as a named
                // attribute argument.
                throw new NotSupportedException("this method is not supported");
            }
            set
            {
                if (value != null)
                {
                    // For example, "3,7" adds codes 3 and 7, while an empty entry such as in
                    // "3,,7" or a non-number makes Convert.ToInt32 throw a FormatException.
                    foreach (string str in value.Split(new char[] { ',' }))
                    {
                        base.AddAccessCodeValue(Convert.ToInt32(str));
                    }
                }
            }
        }
    }
}
