/*
 * Holds one internal log record as a mutable, serializable set of values: user, project and item
 * ids, a time, a type, a message and a transaction id. It has no validation or behavior.
 */
namespace Zenleza.OC.Shared
{
    /// <summary>
    /// Under binary serialization the private field names form the stored shape, so renaming a
    /// field changes how existing serialized data maps back.
    /// </summary>
    [System.Serializable]
    public class OcInternalLogEntry
    {
        private long _itemID;

        private string _message;

        private long _projectID;

        private System.DateTime _time;

        private System.Guid _transactionID;

        private string _type;

        private long _userID;

        /// <summary>
        /// Leaves every id at 0, Type and Message null, Time at DateTime.MinValue and TransactionID
        /// at Guid.Empty.
        /// </summary>
        public OcInternalLogEntry()
        {
        }

        /// <summary>
        /// The three ids are all long, so swapped arguments still compile. For example, (5, 9, 12,
        /// ...) gives UserID 5, ProjectID 9 and ItemID 12.
        /// </summary>
        public OcInternalLogEntry(long userID, long projectID, long itemID, System.DateTime time, string type, string message, System.Guid transactionID)
        {
            this._userID = userID;
            this._projectID = projectID;
            this._itemID = itemID;
            this._time = time;
            this._type = type;
            this._message = message;
            this._transactionID = transactionID;
        }

        public long UserID
        {
            get
            {
                return this._userID;
            }
            set
            {
                this._userID = value;
            }
        }

        public long ProjectID
        {
            get
            {
                return this._projectID;
            }
            set
            {
                this._projectID = value;
            }
        }

        public long ItemID
        {
            get
            {
                return this._itemID;
            }
            set
            {
                this._itemID = value;
            }
        }

        /// <summary>
        /// The value is stored as given; its DateTimeKind is not normalized.
        /// </summary>
        public System.DateTime Time
        {
            get
            {
                return this._time;
            }
            set
            {
                this._time = value;
            }
        }

        public string Type
        {
            get
            {
                return this._type;
            }
            set
            {
                this._type = value;
            }
        }

        public string Message
        {
            get
            {
                return this._message;
            }
            set
            {
                this._message = value;
            }
        }

        public System.Guid TransactionID
        {
            get
            {
                return this._transactionID;
            }
            set
            {
                this._transactionID = value;
            }
        }
    }
}
