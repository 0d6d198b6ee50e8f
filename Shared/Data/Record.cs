using System;
using Newtonsoft.Json;
using SQLite;

namespace Shared.Data
{
    /// <summary>
    /// A row kept in mobiair.db that is synced to the server: it needs syncing until Synced is
    /// later than Modified.
    /// </summary>
    public abstract class Record
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }

        public DateTime Modified { get; set; }

        public DateTime Synced { get; set; }

        /// <summary>
        /// Equal times count as unsynced, so a record never synced (both unset) needs syncing.
        /// </summary>
        [Ignore, JsonIgnore]
        public bool RequiresSync
        {
            get { return Modified.CompareTo(Synced) >= 0; }
        }

        /// <summary>
        /// Stores the record; refreshTimeStamp marks it changed, so it needs syncing again.
        /// </summary>
        public void Save(bool refreshTimeStamp = true)
        {
            if (refreshTimeStamp)
            {
                Modified = DateTime.Now;
            }
            Database.Instance.Write(this);
        }
    }
}
