/*
 * Serializable wrapper exposing one entity value, set at construction and read-only afterwards.
 */
using System;

namespace Misanix.Common.Core
{
    [Serializable]
    public class EntityModel<T>
    {
        private T _entity;

        public EntityModel(T entity)
        {
            _entity = entity;
        }

        public T Entity { get { return _entity; } }
    }
}
