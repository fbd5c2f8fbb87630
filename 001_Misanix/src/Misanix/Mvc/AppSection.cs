/*
 * Holds one portal section's display data and delegates, with equality and hashing both keyed on
 * the section name ignoring case.
 */
using System;
using System.ComponentModel.Composition;

namespace Misanix.Mvc
{
    public class AppSection
    {
        public string SectionName { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string LogoUrl { get; set; }
        public Func<string> GetHomeUrl { get; set; }
        public Func<bool> AllowLoad { get; set; }
        public int Index { get; set; }

        public override bool Equals(object obj)
        {
            if (obj is AppSection)
            {
                var impl = obj as AppSection;
                // Sections match by name alone, so "Admin" and "ADMIN" are equal whatever their
                // other properties.
                return impl.SectionName.Equals(SectionName, StringComparison.OrdinalIgnoreCase);
            }
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            // Uses the same case-insensitive comparer as Equals, so equal sections always hash
            // alike.
            return StringComparer.OrdinalIgnoreCase.GetHashCode(this.SectionName);
        }
    }
}
