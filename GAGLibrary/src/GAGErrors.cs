/*
 * Models one stored error report and its row in the gag_error table, plus a per-user registry key
 * that holds reading state shared with the error group list. A report is filled either by
 * SetByDataRow, which also loads its author and group by their ids, or by the public setters,
 * which trim text through the base class. Save first lets the base class assign a new Id when
 * there is none. It then runs an INSERT for a new report or an UPDATE otherwise, stamping
 * LastEdited with the current time. User and ErrorsGroup must be set before Save, because their
 * Ids are bound as parameters.
 */
using System.Data.Common;

namespace GALMEZA.GAG.GAGLibrary {
    // --------------------------------------------------------------------------------
    /// <summary>
    ///  A error. 
    /// </summary>
    public class GAGErrors : GAGPersistencyObject {

        // --------------------------------------------------------------------------------
        /// <summary>
        ///  Default settings storage 
        /// </summary>
        internal static Microsoft.Win32.RegistryKey DataRegistryKey {
            // Each read opens or creates HKEY_CURRENT_USER\Software\<assembly company>\GAG Errors
            // anew with write access; the group list stores its subscribed ids under this same
            // key, and LastViewed keeps its time here.
            get {
                return
                    Microsoft.
                        Win32.
                        Registry.
                        CurrentUser.
                        CreateSubKey("Software").                        
                        CreateSubKey(MyAssembly.GetAssemblyCompany()).
                        CreateSubKey("GAG Errors"); 
            }
        }

        // --------------------------------------------------------------------------------
        /// <summary>
        ///  Přečteno do
        /// </summary>
        public static System.DateTime LastViewed {
            // A missing value yields the fixed fallback date. The setter stores the DateTime as
            // text, so a stored value that Convert.ToDateTime cannot parse in the current culture
            // also lands in the catch and yields that same date.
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
                // Written under the name LastViewed in the DateTime's string form, which the
                // getter parses back.
                DataRegistryKey.SetValue("LastViewed", value);
            }
        }

        /// <summary>
        /// Set to the current time by the constructor and by Save, and replaced by the time_stamp
        /// column on load; outside code can only read it through LastEdited.
        /// </summary>
        private System.DateTime _LastEdited;

        private string          _Subject;

        private string          _Message;

        private string          _AppName;

        /// <summary>
        /// Read from the is_fixed column, where only the number 1 counts as true.
        /// </summary>
        private bool            _IsFixed;

        // --------------------------------------------------------------------------------
        /// <summary>
        ///  Konstruktor.
        /// </summary>
        /// <param name="user">Autor.</param>
        /// <param name="errorsGroup">Skupina chyb.</param>
        public GAGErrors(GAGUser user, GAGErrorsGroup errorsGroup) {
            // The parameterless constructor passes null for both, so such a report needs User and
            // ErrorsGroup assigned, or a load, before Save can bind their Ids.
            User          = user;
            ErrorsGroup     = errorsGroup;
            _LastEdited   = System.DateTime.Now;
            _Subject      = string.Empty;
            _Message      = string.Empty;
            _AppName      = string.Empty;
            _IsFixed      = false;
        }

        // --------------------------------------------------------------------------------
        /// <summary>
        ///  Konstruktor.
        /// </summary>
        public GAGErrors() : this(null, null) {
        }

        /// <summary>
        ///  Autor chyby.
        /// </summary>
        public GAGUser User {
            get;
            set;
        }

