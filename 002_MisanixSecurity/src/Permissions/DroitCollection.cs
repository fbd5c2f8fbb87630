/*
 * Base store of droits keyed by the string form of each droit's Guid. Adding a droit whose Guid is
 * already present merges its access codes into the existing entry instead of duplicating it.
 */
namespace Misanix.Security.Permissions
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    [Serializable]
    public abstract class DroitCollection
    {
        protected IDictionary<string, IDroit> _droitList;

        public DroitCollection()
        {
            this._droitList = new Dictionary<string, IDroit>();
        }

        /// <summary>
        /// 角色集合里具有哪些权限
        /// </summary>
        /// <param name="droit"></param>
        public virtual void AddDroit(IDroit droit)
        {
            // Merging compares codes by CodeValue, so existing {1,2} plus added {2,3} becomes
            // {1,2,3}, with new codes stored as copies. An unknown Guid stores a copy of the whole
            // droit.
            IDroit tempDroit = _droitList.ContainsKey(droit.Guid.ToString()) ? _droitList[droit.Guid.ToString()] : null;
            bool contained = false;
            if (tempDroit != null)
            {
                foreach (var item in droit.AccessCodes)
                {
                    contained = false;
                    foreach (var code in tempDroit.AccessCodes)
                        if (code.CodeValue == item.CodeValue) { contained = true; break; }
                    if (!contained)
                        tempDroit.AccessCodes.Add(item.Copy());
                }
            }
            else
                _droitList.Add(droit.Guid.ToString(), droit.Copy());
        }
        public virtual void RemoveDroit(IDroit droit)
        {
            // Unknown Guids are ignored. An entry whose codes are all removed stays in the
            // dictionary with no codes.
            var reDroit = _droitList.ContainsKey(droit.Guid.ToString()) ? _droitList[droit.Guid.ToString()] : null;
            if (reDroit != null)
            {
                foreach (var item in droit.AccessCodes)
                {
                    foreach (var code in reDroit.AccessCodes)
                        if (code.CodeValue == item.CodeValue)
                        {
                            // Leaves the inner loop right after Remove so its enumeration never
                            // continues over the changed collection. Only the first matching code
                            // is removed for each item.
                            reDroit.AccessCodes.Remove(code);
                            break;
                        }
                }
            }
        }
        public virtual void AddDroit(IEnumerable<IDroit> droits)
        {
            foreach (var item in droits)
                AddDroit(item);
        }

        public virtual void ClearDroit()
        {
            _droitList.Clear();
        }

        public IEnumerable<IDroit> DriotCollection { get { return _droitList.Values; } }

        /// <summary>
        /// Returns null instead of throwing when the key is absent.
        /// </summary>
        public IDroit this[string key] { get { return _droitList.ContainsKey(key) ? _droitList[key] : null; } }
    }
}
