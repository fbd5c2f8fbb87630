/*
 * Hooks two request events through the event component, and InitAspect must run before either
 * handler fires. On authenticate, the forms login cookie's ticket user data is turned into an
 * MisanixPrincipal, which is placed on both the HTTP context and the thread. At end of request,
 * any response left with status 401 gets a Basic authentication challenge header.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Security.Principal;
using Misanix.Common.HttpAspects;
using Misanix.Common.Events;
using System.Threading;
using Misanix.Security.Principal;

namespace Misanix.Mvc
{
   public class  RoutesHttpAspect :IHttpAspect
    {
       public void InitAspect( IEventComponent<HttpEventOption, EventHandler> factory) {

           factory.AddEventHandler(HttpEventOption.AuthenticateRequest, app_AuthenticateRequest);
           factory.AddEventHandler(HttpEventOption.EndRequest, httpapp_EndRequest);
       }
     

      public void httpapp_EndRequest(object sender, EventArgs e)
      {
          // Only responses that some earlier stage already set to 401 get the challenge header;
          // every other status passes through unchanged.
          if (HttpContext.Current.Response.StatusCode == 401)
          {
              var context = HttpContext.Current;
              context.Response.StatusCode = 401;

              context.Response.AddHeader("WWW-Authenticate", string.Format("Basic realm=\"{0}\"", "misanix security platform"));
          }
      
      }
      private void app_AuthenticateRequest(object sender, EventArgs e)
      {
          // The cookie is read only when an earlier stage has already set a user; that user is
          // then replaced.
          if (HttpContext.Current.User != null)
          {
          

              var authCookie = HttpContext.Current.Request.Cookies[FormsAuthentication.FormsCookieName];
              if (authCookie != null)
              {

                  var ticket = FormsAuthentication.Decrypt(authCookie.Value);
                  // A ticket that cannot be read, or one with no user data, leaves the existing user in place.
                  if (ticket != null && !string.IsNullOrEmpty(ticket.UserData))
                  {
                      UserTicket userTicket = UserTicket.Build(ticket.UserData);

                      MisanixUserModel user = new MisanixUserModel(userTicket.User) { IsAuthenticated = true };
                      MisanixPrincipal principal = new MisanixPrincipal(user);
                      // Ticket data is copied onto the principal so later code can read it from
                      // the user.
                      principal.TicketData = userTicket.TicketData;
                      HttpContext.Current.User = principal;
                      // Also setting Thread.CurrentPrincipal keeps code that reads the thread's
                      // principal in step with HttpContext.User.
                      System.Threading.Thread.CurrentPrincipal = principal;
                  }
              }
          }
      }



       
    }
}
