/*
 * Reads news from storage in one of two forms. Load builds full GAGNews objects for every row of
 * gag_news, each loading its author and group with further queries. LoadForListing returns one
 * flat DataTable from a joined query restricted to chosen groups, and the news group list reaches
 * it through LoadNewsListForListing.
 */
using System;
using System.Data;

namespace GALMEZA.GAG.GAGLibrary {

    // --------------------------------------------------------------------------------
    /// <summary>
    ///  A List of news. 
    /// </summary>
    public class GAGNewsList : System.Collections.Generic.List<GAGNews>
    {

        // --------------------------------------------------------------------------------
        /// <summary>
        ///  Atribut 'přečteno do'
        /// </summary>
        public const string ATTR_LAST_VIEWED = "LastViewed";

        // --------------------------------------------------------------------------------
        /// <summary>
        ///  Nastaví hodnoty atributů podle dat.
        /// </summary>
        /// <param name="dataTable">Tabulka dat.</param>
        private void LoadFrom(System.Data.DataTable dataTable) {
            foreach (System.Data.DataRow row in dataTable.Rows) {
                GAGNews item = new GAGNews();
                // SetByDataRow sets Id and loads author and group; a missing linked row throws and
                // stops the loop, with earlier items already added.
                item.SetByDataRow(row);
                item.Id = System.Convert.ToInt32(row["id"]);
                Add(item);
            }
        }

        // --------------------------------------------------------------------------------
        /// <summary>
        ///  Načte z úložiště.
        /// </summary>
        public void Load() {
            LoadFrom(
                GAGPersistor.Persistor.
                    SimpleLoadTable(
                        GAGNews.StorageTableName, 
                        "*"
                    )
            );
        }

        // --------------------------------------------------------------------------------
        /// <summary>
        ///  Načte prvky pro seznam.
        /// </summary>
        /// <returns>Tabulka načtených dat.</returns>
        public System.Data.DataTable LoadForListing(GAGNewsGroupList newsGroupList)
        {
            // The {0} slot receives the comma-separated group ids. Inner joins leave out news
            // whose author, group or group author is missing, and rows are ordered oldest first.
            string sCommand = "SELECT news.id, news.id_user, usr.name as user_name, news.time_stamp, news.subject, news.message, gro.id as group_Id, gro.id_user as group_id_user, usrg.name as group_user_name, gro.name as group_Name, gro.description as group_Description " +
                "FROM " +
                "    gag_news news " +
                "        JOIN gag_news_group gro ON news.id_news_group = gro.id " +
                "        JOIN gag_user usr ON news.id_user = usr.id " +
                "        JOIN gag_user usrg ON gro.id_user = usrg.id " +
                "WHERE " +
                "    gro.id in ({0}) " +
                "ORDER BY " +
                "    news.time_stamp";
            if (newsGroupList.Count == 0) {
                // With no groups, -1 fills the IN list so the statement remains valid SQL.
                sCommand = string.Format(sCommand, "-1");
            }
            else {
                // Builds the id list by hand, for example ids 2 and 5 give "2,5," which the trim
                // turns into "2,5".
                string sIds = string.Empty;
                foreach (int id in newsGroupList.GetIds()) {
                    sIds += id.ToString() + ",";
                }
                sIds = sIds.TrimEnd(',');
                sCommand = string.Format(sCommand, sIds);
            }
            DataTable dt = new DataTable();
            Devart.Data.Oracle.OracleCommand sqlCommand = new Devart.Data.Oracle.OracleCommand(sCommand, GAGPersistor.Persistor.Connection);
            try {
                Devart.Data.Oracle.OracleDataAdapter da = new Devart.Data.Oracle.OracleDataAdapter(sqlCommand);
                // Fill loads the query result into the empty table; with no matching news it holds
                // no rows.
                da.Fill(dt);
                da.Dispose();
            }
            finally {
                // The command is disposed whether or not Fill throws.
                sqlCommand.Dispose();
            }
            return dt;
        }
    }
}
