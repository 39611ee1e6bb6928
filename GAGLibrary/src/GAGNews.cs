/*
 * Models one news item stored in gag_news, with a per-user registry key that holds when news was
 * last viewed and, through the news group list, which groups are subscribed. SetByDataRow fills
 * the fields and loads the author and news group by id, and the text setters trim through the base
 * class. Save takes a new Id from the base class when unsaved, then runs an INSERT or UPDATE with
 * the current time as time_stamp. User and NewsGroup must be set before Save.
 */
using System;
namespace GALMEZA.GAG.GAGLibrary {

    // --------------------------------------------------------------------------------
    /// <summary>
    ///  A news. 
    /// </summary>
    public class GAGNews : GAGPersistencyObject {

        // --------------------------------------------------------------------------------
        /// <summary>
        ///  Default settings storage 
        /// </summary>
        internal static Microsoft.Win32.RegistryKey DataRegistryKey {
            // Opens or creates HKEY_CURRENT_USER\Software\<assembly company>\GAG News with write
            // access on each read; the news group list also keeps its subscribed ids and its
            // saved-or-not check here.
            get {
                return
                    Microsoft.
                        Win32.
                        Registry.
                        CurrentUser.
                        CreateSubKey("Software").                        
                        CreateSubKey(MyAssembly.GetAssemblyCompany()).
                        CreateSubKey("GAG News"); 
            }
        }

        // --------------------------------------------------------------------------------
        /// <summary>
        ///  Přečteno do
        /// </summary>
        public static System.DateTime LastViewed {
            // Returns the fixed fallback date when the value is absent or when its stored text
            // does not parse as a date in the current culture.
            get {
                try {
                    return
                        System.
                            Convert.
                                ToDateTime(DataRegistryKey.GetValue("LastViewed", new System.DateTime(1968, 12, 21)));
                }
                catch {
                    return new System.DateTime(1968, 12, 21);
                }
            }
            set {
                // A DateTime is not a native registry type, so it is stored as its string form and
                // parsed back by the getter.
                DataRegistryKey.SetValue("LastViewed", value);
            }
        }

        /// <summary>
        /// Author and group are held as objects; only their Ids reach the table.
        /// </summary>
        private GAGUser          _User;

        private GAGNewsGroup     _NewsGroup;

        /// <summary>
        /// Readable only from outside; it changes at construction, on load and in Save.
        /// </summary>
        private System.DateTime _LastEdited;

        private string          _Subject;

        private string          _Message;

        // --------------------------------------------------------------------------------
        /// <summary>
        ///  Konstruktor.
        /// </summary>
        /// <param name="user">Autor.</param>
        /// <param name="newsGroup">Skupina novinek.</param>
        public GAGNews(GAGUser user, GAGNewsGroup newsGroup) {
            // The parameterless constructor leaves both null, so Save cannot bind their Ids until
            // they are set or loaded.
            _User          = user;
            _NewsGroup     = newsGroup;
            _LastEdited   = System.DateTime.Now;
            _Subject      = string.Empty;
            _Message      = string.Empty;
        }

        // --------------------------------------------------------------------------------
        /// <summary>
        ///  Konstruktor.
        /// </summary>
        public GAGNews() : this(null, null) {
        }

        // --------------------------------------------------------------------------------
        /// <summary>
        ///  Autor novinky.
        /// </summary>
        public GAGUser User {
            get {
                return _User;
            }
            set {
                _User = value;
            }
        }

        // --------------------------------------------------------------------------------
        /// <summary>
        ///  Skupina novinek.
        /// </summary>
        public GAGNewsGroup NewsGroup {
            get {
                return _NewsGroup;
            }
            set {
                _NewsGroup = value;
            }
        }

        // --------------------------------------------------------------------------------
        /// <summary> 
        ///  Datum a čas poslední editace.
        /// </summary>
        public System.DateTime LastEdited {
            get {
                return _LastEdited;
            }
        }

        // --------------------------------------------------------------------------------
        /// <summary>
        ///  Předmět novinky.
        /// </summary>
        public string Subject {
            get {
                return _Subject;
            }
            set {
                // Trimmed on assignment, so " Release " is stored as "Release"; null throws when
                // trimmed.
                SetValue(ref _Subject, value);
            }
        }
    
