/*
 * Signs a MisanixUser in with forms authentication. It builds ticket data from ITicketDataService
 * providers found through MEF and writes an encrypted ticket cookie to the current response.
 */
using System;
using System.Collections.Generic;
using System.Web.Security;
using System.Web;
using Misanix.Security.Permissions;
using Misanix.Common.Core;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition;
using Misanix.Common.Composition;
using System.ComponentModel.Composition.Primitives;

namespace Misanix.Security.Principal
{
    public static class UserTicketExtensions
    {
        private class TicketDataServicesContainer : MEFContainerBase
        {
            [ImportMany]
            public IEnumerable<Lazy<IContractFactory<ITicketDataService>, IContractMetadata>> TicketDataServices;
        }

        private static TicketDataServicesContainer Container;
        private static Dictionary<string, IContractFactory<ITicketDataService>> TicketDataServiceFactories;

        /// <summary>
        /// Composes once per AppDomain and maps each factory by its ProviderName metadata. A later
        /// factory with the same name replaces an earlier one.
        /// </summary>
        static UserTicketExtensions()
        {
            Container = new TicketDataServicesContainer();
            Container.Compose(null);
            TicketDataServiceFactories = new Dictionary<string, IContractFactory<ITicketDataService>>();
            foreach (var item in Container.TicketDataServices)
            {
                TicketDataServiceFactories[item.Metadata.ProviderName] = item.Value;
            }
        }

        public static void SignIn(this MisanixUser MisanixUser, bool RememberMe)
        {
            var td = string.Empty;
            // Each factory builds a fresh service, and the first one that returns true wins. If
            // none does, td holds whatever the last call wrote, or stays empty when there are no
            // factories.
            foreach (var item in TicketDataServiceFactories.Values)
            {
                if (item.Build().BuildTicketData(MisanixUser, out td))
                {
                    break;
                }
            }
            var ticket = new UserTicket { User = MisanixUser, TicketData = td };
            // The ticket lasts ten days from now and carries the serialized UserTicket as user
            // data. The cookie gets the same expiry only when RememberMe is set, otherwise it ends
            // with the browser session.
            var authTicket = new FormsAuthenticationTicket(1,ticket.User.UserName ,
                DateTime.Now,DateTime.Now.AddDays(10),
                RememberMe, ticket.ToString());
            string encryptedTicket = FormsAuthentication.Encrypt(authTicket);
            HttpCookie cookie = new HttpCookie(FormsAuthentication.FormsCookieName, encryptedTicket);
            if (RememberMe)
                cookie.Expires = DateTime.Now.AddDays(10);
            HttpContext.Current.Response.Cookies.Add(cookie);
        }
    }
}
