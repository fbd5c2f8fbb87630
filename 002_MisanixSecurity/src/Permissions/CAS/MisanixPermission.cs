/*
 * Code-access permission that guards a single IDroit resource: it either carries a copy of that
 * droit with its access codes or is unrestricted. Demand checks the thread's MisanixPrincipal
 * against the droit. Intersect, Union and IsSubsetOf combine permissions only when both refer to
 * the same droit Guid, and treat unrestricted as covering everything. ToXml and FromXml write and
 * read the same SecurityElement layout, so a permission survives a round trip through XML.
 */
namespace Misanix.Security.Permissions.CAS
{
    using Misanix.Security.Principal;
    using System;
    using System.Runtime.InteropServices;
    using System.Security;
    using System.Security.Permissions;
    using System.Text;
    using System.Threading;
    [Serializable]
    public class MisanixPermission : IPermission, ISecurityEncodable, IUnrestrictedPermission
    {
        protected IDroit _droit;
        /// <summary>
        /// 指示该权限是否无限制
        /// </summary>
        protected bool _isUnrestricted;

        public MisanixPermission(IDroit Droit)
        {
            // Stores a copy so that later changes to the caller's droit do not alter this
            // permission.
            _droit = Droit.Copy();
        }

        public MisanixPermission(PermissionState state)
        {
            // None yields a permission that has no droit and is not unrestricted. Any other state
            // value throws.
            switch (state)
            {
                case PermissionState.Unrestricted:
                    this._isUnrestricted = true;
                    return;

                case PermissionState.None:
                    return;
            }
            throw new ArgumentException("unknown PermissionState");
        }
        public virtual IPermission Copy()
        {
            return IsUnrestricted() ? new MisanixPermission(PermissionState.Unrestricted) : new MisanixPermission(_droit.Copy());
        }
        /// <summary>
        /// 
        /// </summary>
        /// <exception cref="MisanixPermissionException">MisanixBehavior.Security.Permission.MisanixPermissionException</exception>
        public virtual void Demand()
        {
            StringBuilder sb = new StringBuilder();
            PermissionExceptionType exceptionType = PermissionExceptionType.NonAuthenticate;
            // A thread principal that is not a MisanixPrincipal also lands here, because Principal
            // casts with as.
            if (Principal == null)
            {
                sb.Append("No user Authentication! please login");
                exceptionType = PermissionExceptionType.NonAuthenticate;
                throw new MisanixPermissionException(sb.ToString(), exceptionType, _droit.Copy());
            }
            // The check itself is delegated to the principal's permission object. This method only
            // turns a false result into a RefuseAccess exception that carries a copy of the droit.
            if (Principal.GetPermission().Authentication(_droit) == false)
            {
                sb.AppendFormat("user {0} no rights to excute these code", Principal.Identity.Name);
                exceptionType = PermissionExceptionType.RefuseAccess;
                throw new MisanixPermissionException(sb.ToString(), exceptionType, _droit.Copy());
            }
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="e"></param>
        /// <exception cref="ArgumentNullException">e</exception>
        /// <exception cref="ArgumentException">invalid tag type</exception>
        /// <exception cref="ArgumentException">invalid type</exception>
        /// <exception cref="ArgumentException">invalid version</exception>
        public virtual void FromXml(SecurityElement e)
        {
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }
            // Tag, class prefix and version must match what ToXml writes, otherwise the element is
            // rejected before any state changes.
            if (e.Tag != "MisanixPermission")
            {
                throw new ArgumentException("invalid tag type");
            }
            if (!(e.Attributes["class"] as string).StartsWith("Misanix.Security.Permissions.CAS.MisanixPermission"))
            {
                throw new ArgumentException("invalid type");
            }
            if ((e.Attributes["version"] as string) != "1")
            {
                throw new ArgumentException("invalid version");
            }
            // An unrestricted element returns here without touching _droit. Otherwise children
            // tagged accessType become access codes, and any other child tag is ignored.
            _isUnrestricted = (e.Attributes["Unrestricted"] as string) == "true";
            if (_isUnrestricted)
            {
                return;
            }
            var droit = new Droit(e.Attributes["guid"] as string);
            if (e.Children != null)
            {
                foreach (SecurityElement se in e.Children)
                {
                    string tag = se.Tag;
                    if (tag == "accessType")
                    {
                        droit.AddAccessCode(new AccessCode(Convert.ToInt32(se.Text)));
                    }
                }
            }
            // _droit is replaced only after every child is parsed, so a code text that makes
            // Convert.ToInt32 throw leaves the previous droit in place.
            _droit = droit;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="target"></param>
        /// <exception cref="ArgumentException">target type must is GTCodePermission</exception>
        /// <exception cref="ArgumentException">Must same droit resource</exception>
        /// <returns></returns>
        public virtual IPermission Intersect(IPermission target)
        {
            if (target == null)
            {
                return null;
            }
            if (!(target is MisanixPermission))
            {
                throw new ArgumentException("target type must is GTCodePermission");
            }
            MisanixPermission destDroit = target as MisanixPermission;
            // Unrestricted acts as the identity for intersection, so the other side is returned as
            // a copy.
            if (IsUnrestricted())
            {
                return destDroit.Copy();
            }
            if (destDroit.IsUnrestricted() == true)
            {
                return Copy();
            }
            // Permissions on different droit Guids cannot be combined, and they throw instead of
            // yielding an empty result.
            if (_droit.Guid.CompareTo(destDroit._droit.Guid) != 0)
            {
                throw new ArgumentException("Must same droit resource");
            }
            // Keeps the codes present on both sides, as copies. For example, codes {1,2,4} here
            // and {2,4,8} in the target give {2,4}.
            var returnDroit = new Droit(_droit.Guid.ToString());
            foreach (var item in destDroit._droit.AccessCodes)
            {
                if (_droit.Contains(item))
                {
                    returnDroit.AddAccessCode(item.Copy());
                }
            }
            return new MisanixPermission(returnDroit);
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="target"></param>
        /// <exception cref="ArgumentException">Must same droit resource</exception>
        /// <returns></returns>
        public virtual bool IsSubsetOf(IPermission target)
        {
            if (target == null)
            {
                return false;
            }
            if (!(target is MisanixPermission))
            {
                throw new ArgumentException("target type must is MisanixPermission");
            }
            MisanixPermission destDroit = target as MisanixPermission;
            // An unrestricted permission is a subset only of another unrestricted one, while any
            // restricted permission is a subset of an unrestricted target.
            if (IsUnrestricted() == true)
            {
                return destDroit.IsUnrestricted();
            }
            if (destDroit.IsUnrestricted() == true)
            {
                return true;
            }
            if (_droit.Guid.CompareTo(destDroit._droit.Guid) != 0)
            {
                throw new ArgumentException("Must same droit resource");
            }
            bool res = true;
            // Every code here must be in the target. For example, {2} against {2,4} is true and
            // {2,8} against {2,4} is false, while an empty droit yields true.
            foreach (var item in _droit.AccessCodes)
            {
                res = res && destDroit._droit.Contains(item);
            }
            return res;
        }
        public bool IsUnrestricted()
        {
            return _isUnrestricted;
        }
        public override string ToString()
        {
            return ToXml().ToString();
        }
        public virtual SecurityElement ToXml()
        {
            SecurityElement se = new SecurityElement("MisanixPermission");
            var type = this.GetType();
            var strbldAssemblyName = new StringBuilder(type.Assembly.ToString());
            // Double quotes in the assembly display name are swapped for single quotes before it
            // goes into the class attribute.
            strbldAssemblyName.Replace('"', '\'');
            se.AddAttribute("class", type.FullName + ", " + strbldAssemblyName);
            se.AddAttribute("version", "1");
            if (IsUnrestricted())
            {
                se.AddAttribute("Unrestricted", "true");
                return se;
            }
            // Each access code becomes an accessType child that holds its integer value as text,
            // which is the form FromXml reads back.
            se.AddAttribute("guid", _droit.Guid.ToString());
            foreach (var item in _droit.AccessCodes)
            {
                SecurityElement child = new SecurityElement("accessType");
                child.Text = item.CodeValue.ToString();
                se.AddChild(child);
            }
            return se;
        }
        public virtual IPermission Union(IPermission target)
        {
            if (target == null)
            {
                return this.Copy();
            }
            if (!(target is MisanixPermission))
            {
                throw new ArgumentException("target type must is MisanixPermission");
            }
            MisanixPermission destDroit = target as MisanixPermission;
            // If either side is unrestricted, the union is unrestricted.
            if (IsUnrestricted() || destDroit.IsUnrestricted())
            {
                return new MisanixPermission(PermissionState.Unrestricted);
            }
            if (_droit.Guid.CompareTo(destDroit._droit.Guid) != 0)
            {
                throw new ArgumentException("Must same droit resource");
            }
            // Builds the result from _droit.Copy() plus every code of the target. For example,
            // {1,2} and {4} give {1,2,4}.
            var returnDroit = _droit.Copy();
            foreach (var item in destDroit._droit.AccessCodes)
            {
                returnDroit.AddAccessCode(item);
            }
            return new MisanixPermission(returnDroit);
        }

        /// <summary>
        /// Read afresh from Thread.CurrentPrincipal on each access, so Demand checks whichever
        /// principal is attached to the calling thread at that moment.
        /// </summary>
        public virtual MisanixPrincipal Principal { get { return Thread.CurrentPrincipal as MisanixPrincipal; } }
    }
}
