/*
 * Queries and deletes rows of type T through the shared database connection. Every access goes
 * through Database.Connection, so T's table is created before its first query or delete.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using SQLite;

namespace Shared.Data.Repositories
{
    /// <summary>
    /// Reads and deletes rows of one type in the app's database.
    /// </summary>
    public class Repository<T> where T : new()
    {
        SQLiteConnection connection
        {
            // Fetched on each use rather than held, so it follows the reopened database after
            // Database.Kill.
            get { return Database.Instance.Connection(typeof(T)); }
        }

        public List<T> Get()
        {
            return connection.Table<T>().ToList();
        }

        public List<T> Get(Expression<Func<T, bool>> predicate)
        {
            return connection.Table<T>().Where(predicate).ToList();
        }

        public void Delete(T entity)
        {
            connection.Delete(entity);
        }

        public void Delete(Expression<Func<T, bool>> predicate)
        {
            connection.Table<T>().Delete(predicate);
        }
    }
}
