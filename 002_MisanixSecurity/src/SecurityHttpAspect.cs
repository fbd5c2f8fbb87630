/*
 * Rebuilds the caller's identity from the forms authentication cookie and asks for Basic
 * credentials on unauthorized responses. InitAspect must run first, since it registers both
 * handlers; AuthenticateRequest and EndRequest then call them on each request.
 */
using System;
using System.ComponentModel.Composition;
using System.Threading;
using System.Web;
using System.Web.Security;
using Misanix.Common.Events;
using Misanix.Common.HttpAspects;
using Misanix.Security.Principal;


namespace Misanix.Security
{
    public class SecurityHttpAspect:IHttpAspect
    {
        public void InitAspect(IEventComponent<HttpEventOption, EventHandler> factory) {
            factory.AddEventHandler(HttpEventOption.AuthenticateRequest, app_AuthenticateRequest);
            factory.AddEventHandler(HttpEventOption.EndRequest, httpapp_EndRequest);
        }

        public void httpapp_EndRequest(object sender, EventArgs e) {
            if (HttpContext.Current.Response.StatusCode == 401) {
                HttpContext context = HttpContext.Current;
                context.Response.StatusCode = 401;
                context.Response.AddHeader("WWW-Authenticate", string.Format("Basic realm=\"{0}\"", "misanix security platform"));
            }
        }



        private void app_AuthenticateRequest(object sender, EventArgs e) {
            // Each check returns early and leaves the current user unchanged: when no user is set,
            // when there is no cookie, or when the ticket is null or has empty user data.
            if (HttpContext.Current.User == null) return;
            var httpCookie = HttpContext.Current.Request.Cookies[FormsAuthentication.FormsCookieName];
            if (httpCookie == null) return;
            FormsAuthenticationTicket ticket = FormsAuthentication.Decrypt(httpCookie.Value);
            if (ticket == null || string.IsNullOrEmpty(ticket.UserData)) return;

            UserTicket userTicket = UserTicket.Build(ticket.UserData);
            var user = new MisanixUserModel(userTicket.User) { IsAuthenticated = true };
            var principal = new MisanixPrincipal(user) { TicketData = userTicket.TicketData };
            // The same principal goes to both the context and the thread, so code reading either
            // one sees the rebuilt user.
            HttpContext.Current.User = principal;
            Thread.CurrentPrincipal = principal;
        }
    }
}
