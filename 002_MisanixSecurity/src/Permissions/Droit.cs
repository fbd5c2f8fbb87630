/*
 * Models one permission right: a key text, either given directly or taken from a type's full name,
 * plus a list of access codes. Codes are matched by CodeValue rather than by reference, which
 * Contains, IsSubsetOf, adding, removing and equality all rely on. Copy builds a fresh right with
 * copied codes under the same key.
 */
using System;
using System.Collections.Generic;

namespace Misanix.Security.Permissions
{
    /// <summary>权限</summary>
    [Serializable]
    public class Droit : IDroit
    {
        private string _guid;
        private IList<IAccessCode> _accessTypes;
        private string _description;

        /// <summary>
        /// The key is the type's full name, so the same type always yields the same key.
        /// </summary>
        public Droit(Type type)
            : this(type.FullName)
        { }

        public Droit(string guid)
        {
            _accessTypes = new List<IAccessCode>();
            _guid = guid;
            Description = string.Empty;
        }

        public Droit(string guid, params IAccessCode[] AccessCodes)
            : this(guid)
        {
            // Codes repeating an earlier CodeValue are dropped by AddAccessCode, keeping the
            // first.
            foreach (IAccessCode accessType in AccessCodes) AddAccessCode(accessType);
        }

        public Droit(Type type, params IAccessCode[] AccessCodes)
            : this(type.FullName, AccessCodes)
        { }

        #region IDroit 成员
        /// <summary>权限唯一号</summary>
        public string Guid { get { return _guid; } }

        /// <summary>权限描述</summary>
        public string Description { get { return _description; } set { _description = value; } }

        /// <summary>访问权限集合</summary>
        public IList<IAccessCode> AccessCodes { get { return _accessTypes; } }

        /// <summary>当前实体中是否包含指定的AccessType项</summary>
        /// <param name="AccessType">访问代码</param>
        /// <returns>包含时返回true</returns>
        public bool Contains(IAccessCode AccessType)
        {
            foreach (IAccessCode _AccessType in _accessTypes)
                if (_AccessType.CodeValue == AccessType.CodeValue) return true;
            return false;
        }

        /// <summary>复制权限对象</summary>
        public IDroit Copy()
        {
            // The description is not carried over and stays empty in the copy.
            Droit copy = new Droit(Guid.ToString());
            foreach (IAccessCode AccessCodeItem in _accessTypes)
                copy.AddAccessCode(AccessCodeItem.Copy());
            return copy;
        }

        /// <summary>若当前权限为指定权限子集时返回true</summary>
        /// <param name="Droit">权限</param>
        public bool IsSubsetOf(IDroit Droit)
        {
            // An empty right is a subset of any right; example: codes with values 1 and 2 against
            // 1, 2 and 3 give true, while 1 and 4 give false.
            foreach (IAccessCode AccessType in _accessTypes)
                if (!Droit.Contains(AccessType)) return false;
            return true;
        }

        /// <summary>添加访问权</summary>
        public void AddAccessCode(IAccessCode AccessType)
        {
            bool contained = false;
            foreach (IAccessCode _AccessType in _accessTypes)
            {
                if (_AccessType.CodeValue == AccessType.CodeValue)
                    contained = true;
            }
            // A code whose CodeValue is already present is ignored, so adding keeps one entry per
            // CodeValue.
            if (!contained) _accessTypes.Add(AccessType);
        }

        /// <summary>移除访问权</summary>
        public void RemoveAccessCode(IAccessCode AccessType)
        {
            foreach (IAccessCode _AccessType in _accessTypes)
            {
                if (_AccessType.CodeValue == AccessType.CodeValue)
                {
                    // Removing inside the loop works only because break leaves it at once; a code
                    // that is not present is ignored.
                    _accessTypes.Remove(_AccessType);
                    break;
                }
            }
        }
        #endregion

        #region 转型方法

        /// <summary>Test the equality of IEntity</summary>
        /// <param name="obj">object</param>
        /// <returns>True if Equals.</returns>
        public override bool Equals(object obj)
        {
            if (obj is Droit)
            {
                Droit _obj = obj as Droit;
                bool result = true;
                result = result && _guid.CompareTo(_obj._guid) == 0;
                // Equal means same key, same number of codes and every code of this one found in
                // the other by CodeValue; order and description do not matter.
                result = result && _accessTypes.Count == _obj._accessTypes.Count;
                foreach (IAccessCode codeValue in _accessTypes)
                    result = result && _obj.Contains(codeValue);
                return result;
            }
            return base.Equals(obj);
        }

        /// <summary>Gets the hash code for the instance.</summary>
        /// <returns>The hash code.</returns>
        public override int GetHashCode()
        {
            // Only the key feeds the hash, so rights that are equal always share a hash code.
            return this._guid.GetHashCode();
        }
        #endregion
    }
}
