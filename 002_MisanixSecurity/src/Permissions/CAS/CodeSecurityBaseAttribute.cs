/*
 * Declarative security attribute base that collects an IDroit resource and its access codes, then
 * turns them into a MisanixPermission when the runtime calls CreatePermission. Subclasses call
 * SetRight or SetAccessCodes in their constructors to queue the codes.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using System.Security.Principal;

namespace Misanix.Security.Permissions.CAS
{
    [Serializable]
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, Inherited = false, AllowMultiple = false)]
    public abstract class CodeSecurityBaseAttribute : System.Security.Permissions.CodeAccessSecurityAttribute
    {
        IDroit _droit;
        public IDroit Droit { get { return _droit; } }
        /// <summary>
        /// The getter always throws, so ResourceID is in effect write-only. A null value leaves any
        /// existing droit unchanged.
        /// </summary>
        public string ResourceID
        {
            get { throw new NotSupportedException("this method is not ResourceID"); }
            set
            {
                if (value != null)
                {
                    _droit = new Droit(value);
                }
            }
        }
        private List<IAccessCode> codes = new List<IAccessCode>();

        public CodeSecurityBaseAttribute(System.Security.Permissions.SecurityAction action)
            : base(action)
        { }
        public override System.Security.IPermission CreatePermission()
        {
            // Queued codes are copied into _droit only here, so ResourceID must already be set
            // unless no codes were queued and Unrestricted is true.
            foreach (var item in codes)
                _droit.AddAccessCode(item);
            MisanixPermission MisanixPermission = null;
            if (Unrestricted)
                MisanixPermission = new MisanixPermission(System.Security.Permissions.PermissionState.Unrestricted);
            else
                MisanixPermission = new MisanixPermission(_droit.Copy());
            return MisanixPermission;
        }
        protected void SetRight<T>(T requiredRight) where T : struct
        {
            // The resource is named after the enum type's full name.
            // PermissionExtensions.ContainDroit uses the same name, so both sides refer to one
            // droit.
            ResourceID = typeof(T).FullName;
            SetAccessCodes(requiredRight);
        }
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
        protected void AddAccessCodeValue(int codeValue)
        {
            AddAccessCode(new AccessCode(codeValue));
        }
    }
}
