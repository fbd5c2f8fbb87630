/*
 * Defines a flat role that holds a set of rights through its DroitCollection base and takes
 * nothing from any other role. The ID given at construction alone decides equality and the hash
 * code, so two instances with the same ID count as the same role in sets and dictionaries whatever
 * rights they carry. A persisted flag records whether the instance came from a persistence cache
 * or is a fresh object.
 */
using System;

namespace Misanix.Security.Permissions
{
    [Serializable]
    public class TeamRole : DroitCollection, ISecurityRole
    {
        private string _name = null;
        private string _id;
        private string _description;

        /// <summary>
        /// ID and name are fixed here; ID must not be null because Equals and GetHashCode call into
        /// it.
        /// </summary>
        public TeamRole(string id, string roleName)
        {
            ID = id;
            _name = roleName;
        }

        #region ISecurityTeam 成员

        public string ID { get { return _id; } private set { _id = value; } }

        public RoleType RoleType
        {
            get { return RoleType.TeamRole; }
        }

        public string Name
        {
            get { return _name; }
        }

        public string RoleDescription
        {
            get { return _description; }
            set { _description = value; }
        }
        #endregion
        #region IEntity 成员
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
            // Returning this lets a caller mark the role and go on using it in one expression.
            return this;
        }
        #endregion

        #region 转型方法

        /// <summary>Test the equality of IEntity</summary>
        /// <param name="obj">object</param>
        /// <returns>True if Equals.</returns>
        public override bool Equals(object obj)
        {
            if (obj is TeamRole)
            {
                TeamRole entity = obj as TeamRole;
                return this.ID.Equals(entity.ID);
            }
            // Any object that is not a TeamRole, including a TreeRole with the same ID, falls back
            // to the base comparison.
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
