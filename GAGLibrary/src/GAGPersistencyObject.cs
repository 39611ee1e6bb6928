/*
 * Base class for every stored object, keeping a nullable Id, where null means not yet saved, and
 * typed helpers that copy row columns into fields and update fields. Load(id) asks the shared
 * persistor for one row of StorageName limited to StorageFields, stores the id and hands the row
 * to the subclass's SetByDataRow. Save only assigns a fresh Id from the persistor, so subclasses
 * call base.Save first and then write their own columns, while Delete removes the row by table and
 * Id. Equality and hashing follow the Id.
 */
using System.Data;
using System.Data.SqlTypes;
using System;
using System.Drawing;

namespace GALMEZA.GAG.GAGLibrary {
	// --------------------------------------------------------------------------------
	/// <summary>
	/// Prvek instance v úložišti.
	/// </summary>
	public abstract class GAGPersistencyObject
    {

        // --------------------------------------------------------------------------------
		/// <summary>
		/// Konstanta udávající, že objekt není přiřazen ke zdroji. 
		/// </summary>
		public const string NOT_ASSIGNED_ID_STRING = "N/A";

        // --------------------------------------------------------------------------------
		/// <summary>
		/// Identifikátor v úložišti.
		/// </summary>
        private int? _Id;

        // --------------------------------------------------------------------------------
		/// <summary>
		/// Nastaví hodnoty atributů podle hodnot z databáze.
		/// </summary>
        public abstract void SetByDataRow(DataRow row);

        // --------------------------------------------------------------------------------
		/// <summary>
		/// název tabulky instance v úložišti
		/// </summary>
        public abstract string StorageName {
            get;
        }

		// --------------------------------------------------------------------------------
		/// <summary>
		/// Zobrazí Id
		/// </summary>
        public override string ToString() {
            // Gives, for example, "Id: 12; class " followed by the full type name, or "Id: N/A;
            // class ..." for an unsaved object.
            return string.Format("{0}; class {1}", IdAsFormatedString, GetType());
        }

		// --------------------------------------------------------------------------------
		/// <summary>
		/// Id v úložišti.
		/// </summary>
        public int? Id {
            get {
                return _Id;
            }
            set {
                // Public so list loaders and failed saves can set or clear it directly; setting
                // null makes the object count as new again.
                _Id = value;
            }
        }

        // --------------------------------------------------------------------------------
		/// <summary>
		/// Id v úložišti ve formátovaném stavu.
		/// </summary>
        public string IdAsFormatedString {
            get {
                if (!Id.HasValue) {
                    return "Id: " + NOT_ASSIGNED_ID_STRING;
                } 
                else {
                    return string.Format("Id: {0}", Id);
                }
            }
        }

        // --------------------------------------------------------------------------------
		/// <summary>
		/// Uloží.
		/// </summary>
        public virtual void Save() {
            if (!Id.HasValue) {
                // The Id comes from the persistor, not from the insert, so it exists before the
                // subclass's INSERT runs; an object that already has an Id keeps it.
                _Id = GAGPersistor.Persistor.GetNewId();
            }
        }

        // --------------------------------------------------------------------------------
		/// <summary>
		/// Smaže.
		/// </summary>
        public virtual void Delete() {
            if (Id.HasValue) {
                // Does nothing for an unsaved object; after deleting, the Id is left set, so IsNew
                // stays false.
                GAGPersistor.Persistor.Delete(StorageName, (int) Id);
            }
        }

        // --------------------------------------------------------------------------------
		/// <summary>
		/// Načte instanci
		/// </summary>
		/// <param name="id">Identifikátor.</param>
        public virtual void Load(int id) {
            // The persistor query is limited to StorageFields, which defaults to every column.
            DataRow row = GAGPersistor.Persistor.LoadObject(StorageName, id, StorageFields);
            if (row == null) {
			    // A missing row stops the load before any field changes.
			    throw new RowNotInTableException("Uvedenému identifikátoru neodpovídá ve zdrojové tabulce žádný záznam.");	
		    }
            // Sets _Id before SetByDataRow, which in each subclass shown assigns Id again from the
            // same column.
            GetValue(ref _Id, row, "id");
            SetByDataRow(row);		
        }

