/*
 * Generic counterpart of AccessCode holding a T value. Copy wraps the same value, so a
 * reference-type T is shared rather than cloned.
 */
namespace Misanix.Security.Permissions
{
    public class AccessCode<T> : IAccessCode<T>, ICopy<IAccessCode<T>>
    {
        private T _accessCode;

        public AccessCode(T codeValue)
        {
            this._accessCode = codeValue;
        }

        public IAccessCode<T> Copy()
        {
            return new AccessCode<T>(this.CodeValue);
        }

        public T CodeValue =>
            this._accessCode;
    }
}
