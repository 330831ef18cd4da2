// Stand-in for the maker's sign-in library: a signed-in user.
using Garretor.User.Enums;

namespace Garretor.User.Entities.User
{
    public class UserInfo
    {
        public string UserName { get; set; }

        public RoleType Role { get; set; }
    }
}