        // --------------------------------------------------------------------------------
		/// <summary>
		/// Pole, které je nutné načíst.
		/// </summary>
        public virtual string StorageFields {
            get {
                // Subclasses that read only some columns narrow this; every column their
                // SetByDataRow reads must stay listed.
                return "*";
            }
        }


        // --------------------------------------------------------------------------------
		/// <summary>
		/// Je objekt nový.
		/// </summary>
        public bool IsNew {
            get {
                // True until Save assigns an Id, and true again after a failed insert clears it.
                return !Id.HasValue;
            }
        }

        public override int GetHashCode() {
            // An unsaved object hashes to 0, as a Nullable<int> without a value does, and its hash
            // changes once Save assigns an Id, so it should not sit in a hash-based collection
            // across its first save.
            return Id.GetHashCode();
        }

        public override bool Equals(object obj) {
            // Accepts any GAGPersistencyObject, so objects of different subclasses with the same
            // Id compare equal, for example a news item and an error report that both have Id 5.
            if (!(obj is GAGPersistencyObject)) {
                return false;
            }
            if (((GAGPersistencyObject) obj).Id == Id) {
                // Two unsaved objects both have a null Id, so without the reference check every
                // new object would equal every other one.
                return Id.HasValue || ReferenceEquals(this, obj); // unsaved objects are equal to themselves only
            }
            return false;
        }

        public static bool operator ==(GAGPersistencyObject obj1, GAGPersistencyObject obj2) {
            // The casts to object avoid calling this operator again; two nulls are equal, and one
            // null against a non-null is not.
            if ((object) obj1 == null) {
                return ((object) obj2 == null);
            }
            // Equals returns false for a null argument, since null is not a GAGPersistencyObject.
            return obj1.Equals(obj2);
        }

        public static bool operator !=(GAGPersistencyObject obj1, GAGPersistencyObject obj2) {
            if ((object) obj1 == null) {
                return ((object) obj2 != null);
            }
            return !obj1.Equals(obj2);
        }

        protected void SetValue(ref string variable, string value) {
            // Trimming a null value throws NullReferenceException, so callers must pass a string.
            string newValue = value.Trim();
            if (variable != newValue) {
                variable = newValue;
            }
        }

        protected void SetValue(ref string variable, string value, int maxLength) {
            string newValue = value.Trim();
            // Cuts after trimming, for example "  abcdef " with maxLength 4 becomes "abcd"; a
            // negative maxLength makes Substring throw.
            if (newValue.Length > maxLength) {
                newValue = newValue.Substring(0, maxLength);
            }
            if (variable != newValue) {
                variable = newValue;
            }
        }

        protected void GetValue(ref string variable, DataRow row, string columnName) {
            // DBNull becomes null rather than an empty string; any other value is converted to
            // text and trimmed.
            if (row[columnName] == DBNull.Value) {
                variable = null;
            }
            else {
                variable = System.Convert.ToString(row[columnName]).Trim();
            }
        }

        protected void SetValue(ref int variable, int value) {
            if (variable != value) {
                variable = value;
            }
        }

        protected void SetValue(ref int? variable, int? value) {
            if (variable != value) {
                variable = value;
            }
        }

        protected void GetValue(ref int variable, DataRow row, string columnName) {
            // No DBNull check: Convert.ToInt32 throws InvalidCastException for a DBNull column, so
            // nullable columns need the int? overload.
            variable = System.Convert.ToInt32(row[columnName]);
        }

        protected void GetValue(ref int? variable, DataRow row, string columnName) {
            if (row[columnName] == DBNull.Value) {
                variable = null;
            }
            else {
                variable = System.Convert.ToInt32(row[columnName]);
            }
        }
            
        protected void SetValue(ref long variable, long value) {
            if (variable != value) {
                variable = value;
            }
        }

        protected void SetValue(ref long? variable, long? value) {
            if (variable != value) {
                variable = value;
            }
        }

