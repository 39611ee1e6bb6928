/*
 * Stores the database model and version an assembly requires and checks a given model and version
 * against them. Model names are trimmed and upper-cased both when stored and when compared, so
 * spacing and case do not matter, but the version must match exactly.
 */
using System;
using System.Data;

namespace GALMEZA.GAG.GAGLibrary
{
    [Serializable, AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class GAGDbCompatibility : Attribute
    {
        public GAGDbCompatibility() { }

        public GAGDbCompatibility(DataRow row)
            : this(row, "db_model_required", "db_version_required")
        { }

        public GAGDbCompatibility(DataRow row, string modelField, string versionField)
        {
            // Convert.ToString turns a DBNull model into an empty string, while a DBNull version
            // makes Convert.ToInt32 throw.
            DbModelRequired = Convert.ToString(row[modelField]).Trim().ToUpper();
            DbVersionRequired = Convert.ToInt32(row[versionField]);
        }

        public GAGDbCompatibility(string dbModelRequired, int dbVersionRequired)
        {
            DbModelRequired = dbModelRequired.Trim().ToUpper();
            DbVersionRequired = dbVersionRequired;
        }

        public string DbModelRequired { get; set; } = String.Empty;
        public int DbVersionRequired { get; set; }


        public bool IsCompatible(string dbModel, int dbVersion)
        {
            // Example: a requirement of 'ABC' ver.5 matches (" abc ", 5) but not ("ABC", 6).
            return (DbVersionRequired == dbVersion && DbModelRequired == dbModel.Trim().ToUpper());
        }


        public override string ToString()
        {
            return String.Format("Compatible with model '{0}' ver.{1}", DbModelRequired, DbVersionRequired);
        }
    }
}
