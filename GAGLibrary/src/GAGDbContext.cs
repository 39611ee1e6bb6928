using System;
using System.Data;

namespace GALMEZA.GAG.GAGLibrary
{
    /// <summary>
    /// Informace o konkrétním kontextu - DB modelu.
    /// </summary>
    public class GAGDbContext : GAGPersistencyObject
    {
        public override void SetByDataRow(DataRow row)
        {
            SetByDataRow(row, string.Empty);
        }

        internal void SetByDataRow(DataRow row, string columnPrefix)
        {
            Id = Convert.ToInt32(row[columnPrefix + "id"]);
            GetValue(ref _Name, row, columnPrefix + "name");
            GetValue(ref _Schema, row, columnPrefix + "schema");
            GetValue(ref _TablePrefix, row, columnPrefix + "table_prefix");
            GetValue(ref _DbRoleName, row, columnPrefix + "db_role_name");
            _GAGDbCompatibility = new GAGDbCompatibility(
                row,
                columnPrefix + "db_model",
                columnPrefix + "db_version"
                );
        }

        public override string StorageName
        {
            get { return "gag_db_context"; }
        }

        // Member pole a jejich zápisy a čtení
        private string _Name = string.Empty;

        /// <summary>
        /// Databázové schéma. Většinou se shoduje s Name
        /// </summary>
        private string _Schema = string.Empty;
        private string _TablePrefix = string.Empty;
        private string _DbRoleName = string.Empty;
        private GAGDbCompatibility _GAGDbCompatibility = new GAGDbCompatibility();

        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
        /// <summary>
        /// Databázové schéma. Většinou se shoduje s Name
        /// </summary>
        public string Schema
        {
            get { return _Schema; }
            set { _Schema = value; }
        }
        public string TablePrefix
        {
            get { return _TablePrefix; }
            set { _TablePrefix = value; }
        }
        /// <summary>
        /// Cílová verze db modelu. 
        /// </summary>
        public GAGDbCompatibility GAGDbCompatibility
        {
            get { return _GAGDbCompatibility; }
            set { _GAGDbCompatibility = value; }
        }
        /// <summary>
        /// Název Admin databázové role.
        /// </summary>
        public string DbRoleName
        {
            get { return _DbRoleName; }
            set { _DbRoleName = value; }
        }
    }
}
