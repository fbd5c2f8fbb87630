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
            if (HttpContext.Current.User == null) return;
            var httpCookie = HttpContext.Current.Request.Cookies[FormsAuthentication.FormsCookieName];
            if (httpCookie == null) return;
            FormsAuthenticationTicket fad = FormsAuthentication.Decrypt(httpCookie.Value);
            if (fad == null || string.IsNullOrEmpty(fad.UserData)) return;

            UserTicket ut = UserTicket.Build(fad.UserData);
            var bum = new MisanixUserModel(ut.User) { IsAuthenticated = true };
            var principal = new MisanixPrincipal(bum) { TicketData = ut.TicketData };
            HttpContext.Current.User = principal;
            Thread.CurrentPrincipal = principal;
        }
    }
}
