/*
 * Serializable base that records whether an entity is persisted, false by default;
 * MarkPersistenceState sets the flag and returns this for chaining.
 */
using System;

namespace Misanix.Common.Core
{
    [Serializable]
    public abstract class Entity : IEntity, IPersistenceState
    {
        protected bool _isPersisted = false;

        public bool IsPersisted() { return _isPersisted; }

        public IPersistenceState MarkPersistenceState(bool IsPersisted)
        {
            _isPersisted = IsPersisted;
            return this;
        }
    }
}
