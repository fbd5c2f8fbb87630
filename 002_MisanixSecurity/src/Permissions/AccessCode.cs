/*
 * Integer access code that cannot change after construction. Copy returns a new instance holding
 * the same value.
 */
namespace Misanix.Security.Permissions
{
    using System;

    [Serializable]
    public class AccessCode : IAccessCode, ICopy<IAccessCode>
    {
        private int _accessCode;

        public AccessCode(int codeValue)
        {
            this._accessCode = codeValue;
        }

        public IAccessCode Copy()
        {
            return new AccessCode(this.CodeValue);
        }

        public int CodeValue =>
            this._accessCode;
    }
}
