using System.Collections.Generic;
using System.Linq;
using Shared.Data.Repositories;
using Shared.Ordering.Favorites;
using Shared.ServiceInterfaces;
using SQLite;
using Xamarin.Forms;

namespace Shared.Data
{
    /// <summary>
    /// The app's SQLite database, mobiair.db in the files folder. It is opened on first use; each
    /// table is created the first time its type is used.
    /// </summary>
    public class Database
    {
        static readonly object sync = new object();
        static Database instance;

        readonly SQLiteConnection connection;
        readonly HashSet<System.Type> tables = new HashSet<System.Type>();

        Database()
        {
            connection = new SQLiteConnection(DependencyService.Get<IFileSystem>().Path + "/mobiair.db");
        }

        public static Database Instance
        {
            get
            {
                lock (sync)
                {
                    if (instance == null)
                    {
                        instance = new Database();
                    }
                    return instance;
                }
            }
        }

        /// <summary>
        /// Closes the database; the next use opens it again, so a deleted file starts empty.
        /// </summary>
        public static void Kill()
        {
            lock (sync)
            {
                if (instance != null)
                {
                    instance.connection.Close();
                    instance = null;
                }
            }
        }

        internal SQLiteConnection Connection(System.Type type)
        {
            lock (tables)
            {
                if (tables.Add(type))
                {
                    connection.CreateTable(type);
                }
            }
            return connection;
        }

        /// <summary>
        /// A record with no ID yet is inserted and gets one; others are updated.
        /// </summary>
        internal void Write(Record record)
        {
            var db = Connection(record.GetType());
            if (record.ID == 0)
            {
                db.Insert(record);
            }
            else
            {
                db.Update(record);
            }
        }

        public void Save(Record record, bool modified)
        {
            record.Save(modified);
        }

        public Favorite FindFavorite(string customer, string item)
        {
            return new Repository<Favorite>().Get(x => x.Customer == customer && x.Item == item).FirstOrDefault();
        }
    }
}
