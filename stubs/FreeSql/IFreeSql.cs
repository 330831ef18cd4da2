// Stand-in for the FreeSql ORM over Microsoft.Data.Sqlite: the entry point for queries.
namespace FreeSql
{
    public interface IFreeSql
    {
        ISelect<T> Select<T>() where T : class;
    }
}
