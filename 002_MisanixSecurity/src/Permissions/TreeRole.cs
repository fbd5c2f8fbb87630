/*
 * Defines a role placed in a tree: besides its own rights it picks up its parent's rights and
 * counts as a member of every ancestor role. ColligateDroits walks up the parent chain, merging
 * each ancestor's collected rights with copies of this role's own rights, and IsInRole walks the
 * same chain comparing IDs. Equality and hash code depend only on ID, and a persisted flag records
 * whether the object came from a persistence cache.
 */
using System;
using System.Collections.Generic;

namespace Misanix.Security.Permissions
{
    /// <summary>树形权限角色，支持权限集叠加继承</summary>
    [Serializable]
    public class TreeRole : DroitCollection, ISecurityRole
    {
        private string _name;
        ///<summary>父角色</summary>
        public TreeRole _parent = null;
        private string _id;
        private string _description;

        public TreeRole(string id, string roleName)
        {
            ID = id;
            _name = roleName;
        }

        #region ISecurityRole 成员

        public string ID { get { return _id; } private set { _id = value; } }

        public RoleType RoleType
        {
            get { return RoleType.TreeRole; }
        }

        public string RoleDescription
        {
            get { return _description; }
            set { _description = value; }
        }

        public string Name
        {
            get { return _name; }
        }

        public TreeRole Parent { get { return _parent; } }
        #endregion
        #region IPersistenceState and IEntity 成员
        protected bool _isPersisted = false;

        /// <summary>
        /// 获取对象持久化状态
        /// </summary>
        /// <returns>
        /// IsPersisted： 对象为持久化缓存的对象
        /// Transient：   对象为对象实例，非持久化。
        /// </returns>
        public bool IsPersisted() { return _isPersisted; }

        /// <summary>
        /// 标记对象的持久化状态，并返回对象自身
        /// </summary>
        /// <param name="IsPersisted">对象持久化状态。IsPersisted： true 、Transient：false</param>
        /// <returns>当前对象</returns>
        public Common.Core.IPersistenceState MarkPersistenceState(bool IsPersisted)
        {
            _isPersisted = IsPersisted;
            return this;
        }
        #endregion

        private void Recurse(TreeRole tree, DroitCollection result)
        {
            // A null parent ends the walk; otherwise the parent first gathers its own ancestors'
            // rights, so every level above is included.
            if (tree != null)
                result.AddDroit(tree.ColligateDroits());
        }

        ///<summary>检索角色配置项</summary>
        public virtual IEnumerable<IDroit> ColligateDroits()
        {
            // The merge writes into copies held by a separate result, so neither this role nor its
            // ancestors keep the rights gathered here.
            var result = new TreeRole(ID, _name);
            result.AddDroit(DriotCollection);
            Recurse(_parent, result);
            return result.DriotCollection;
        }

        public virtual bool IsInRole(string roleID)
        {
            // Example: with the chain C to B to A, C.IsInRole with A's ID is true after two steps,
            // while A.IsInRole with C's ID is false, since only ancestors are searched.
            return ID == roleID || (Parent != null && Parent.IsInRole(roleID));
        }

        #region 转型方法

        /// <summary>Test the equality of IEntity</summary>
        /// <param name="obj">object</param>
        /// <returns>True if Equals.</returns>
        public override bool Equals(object obj)
        {
            if (obj is TreeRole)
            {
                TreeRole entity = obj as TreeRole;
                return this.ID.Equals(entity.ID);
            }
            return base.Equals(obj);
        }

        /// <summary>Gets the hash code for the instance.</summary>
        /// <returns>The hash code.</returns>
        public override int GetHashCode()
        {
            return this.ID.GetHashCode();
        }
        #endregion
    }
}
