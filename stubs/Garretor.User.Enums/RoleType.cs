// Stand-in for the maker's sign-in library: user roles, lowest first.
namespace Garretor.User.Enums
{
    public enum RoleType
    {
        Guest,
        Normal,
        DebugEngineer,
        Administrator,
        SuperAdministrator,
        Root,
        RegionAdministrator,
        CityAdministrator,
        CompanyAdministrator,
        SystemAdministrator
    }
}
