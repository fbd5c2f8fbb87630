/*
 * Generic form of IDroit built on IAccessCode<T> codes. IsSubsetOf here compares only rights that
 * share the same T.
 */
namespace Misanix.Security.Permissions
{
    using System;
    using System.Collections.Generic;

    public interface IDroit<T> : ICopy<IDroit<T>>, IContains<IAccessCode<T>>
    {
        void AddAccessCode(IAccessCode<T> AccessCode);
        bool IsSubsetOf(IDroit<T> Droit);
        void RemoveAccessCode(IAccessCode<T> AccessCode);

        IList<IAccessCode<T>> AccessCodes { get; }

        string Description { get; set; }

        string Guid { get; }
    }
}