        protected void GetValue(ref long variable, DataRow row, string columnName) {
            // Like the int version, a DBNull column throws here.
            variable = System.Convert.ToInt64(row[columnName]);
        }

        protected void GetValue(ref long? variable, DataRow row, string columnName) {
            if (row[columnName] == DBNull.Value) {
                variable = null;
            }
            else {
                variable = System.Convert.ToInt64(row[columnName]);
            }
        }

        protected void SetValue(ref bool variable, bool value) {
            if (variable != value) {
                variable = value;
            }
        }

        protected void SetValue(ref bool? variable, bool? value) {
            if (variable != value) {
                variable = value;
            }
        }

        protected void GetValue(ref bool variable, DataRow row, string columnName) {
            // Treats the column as a number, where 1 gives true and 0, 2 or -1 all give false;
            // DBNull throws.
            variable = (System.Convert.ToInt32(row[columnName]) == 1);
        }

        protected void GetValue(ref bool? variable, DataRow row, string columnName) {
            if (row[columnName] == DBNull.Value) {
                variable = null;
            }
            else {
                variable = (System.Convert.ToInt32(row[columnName]) == 1);
            }
        }

        protected void SetValue(ref float variable, float value) {
            if (variable != value) {
                variable = value;
            }
        }

        protected void SetValue(ref double variable, double value) {
            if (variable != value) {
                variable = value;
            }
        }

        protected void SetValue(ref DateTime variable, DateTime value) {
            if (variable != value) {
                variable = value;
            }
        }

        protected void SetValue(ref DateTime? variable, DateTime? value) {
            if (variable != value) {
                variable = value;
            }
        }

        protected void GetValue(ref DateTime variable, DataRow row, string columnName) {
            // Throws for DBNull; the DateTime? overload maps DBNull to null instead.
            variable = System.Convert.ToDateTime(row[columnName]);
        }

        protected void GetValue(ref DateTime? variable, DataRow row, string columnName) {
            if (row[columnName] == DBNull.Value) {
                variable = null;
            }
            else {
                variable = System.Convert.ToDateTime(row[columnName]);
            }
        }

        protected void SetValue(ref System.Drawing.Icon variable, System.Drawing.Icon value) {
            // Icon does not overload !=, so this compares references.
            if (variable != value) {
                variable = value;
            }
        }

        protected void GetValue(ref System.Drawing.Icon variable, DataRow row, string columnName) {
            if (row[columnName] == DBNull.Value) {
                variable = null;
            }
            else {
                // The column must hold a byte array; any other type gives null from the as cast
                // and the MemoryStream constructor throws.
                System.IO.MemoryStream ms = new System.IO.MemoryStream(row[columnName] as byte[]);
                variable = new System.Drawing.Icon(ms);
            }
        }

        protected void SetValue(ref System.Guid variable, System.Guid value) {
            if (variable != value) {
                variable = value;
            }
        }


        protected void GetValue(ref System.Guid variable, DataRow row, string columnName) {
            if (row[columnName] == DBNull.Value) {
                // DBNull gives Guid.Empty rather than an exception.
                variable = System.Guid.Empty;
            }
            else {
                // The column must hold text in a format Guid accepts; a non-string value gives
                // null from the as cast and the constructor throws.
                variable = new System.Guid(row[columnName] as string);
            }
        }


        protected void SetValue(ref System.Version variable, System.Version value) {
            // Version overloads !=, so this compares the four parts, not references.
            if (variable != value) {
                variable = value;
            }
        }

        protected void GetValue(ref System.Version variable, DataRow row) {
            // Reads the columns named major, minor, build and revision.
            GetValue(ref variable, row, "major", "minor", "build", "revision");
        }

        protected void GetValue(ref System.Version variable, DataRow row, string colMajor, string colMinor, string colBuild, string colRevision) {
            int major = System.Convert.ToInt32(row[colMajor]);
            int minor = System.Convert.ToInt32(row[colMinor]);
            int build = System.Convert.ToInt32(row[colBuild]);
            int revision = System.Convert.ToInt32(row[colRevision]);
            variable = new System.Version(major, minor, build, revision);
        }
	}
}
