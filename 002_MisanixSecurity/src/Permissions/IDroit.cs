/*
 * A right modelled as a changeable set of integer access codes. It supports add, remove,
 * membership and subset tests, together with a description, an identifier and copying.
 */
namespace Misanix.Security.Permissions
{
    using System;
    using System.Collections.Generic;

    public interface IDroit : ICopy<IDroit>, IContains<IAccessCode>
    {
        void AddAccessCode(IAccessCode AccessCode);
        bool IsSubsetOf(IDroit Droit);
        void RemoveAccessCode(IAccessCode AccessCode);

        IList<IAccessCode> AccessCodes { get; }

        string Description { get; set; }

        string Guid { get; }
    }
}
