/*
 * Reads or sets persisted state; the setter returns the object itself.
 */
namespace Misanix.Common.Core
{
    public interface IPersistenceState
    {
        bool IsPersisted();

        IPersistenceState MarkPersistenceState(bool IsPersisted);
    }
}
