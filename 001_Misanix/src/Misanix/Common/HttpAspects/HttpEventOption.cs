/*
 * Request events to which HttpAspectModule can attach an aspect's handler.
 */
namespace Misanix.Common.HttpAspects
{
    public enum HttpEventOption
    {
        AuthenticateRequest,
        EndRequest
    }
}
