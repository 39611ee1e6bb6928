/*
 * Maps rows of the gag_functionality table, read and written through GAGPersistor.Persistor, to
 * objects. A row with a null id_application becomes a plain GAGExtendedFunctionality, and one with
 * a value becomes a GAGExtendedRunFunctionality that also carries the linked GAGApplication. The
 * factories and LoadSafe fill objects through the virtual SetByDataRow, and Save chooses INSERT or
 * UPDATE from the IsNew flag. Delete removes the row, together with the user context rows that
 * point to it, inside one transaction.
 */
using System;
using System.Data;
using Devart.Data.Oracle;

namespace GALMEZA.GAG.GAGLibrary
{
    [Serializable, AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = true)]
    public class GAGExtendedFunctionality : Attribute
    {
        public static GAGExtendedFunctionality ObjectFactory(int id)
        {
            GAGExtendedFunctionality functionality;
            // A missing row yields an empty plain object with a null Id.
            DataRow row = GAGPersistor.Persistor.LoadObject(StorageName, id, "*");

            if (row == null || row["id_application"] == DBNull.Value)
            {
                functionality = new GAGExtendedFunctionality();
            }
            else
            {
                functionality = new GAGExtendedRunFunctionality();
            }

            if (row != null)
                functionality.SetByDataRow(row, string.Empty, string.Empty);

            return functionality;
        }

        /// <summary>
        /// The prefixes let one joined row carry both functionality and application columns. With
        /// funColumnPrefix "f_", the columns read are f_id, f_name, f_description, f_db_model and
        /// f_id_application.
        /// </summary>
        public static GAGExtendedFunctionality ObjectFactory(DataRow row, string funColumnPrefix, string appColumnPrefix)
        {
            GAGExtendedFunctionality functionality;

            if (row[funColumnPrefix + "id_application"] == DBNull.Value)
            {
                functionality = new GAGExtendedFunctionality();
            }
            else
            {
                functionality = new GAGExtendedRunFunctionality();
            }

            functionality.SetByDataRow(row, funColumnPrefix, appColumnPrefix);

            return functionality;
        }

        /// <summary>
        /// Stays true until Save succeeds or LoadSafe finds the row, and Save uses it to choose
        /// between INSERT and UPDATE.
        /// </summary>
        private bool _IsNew = true;

        [NonSerialized]
        protected GAGApplication _GAGApplication;

        public GAGExtendedFunctionality()
        { }

        public GAGExtendedFunctionality(int id, string name, string description, string dbModel)
        {
            _Id = id;
            _Name = name;
            _Description = description;
            _DbModel = dbModel;
        }

        public GAGExtendedFunctionality(GAGFunctionality item)
            : this(item.Id, item.Name, item.Description, item.DbModel)
        { }

        public bool IsNew { get { return _IsNew; } }

        private int? _Id;
        public int? Id
        {
            get { return _Id; }
            set { _Id = value; }
        }

        private string _Name;
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        private string _Description;
        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }

        private string _DbModel;
        public string DbModel
        {
            get { return _DbModel; }
            set { _DbModel = value; }
        }

        public bool IsRun { get; set; }

        public override string ToString()
        {
            return string.Format("Id={0}; Name=\"{1}\"; DbModel=\"{2}\"; IsRun={3}", Id, Name, DbModel, IsRun);
        }

        /// <summary>
        /// Equality ignores the application. GetHashCode uses only Id, which equal objects share,
        /// and a null Id hashes to 0.
        /// </summary>
        public override bool Equals(object obj)
        {
            GAGExtendedFunctionality other = obj as GAGExtendedFunctionality;
            if (other == null) return false;
            return
                Id == other.Id
                && Name == other.Name
                && Description == other.Description
                && DbModel == other.DbModel
                && IsRun == other.IsRun;
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        /// <summary>
        /// When the row is absent, only Id is set and the other fields keep their values, so a
        /// later Save inserts a row under that id.
        /// </summary>
        public void LoadSafe(int id)
        {
            DataRow row = GAGPersistor.Persistor.LoadObject(StorageName, id, "*");
            if (row == null)
            {
                _Id = id;
                _IsNew = true;
            }
            else
            {
                SetByDataRow(row, string.Empty, string.Empty);
                _IsNew = false;
            }
        }

        public void Load(int id)
        {
            LoadSafe(id);
            if (IsNew)
                throw new NullReferenceException(string.Format("Objekt s tímto identifikátorem neexistuje.", id));
        }

        /// <summary>
        /// The id column must hold a value, because Convert.ToInt32 throws on DBNull; null text
        /// columns become empty strings through Convert.ToString.
        /// </summary>
        public virtual void SetByDataRow(DataRow row, string funColumnPrefix, string appColumnPrefix)
        {
            _Id = Convert.ToInt32(row[funColumnPrefix + "id"]);
            _Name = Convert.ToString(row[funColumnPrefix + "name"]);
            _Description = Convert.ToString(row[funColumnPrefix + "description"]);
            _DbModel = Convert.ToString(row[funColumnPrefix + "db_model"]);
            IsRun = row[funColumnPrefix + "id_application"] != DBNull.Value;
        }

        /// <summary>
        /// Copies the descriptive fields but not Id or IsRun. The application is taken only from a
        /// run item; otherwise the current one is kept.
        /// </summary>
        public void SetBy(GAGExtendedFunctionality item)
        {
            Name = item.Name;
            Description = item.Description;
            DbModel = item.DbModel;
            if (item is GAGExtendedRunFunctionality)
                _GAGApplication = (item as GAGExtendedRunFunctionality).GAGApplication;
        }

        public void Delete()
        {
            // User context rows that refer to this id through id_functionality are deleted before
            // the functionality row. On any error both deletes are rolled back and the exception
            // is rethrown.
            if (Id.HasValue)
                try
                {
                    GAGPersistor.Persistor.Connection.BeginTransaction();
                    GAGPersistor.Persistor.Delete(GAGUserContextFunctionality.StaticStorageName, string.Format("id_functionality={0}", Id.Value));
                    GAGPersistor.Persistor.Delete(StorageName, Id.Value);
                    GAGPersistor.Persistor.Connection.Commit();
                }
                catch
                {
                    GAGPersistor.Persistor.Connection.Rollback();
                    throw;
                }
        }

        public void Save()
        {
            // Three statements are possible. A new object inserts every column. An existing one
            // whose application has no Id yet updates without id_application, keeping the stored
            // link, and any other existing object also rewrites id_application.
            OracleCommand com = _IsNew
                ? new OracleCommand("INSERT INTO " + StorageName + " (id, id_application, name, description, db_model) values (:id, :id_application, :name, :description, :db_model)", GAGPersistor.Persistor.Connection)
                : (_GAGApplication != null && _GAGApplication.Id == null
                    ? new OracleCommand("UPDATE " + StorageName + " SET name=:name, description=:description, db_model=:db_model WHERE id=:id", GAGPersistor.Persistor.Connection)
                    : new OracleCommand("UPDATE " + StorageName + " SET id_application=:id_application, name=:name, description=:description, db_model=:db_model WHERE id=:id", GAGPersistor.Persistor.Connection)
                )
            ;
            try
            {
                com.Parameters.AddWithValue(":id", Id);
                // Trace: no application gives DBNull, so an update clears the link, and a new
                // object whose application lacks an Id also stores DBNull. An application with an
                // Id stores that Id. The only case that adds no parameter is an existing object
                // whose application lacks an Id, which matches the statement without that column.
                if (_GAGApplication == null || (_IsNew && _GAGApplication.Id == null))
                    com.Parameters.AddWithValue(":id_application", DBNull.Value);
                else if (_GAGApplication != null && _GAGApplication.Id != null)
                    com.Parameters.AddWithValue(":id_application", _GAGApplication.Id);
                com.Parameters.AddWithValue(":name", Name);
                com.Parameters.AddWithValue(":description", Description);
                com.Parameters.AddWithValue(":db_model", DbModel);
                com.ExecuteNonQuery();
                // Set only after the statement runs, so a failed insert is retried as an insert.
                _IsNew = false;
            }
            finally
            {
                com.Dispose();
            }
        }

        public static string StorageName { get { return "gag_functionality"; } }

        public static int GetMaxId()
        {
            object maxId = GAGPersistor.Persistor.GetSingleResult("SELECT max(id) FROM " + StorageName);

            // max(id) of an empty table is NULL, which is returned as 0.
            return maxId == DBNull.Value ? 0 : Convert.ToInt32(maxId);
        }
    }

    [Serializable, AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public class GAGExtendedRunFunctionality : GAGExtendedFunctionality
    {
        public GAGExtendedRunFunctionality()
            : base()
        {
            IsRun = true;
        }

        /// <summary>
        /// Creates a run item with no application, so its Save stores DBNull in id_application.
        /// </summary>
        public GAGExtendedRunFunctionality(int id, string name, string description, string dbModel)
            : this(id, name, description, null, dbModel)
        { }

        public GAGExtendedRunFunctionality(GAGFunctionality item)
            : this(item.Id, item.Name, item.Description, item.DbModel)
        { }

        public GAGExtendedRunFunctionality(int id, string name, string description, GAGApplication application, string dbModel)
            : base(id, name, description, dbModel)
        {
            IsRun = true;
            _GAGApplication = application;
        }

        /// <summary>
        /// With an empty appColumnPrefix, the application is loaded by its id through
        /// GAGApplication.Load, which is a separate read. Otherwise it is filled from the same row
        /// using that prefix.
        /// </summary>
        public override void SetByDataRow(DataRow row, string funColumnPrefix, string appColumnPrefix)
        {
            base.SetByDataRow(row, funColumnPrefix, appColumnPrefix);

            if (row[funColumnPrefix + "id_application"] == DBNull.Value)
            {
                // A null id_application clears any application already held.
                _GAGApplication = null;
            }
            else
            {
                _GAGApplication = new GAGApplication();
                if (string.IsNullOrEmpty(appColumnPrefix))
                    _GAGApplication.Load(Convert.ToInt32(row[funColumnPrefix + "id_application"]));
                else
                    _GAGApplication.SetByDataRow(row, appColumnPrefix);
            }
        }

        public GAGApplication GAGApplication
        {
            get { return _GAGApplication; }
            set { _GAGApplication = value; }
        }
    }
}