        // --------------------------------------------------------------------------------
        /// <summary>
        ///  Skupina chyb.
        /// </summary>
        public GAGErrorsGroup ErrorsGroup {
            get;
            set;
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
        ///  Předmět
        /// </summary>
        public string Subject {
            get {
                return _Subject;
            }
            set {
                // SetValue trims the text, so "  Crash " is kept as "Crash"; a null value throws
                // when it is trimmed.
                SetValue(ref _Subject, value);
            }
        }
    
        // --------------------------------------------------------------------------------
        /// <summary>
        ///  Text.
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
        ///  Název aplikace (typ klienta), tj GAG Client, GAG Threads
        /// </summary>
        public string AppName {
            get {
                return _AppName;
            }
            set {
                SetValue(ref _AppName, value);
            }
        }

        // --------------------------------------------------------------------------------
        /// <summary>
        ///  Is Fixed.
        /// </summary>
        public bool IsFixed {
            get {
                return _IsFixed;
            }
            set {
                SetValue(ref _IsFixed, value);
            }
        }

        // --------------------------------------------------------------------------------
        /// <summary>
        ///  Nastaví hodnoty atributů podle hodnot dat.
        /// </summary>
        /// <param name="row">Řádek tabulky úložiště.</param>
        public override void SetByDataRow(System.Data.DataRow row) {
            // Both start at -1 but are always overwritten, since GetValue for int converts the
            // column directly; a DBNull id_user or id_error_group makes that conversion throw.
            int idUser            = -1;
            int idErrorsGroup     = -1;
            // Assigned straight from the row, so the row must carry a non-null id.
            Id                    = System.Convert.ToInt32(row["id"]);
            GetValue(ref idUser,          row, "id_user");
            GetValue(ref idErrorsGroup,   row, "id_error_group");
            GetValue(ref _LastEdited,     row, "time_stamp");
            GetValue(ref _Subject,        row, "subject");
            GetValue(ref _Message,        row, "message");
            GetValue(ref _AppName,        row, "app_name");
            GetValue(ref _IsFixed,        row, "is_fixed");
         // ---
            User          = new GAGUser();
            // Each load issues its own query through the base Load, which throws
            // RowNotInTableException when no row has that id. Loading the group in turn loads the
            // group's author, so one report costs three further lookups.
            User.Load(idUser);
         // ---
            ErrorsGroup = new GAGErrorsGroup();
            ErrorsGroup.Load(idErrorsGroup);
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
            // Static so the list classes can name the table without an instance; StorageName
            // returns the same string for the base Delete and Load.
            get {
                return "gag_error";
            }
        }

        // --------------------------------------------------------------------------------
        /// <summary>
        ///  Uloží.
        /// </summary>
        public override void Save() {
            // Captured before base.Save, since that call gives an unsaved report its new Id and
            // the two cases could no longer be told apart.
            bool isNew = !Id.HasValue;
            base.Save();
         // ---
            using (Devart.Data.Oracle.OracleCommand sqlCommand =
                new Devart.Data.Oracle.OracleCommand(
                    isNew ? 
                            "INSERT INTO " + StorageName + " (id, id_user, id_error_group, time_stamp, subject, message, app_name, is_fixed) values (:id, :id_user, :id_error_group, :time_stamp, :subject, :message, :app_name, :is_fixed)" : 
                            "UPDATE " + StorageName + " SET id_user=:id_user, id_error_group=:id_error_group, time_stamp=:time_stamp, subject=:subject, message=:message, app_name=:app_name, is_fixed=:is_fixed WHERE id=:id", 
                    GAGPersistor.Persistor.Connection
                )
            ) {
             // ---
                try {
                    // Refreshed before binding so the stored time_stamp and LastEdited agree; it
                    // is not restored if the command then fails.
                    _LastEdited = System.DateTime.Now;
                    sqlCommand.Parameters.AddWithValue("id",                Id);
                    // Throws when User or ErrorsGroup is null, which the catch below handles like
                    // any other failure.
                    sqlCommand.Parameters.AddWithValue("id_user",           User.Id);
                    sqlCommand.Parameters.AddWithValue("id_error_group",    ErrorsGroup.Id);
                    sqlCommand.Parameters.AddWithValue("time_stamp",        LastEdited);
                    sqlCommand.Parameters.AddWithValue("subject",           Subject);
                    sqlCommand.Parameters.AddWithValue("message",           Message);
                    sqlCommand.Parameters.AddWithValue("app_name",          AppName);
                    sqlCommand.Parameters.AddWithValue("is_fixed",          IsFixed);                    
                    sqlCommand.ExecuteNonQuery();
                }
                catch {
                    // Clearing the freshly assigned Id leaves the report unsaved, so a retried
                    // Save takes the INSERT path and asks for a new Id; a failed UPDATE keeps its
                    // Id.
                    if (isNew) {
                        Id = null;
                    }
                    throw;
                }
            }                        
        }
    }
}
