/*
 * Contract for account services: credential checks, user creation, password and state changes, and
 * user lookups. It also covers password token issue and password encryption, and inherits
 * ITransactionSupport.
 */
using Misanix.Common.Core.Transactions;
using Misanix.Security.Principal;
using Misanix.Common.Core;

namespace Misanix.Security
{
    public interface IAccountContract :ITransactionSupport
    {
        bool ValidateUser(string UserName, string Password);
        CreateUserResult CreateUser(MisanixUser User);
        bool SetPassword(string UserName, string Password);
        bool SetUserState(string UserName, int State);
        bool ExistsUserName(string UserName);
        bool ExistsUserID(string UserID);
        MisanixUser GetUserByName(string UserName);
        MisanixUser GetUserByOpenID(string OpenID);


        string EncryptPassword(string password);




        PasswordToken GetUserPasswordToken(string UserName);
        PasswordToken GetPasswordToken(string Token);


    }
    [EnumStrings(typeof(CreateUserResult), new string[] { "成功", "用户名已经存在", "用户ID已经存在", "其他原因失败" })]
    public enum CreateUserResult
    {
        // Implicit numbering makes UserNameExists 1 and UserIDExists 2, while OtherFailed is
        // pinned at 4, so the value 3 belongs to no member.
        Success = 0,
        UserNameExists,
        UserIDExists,
        OtherFailed = 4,
    }
}
