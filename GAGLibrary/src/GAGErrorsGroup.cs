/*
 * Models a named group that error reports belong to, read from gag_error_group together with its
 * author. Loading goes through the base Load, which fetches only the columns listed in
 * StorageFields and hands the row to SetByDataRow. The Subscribe flag is not one of those columns
 * and lives only in memory, where the group list sets it from the ids kept in the registry.
 */
namespace GALMEZA.GAG.GAGLibrary
{
    // --------------------------------------------------------------------------------
    /// <summary>
    ///  Skupina chyb.
    /// </summary>
    public class GAGErrorsGroup : GAGPersistencyObject {

        private string _Name;

        private string _Description;

        /// <summary>
        /// Never read from or written to the table; false for every freshly loaded group until the
        /// list marks it.
        /// </summary>
        private bool _Subscribe;

        /// <summary>
        /// The author
        /// </summary>
        public GAGUser User {
            get;
            set;
        }

        // --------------------------------------------------------------------------------
        /// <summary>
        ///  Jméno skupiny.
        /// </summary>
        public string Name {
            get {
                return _Name;
            }
            set {
                // Stored as given, without the trimming that the base SetValue applies.
                _Name = value;
            }
        }

        // --------------------------------------------------------------------------------
        /// <summary>
        ///  Popisek skupiny.
        /// </summary>
        public string Description {
            get {
                return _Description;
            }
            set {
                _Description = value;
            }
        }

        // --------------------------------------------------------------------------------
        /// <summary>
        ///  Přihlásit se k odběru chyb.
        /// </summary>
        public bool Subscribe {
            get {
                return _Subscribe;
            }
            set {
                _Subscribe = value;
            }
        }

        // --------------------------------------------------------------------------------
        /// <summary>
        ///  Nastaví hodnoty atributů podle hodnot dat.
        /// </summary>
        /// <param name="row">Řádek tabulky úložiště.</param>
        public override void SetByDataRow(System.Data.DataRow row) {
            // Overwritten by GetValue, which throws for a DBNull id_user rather than keeping -1.
            int idUser    = -1;
            Id            = System.Convert.ToInt32(row["id"]);
            GetValue(ref idUser,    row, "id_user");
            GetValue(ref _Name,         row, "name");
            GetValue(ref _Description,  row, "description");
            User = new GAGUser();
            // Throws RowNotInTableException when the author row is missing, which aborts loading
            // the group.
            User.Load(idUser);
        }

        // --------------------------------------------------------------------------------
        /// <summary>
        ///  Pole, které je nutné vybrat ze zdrojové tbulky.
        /// </summary>
        public override string StorageFields {
            // Used by the base Load; it must include every column SetByDataRow reads, or reading
            // that column from the row throws.
            get {
                return "id, id_user, name, description";
            }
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
                return "gag_error_group";
            }
        }

        // --------------------------------------------------------------------------------
        public override string ToString()
        {
            // Null when the name column was DBNull, since GetValue maps DBNull to null.
            return Name;
        }
    }
}
