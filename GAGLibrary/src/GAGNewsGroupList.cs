using System.Data;

namespace GALMEZA.GAG.GAGLibrary {

    // --------------------------------------------------------------------------------
    /// <summary>
    ///  Seznam skupin novinek.
    /// </summary>
    public class GAGNewsGroupList : System.Collections.Generic.List<GAGNewsGroup>
    {

        // --------------------------------------------------------------------------------
        public const string ATTR_SUBSCRIBED_GROUP_IDS = "SubscribedGroupIds";

        // --------------------------------------------------------------------------------
        /// <summary>
        ///  Metoda pro uložení stavů odběru.
        /// </summary>
        /// <param name="value">Seznam.</param>
        public static void SaveSubscribedIds(GAGNewsGroupList value) {
            GAGNews.DataRegistryKey.SetValue(GAGNewsGroupList.ATTR_SUBSCRIBED_GROUP_IDS, value.SubscribeList.GetIdsAsString());
        }

        // --------------------------------------------------------------------------------
        /// <summary>
        ///  Metoda pro načtení stavů odběru.
        /// </summary>
        /// <param name="value">Seznam.</param>
        public static void LoadSubscribedIds(GAGNewsGroupList value) {
            value.Subscribe(System.Convert.ToString(GAGNews.DataRegistryKey.GetValue(GAGNewsGroupList.ATTR_SUBSCRIBED_GROUP_IDS, string.Empty)));
        }

        // --------------------------------------------------------------------------------
        /// <summary>
        ///  Zda už byly stavy odběru někdy uloženy.
        /// </summary>
        public static bool WasSubscribedIdsSaved() {
            return GAGNews.DataRegistryKey.GetValue(GAGNewsGroupList.ATTR_SUBSCRIBED_GROUP_IDS) != null;
        }

        // --------------------------------------------------------------------------------
        /// <summary>
        ///  Nastaví hodnoty atributů podle dat.
        /// </summary>
        /// <param name="dataTable">Tabulka dat.</param>
        private void LoadFrom(System.Data.DataTable dataTable) {
            foreach (System.Data.DataRow row in dataTable.Rows) {
                GAGNewsGroup item = new GAGNewsGroup();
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
            LoadFrom(GAGPersistor.Persistor.SimpleLoadTable(GAGNewsGroup.StorageTableName, "*"));
        }

        // --------------------------------------------------------------------------------
        /// <summary>
        ///  Vrací seznam identifikátorů seznamu.
        /// </summary>
        /// <returns>Seznam identifikátorů.</returns>
        public System.Collections.Generic.List<int> GetIds() {
            System.Collections.Generic.List<int> idsList = new System.Collections.Generic.List<int>(Count);
            foreach (GAGNewsGroup it in this) {
                idsList.Add((int) it.Id);
            }
            return idsList;
        }

        // --------------------------------------------------------------------------------
        /// <summary>
        ///  Vrací identifikátory seznamu jako řetězec.
        /// </summary>
        /// <returns>Identifikátory seznamu jako řetězec.</returns>
        public string GetIdsAsString() {
            string sOut = string.Empty;
            foreach (int id in GetIds()) {
                sOut += id.ToString() + ";";
            }
            return sOut.TrimEnd(';');
        }

        // --------------------------------------------------------------------------------
        /// <summary>
        ///  Označí skupiny v seznamu za skupiny, které se mají odebírat.
        /// </summary>
        /// <param name="ids">Skupiny, které se mají odebírat.</param>
        public void Subscribe(System.Collections.Generic.List<int> ids) {
            foreach (GAGNewsGroup it in this) {
                it.Subscribe = ids.Contains((int) it.Id);
            }
        }

        // --------------------------------------------------------------------------------
        /// <summary>
        ///  Označí skupiny v seznamu za skupiny, které se mají odebírat.
        /// </summary>
        /// <param name="ids">Skupiny, které se mají odebírat.</param>
        public void Subscribe(string ids) {
            System.Collections.Generic.List<int> idsList = new System.Collections.Generic.List<int>();
            foreach (string idText in ids.Split(new char[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries)) {
                int parsedId;
                if (int.TryParse(idText, out parsedId)) {
                    idsList.Add(parsedId);
                }
            }
            Subscribe(idsList);
        }

        // --------------------------------------------------------------------------------
        /// <summary>
        ///  Vypne odběr všem.
        /// </summary>
        public void ClearSubscribe() {
            foreach (GAGNewsGroup it in this) {
                it.Subscribe = false;
            }
        }

        // --------------------------------------------------------------------------------
        /// <summary>
        ///  Zapne odběr všem.
        /// </summary>
        public void AllSubscribe() {
            foreach (GAGNewsGroup it in this) {
                it.Subscribe = true;
            }
        }

        // --------------------------------------------------------------------------------
        /// <summary>
        ///  Seznam skupin novinek, ke kterým je zapnut odběr. 
        /// </summary>
        public GAGNewsGroupList SubscribeList
        {
            get {
                GAGNewsGroupList list = new GAGNewsGroupList();
                foreach (GAGNewsGroup it in this) {
                    if (it.Subscribe) {
                        list.Add(it);
                    }
                }
                return list;
            }
        }

        // --------------------------------------------------------------------------------
        /// <returns>Vrací kolekci novinek pro zobrazení v seznamu.</returns>
        public System.Data.DataTable LoadNewsListForListing()
        {
            return new GAGNewsList().LoadForListing(this);
        }

        // --------------------------------------------------------------------------------
        /// <summary>
        ///  Vrací počet novinek novějších než předaný čas.
        /// </summary>
        /// <param name="timeStamp">Čas.</param>
        /// <returns>Počet novinek.</returns>
        public int GetCountOfNews(System.DateTime timeStamp) {
            string idsAsString = GetIdsAsString().Replace(';', ',');
            string sCommand =
                string.Format(
                    "SELECT count(id) FROM gag_news WHERE time_stamp >= :timeStamp AND id_news_group in ({0})",
                    idsAsString.Length == 0 ? "-1" : idsAsString
                );
            using (Devart.Data.Oracle.OracleCommand oracleCommand = GAGPersistor.Persistor.Connection.CreateCommand()) {
                oracleCommand.CommandText = sCommand;
                oracleCommand.Parameters.Add("timeStamp", timeStamp);
                using (Devart.Data.Oracle.OracleDataReader oracleReader = oracleCommand.ExecuteReader(System.Data.CommandBehavior.SingleResult)) {
                    if (oracleReader.Read()) {
                        return System.Convert.ToInt32(oracleReader.GetValue(0));
                    }
                    else {
                        return 0;
                    }
                }
            }
        }
    }
}
