/*
 * Converts a login ticket, a user plus optional extra data, to and from one '#'-separated string.
 * ToString writes eight fields in a fixed order, stripping '#' from the text fields so they cannot
 * shift positions, and Build reads them back by index.
 */
using System;
using Misanix.Common.Core;

namespace Misanix.Security.Principal
{
    public sealed class UserTicket
    {
        private MisanixUser _user;
        private string _ticketData;

        public MisanixUser User { get { return _user; } set { _user = value; } }

        public string TicketData { get { return _ticketData; } set { _ticketData = value; } }

        public static UserTicket Build(string TicketValue)
        {
            string[] value = TicketValue.Split('#');
            UserTicket Ticket = new UserTicket();
            // Fewer than seven fields leaves User null; example: "1#u1#bob#0#o#e#n" splits into
            // seven fields, giving a user with role value 1 and ID u1 but no ticket data.
            if (value.Length > 6)
            {
                // int.Parse throws FormatException when the role or state field is not a number.
                Ticket.User = new MisanixUser(value[1], value[2]) { RoleValue = int.Parse(value[0]), Password = "#", State = int.Parse(value[3]), OpenID = value[4], EMail = value[5], NickName = value[6] };
            }
            if (value.Length > 7)
            {
                Ticket.TicketData = value[7];
            }
            return Ticket;
        }

        /// <summary>
        /// 将票据转成字符串
        /// </summary>
        /// <returns>票据字符串</returns>
        public override string ToString()
        {
            return string.Format("{0}#{1}#{2}#{3}#{4}#{5}#{6}#{7}", User.RoleValue, TrimSharp(User.UserID), TrimSharp(User.UserName), User.State, TrimSharp(User.OpenID), TrimSharp(User.EMail), TrimSharp(User.NickName), TrimSharp(TicketData));
        }

        private static string TrimSharp(string str)
        {
            return NullHelper.IsNotNull(str) ? str.Replace("#", "") : str;
        }
    }
}
