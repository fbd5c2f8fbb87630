/*
 * Aspect that registers its request-event handlers through the component passed in.
 */
using System;
using Misanix.Common.Events;

namespace Misanix.Common.HttpAspects
{
    public interface IHttpAspect
    {
        void InitAspect(IEventComponent<HttpEventOption, EventHandler> factory);
    }
}
