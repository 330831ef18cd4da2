// Stand-in for the maker's sign-in library: the process-wide user manager (no passwords, no licence).
using System;
using Garretor.User.Entities.User;

namespace Garretor.User
{
    public class GlobalUserManager : IUserManager
    {
        private readonly object _sync = new object();
        private UserInfo _currentUser;

        public static IUserManager Instance { get; } = new GlobalUserManager();

        public UserInfo CurrentUserInfo
        {
            get
            {
                lock (_sync)
                {
                    return _currentUser;
                }
            }
        }

        public event EventHandler<UserInfo> OnUserLoginChanged;

        public event EventHandler<UserInfo> OnUserLogoutChanged;

        public void Login(UserInfo user)
        {
            lock (_sync)
            {
                _currentUser = user;
            }
            OnUserLoginChanged?.Invoke(this, user);
        }

        public void Logout()
        {
            UserInfo old;
            lock (_sync)
            {
                old = _currentUser;
                _currentUser = null;
            }
            OnUserLogoutChanged?.Invoke(this, old);
        }
    }
}
