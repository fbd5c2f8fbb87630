/*
 * Service that builds ticket data for a user, returns it through an out string and reports success
 * as a flag.
 */
using System.Actor;

using Misanix.Common.Contract;
using DataAccess;

namespace Misanix.Security.Principal
{
    public interface ITicketDataService
    {
        bool BuildTicketData(MisanixUser user,out string TicketData);

  
    }
}