        // --------------------------------------------------------------------------------
        /// <summary>
        ///  Text novinky.
        /// </summary>
        public string Message {
            get {
                return _Message;
            }
            set {
                SetValue(ref _Message, value);
            }
        }
    
        // --------------------------------------------------------------------------------
        /// <summary>
        ///  Nastaví hodnoty atributů podle hodnot dat.
        /// </summary>
        /// <param name="row">Řádek tabulky úložiště.</param>
        public override void SetByDataRow(System.Data.DataRow row) {
            // GetValue converts these directly and throws on DBNull, so -1 is never the result.
            int idUser            = -1;
            int idNewsGroup   = -1;
            Id                    = System.Convert.ToInt32(row["id"]);
            GetValue(ref idUser,          row, "id_user");
            GetValue(ref idNewsGroup, row, "id_news_group");
            GetValue(ref _LastEdited,     row, "time_stamp");
            GetValue(ref _Subject,        row, "subject");
            GetValue(ref _Message,        row, "message");
         // ---
            _User          = new GAGUser();
            // A missing author or group row throws RowNotInTableException from the base Load and
            // leaves the item half filled, with its text fields already set.
            _User.Load(idUser);
         // ---
            _NewsGroup = new GAGNewsGroup();
            _NewsGroup.Load(idNewsGroup);
        }

        // --------------------------------------------------------------------------------
        /// <summary>
        ///  Název tabulky v úložišti.
        /// </summary>
        public override string StorageName {
            get {
                return StorageTableName;
            }
        }

        // --------------------------------------------------------------------------------
        /// <summary>
        ///  Jméno tabulky v úložišti.
        /// </summary>
        internal static string StorageTableName {
            get {
                return "gag_news";
            }
        }

        // --------------------------------------------------------------------------------
        /// <summary>
        ///  Uloží.
        /// </summary>
        public override void Save() {
            // Read before base.Save, which assigns a new Id to an unsaved item.
            bool isNew = !Id.HasValue;
            base.Save();
         // ---
            Devart.Data.Oracle.OracleCommand sqlCommand;
            // Both statements bind the same parameter set; the UPDATE uses :id only in its WHERE
            // clause.
            if (isNew) {
                sqlCommand =
                    new Devart.Data.Oracle.OracleCommand(
                        string.Format(
                            "INSERT INTO {0} (id, id_user, id_news_group, time_stamp, subject, message) values (:id, :id_user, :id_news_group, :time_stamp, :subject, :message)",
                            StorageName
                            ),
                        GAGPersistor.Persistor.Connection
                    );
            }
            else {
                sqlCommand =
                    new Devart.Data.Oracle.OracleCommand(
                        string.Format(
                            "UPDATE {0} SET id_user=:id_user, id_news_group=:id_news_group, time_stamp=:time_stamp, subject=:subject, message=:message WHERE id=:id",
                            StorageName
                            ),
                        GAGPersistor.Persistor.Connection
                    );
            }
         // ---
            try {
                // Set before binding so LastEdited matches what is written; a failed command
                // leaves it at the new time.
                _LastEdited = System.DateTime.Now;
                sqlCommand.Parameters.AddWithValue("id",                Id);
                // Throws if User or NewsGroup is null; the catch treats this like a failed
                // command.
                sqlCommand.Parameters.AddWithValue("id_user",           User.Id);
                sqlCommand.Parameters.AddWithValue("id_news_group",     NewsGroup.Id);
                sqlCommand.Parameters.AddWithValue("time_stamp",        LastEdited);
                sqlCommand.Parameters.AddWithValue("subject",           Subject);
                sqlCommand.Parameters.AddWithValue("message",           Message);
                sqlCommand.ExecuteNonQuery();
            }
            catch {
                if (isNew) {
                    // Clearing the new Id keeps the item unsaved, so a retry inserts with a fresh
                    // Id; a failed UPDATE keeps its Id.
                    Id = null;
                }
                throw;
            }
            finally {
                // Disposes the command whether execution succeeded or threw.
                sqlCommand.Dispose();
            }
        }
    }
}
