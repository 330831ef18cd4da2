// Stand-in for the FreeSql ORM over Microsoft.Data.Sqlite: a query on one table.
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace FreeSql
{
    public interface ISelect<T>
    {
        ISelect<T> Where(Expression<Func<T, bool>> predicate);

        long Count();

        List<T> ToList();
    }
}
