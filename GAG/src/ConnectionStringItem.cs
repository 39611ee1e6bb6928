/*
 * Holds a display name and a connection string as one combo box entry, cleaning both up when it is
 * built.
 */
namespace GAG
{
    /// <summary>
    /// Prvek pro komboBox - uložený connection string
    /// </summary>
    public class ConnectionStringItem
    {
        public string Name { get; private set; }
        public string ConnectionString { get; private set; }

        public ConnectionStringItem(string name, string connectionString)
        {
            Name = name.Trim();
            // A null string stays null. Otherwise the ends are trimmed first and then each tab
            // becomes three spaces, so "a\tb" becomes "a   b".
            ConnectionString = connectionString == null ? connectionString : connectionString.Trim().Replace("\t", "   ");
        }
    }
}
