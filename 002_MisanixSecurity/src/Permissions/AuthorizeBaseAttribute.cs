/*
 * MVC twin of CodeSecurityBaseAttribute: an action is authorized only when the signed-in
 * MisanixPrincipal holds the right named by ResourceID with every access code set on the attribute;
 * otherwise MVC answers 401.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using Misanix.Security.Principal;

namespace Misanix.Security.Permissions
{
    public abstract class AuthorizeBaseAttribute : AuthorizeAttribute
    {
        /// <summary>
        /// Stays null until a non-null ResourceID is set; while null, AuthorizeCore refuses every
        /// request.
        /// </summary>
        private IDroit _droit;
        /// <summary>
        /// Codes collected by subclasses, added to a copy of the stored right on each check.
        /// </summary>
        private List<IAccessCode> codes = new List<IAccessCode>();

        public string ResourceID
        {
            // The property is write-only, and reading it throws NotSupportedException.
            get { throw new NotSupportedException("this method is not ResourceID"); }
            set
            {
                // Setting null keeps whatever right was set before.
                if (value != null)
                {
                    _droit = new Droit(value);
                }
            }
        }

        protected override bool AuthorizeCore(HttpContextBase httpContext)
        {
            MisanixPrincipal principal = httpContext.User as MisanixPrincipal;
            if (principal == null || _droit == null) return false;
            // Each check adds every collected code to a copy of the stored right, then asks the
            // principal's permission whether that right is granted.
            IDroit droit = _droit.Copy();
            foreach (var item in codes)
                droit.AddAccessCode(item);
            return principal.GetPermission().Authentication(droit);
        }

        /// <summary>
        /// Each defined non-zero member whose bits are all set in requiredRight becomes one code;
        /// for example Read|Write (1|2 = 3) yields codes 1 and 2. A non-enum T makes Enum.GetValues
        /// throw.
        /// </summary>
        protected void SetAccessCodes<T>(T requiredRight) where T : struct
        {
            var codes = Misanix.Common.Core.EnumHelper.Parse<T>(requiredRight);
            foreach (var item in codes)
                AddAccessCodeValue(Convert.ToInt32(item));
        }

        protected void AddAccessCode(IAccessCode accessCode)
        {
            codes.Add(accessCode);
        }

        /// <summary>
        /// Wraps a raw int such as a flag's numeric value as an access code.
        /// </summary>
        protected void AddAccessCodeValue(int codeValue)
        {
            AddAccessCode(new AccessCode(codeValue));
        }
    }
}
