// Stand-in for the FreeSql ORM over Microsoft.Data.Sqlite: database kinds.
namespace FreeSql
{
    public enum DataType
    {
        Sqlite
    }
}
