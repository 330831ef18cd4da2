// Stand-in for the FreeSql ORM over Microsoft.Data.Sqlite: the entry point for queries.
using System;

namespace FreeSql
{
    public interface IFreeSql : IDisposable
    {
        ISelect<T> Select<T>() where T : class;
    }
}
