/*
 * Attaches a handler to whichever event the given option selects.
 */
namespace Misanix.Common.Events
{
    public interface IEventComponent<TOption, THandler>
    {
        void AddEventHandler(TOption option, THandler handler);
    }
}
