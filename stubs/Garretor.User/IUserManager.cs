// Stand-in for the maker's sign-in library: who is signed in, and sign-in/out events.
using System;
using Garretor.User.Entities.User;

namespace Garretor.User
{
    public interface IUserManager
    {
        UserInfo CurrentUserInfo { get; }

        event EventHandler<UserInfo> OnUserLoginChanged;

        event EventHandler<UserInfo> OnUserLogoutChanged;

        void Login(UserInfo user);

        void Logout();
    }
}
