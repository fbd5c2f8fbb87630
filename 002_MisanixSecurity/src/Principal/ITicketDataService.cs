/*
 * Service that builds ticket data for a user, returns it through an out string and reports success
 * as a flag.
 */

namespace Misanix.Security.Principal
{
    public interface ITicketDataService
    {
        bool BuildTicketData(MisanixUser user,out string TicketData);

  
    }
}
