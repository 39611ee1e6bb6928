using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Devart.Data.Oracle;

namespace GALMEZA.GAG.GAGLibrary
{
    // --------------------------------------------------------------------------------
    /// <summary>
    ///  Seznam skupin chyb.
    /// </summary>
    public class GAGErrorsGroupList : System.Collections.Generic.List<GAGErrorsGroup> {

        // --------------------------------------------------------------------------------
        public const string ATTR_SUBSCRIBED_GROUP_IDS = "SubscribedGroupIds";

        // --------------------------------------------------------------------------------
        /// <summary>
        ///  Metoda pro uložení stavů odběru.
        /// </summary>
        /// <param name="value">Seznam.</param>
        public static void SaveSubscribedIds(GAGErrorsGroupList value) {
            GAGErrors.DataRegistryKey.SetValue(GAGErrorsGroupList.ATTR_SUBSCRIBED_GROUP_IDS, value.SubscribeList.GetIdsAsString());
        }

        // --------------------------------------------------------------------------------
        /// <summary>
        ///  Metoda pro načtení stavů odběru.
        /// </summary>
        /// <param name="value">Seznam.</param>
        public static void LoadSubscribedIds(GAGErrorsGroupList value) {
            value.Subscribe(System.Convert.ToString(GAGErrors.DataRegistryKey.GetValue(GAGErrorsGroupList.ATTR_SUBSCRIBED_GROUP_IDS, string.Empty)));
        }

        // --------------------------------------------------------------------------------
        /// <summary>
        ///  Nastaví hodnoty atributů podle dat.
        /// </summary>
        /// <param name="dataTable">Tabulka dat.</param>
        private void LoadFrom(System.Data.DataTable dataTable) {
            foreach (System.Data.DataRow row in dataTable.Rows) {
                GAGErrorsGroup item = new GAGErrorsGroup();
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
            LoadFrom(GAGPersistor.Persistor.SimpleLoadTable(GAGErrorsGroup.StorageTableName, "*"));
        }

        // --------------------------------------------------------------------------------
        /// <summary>
        ///  Vrací seznam identifikátorů seznamu.
        /// </summary>
        /// <returns>Seznam identifikátorů.</returns>
        public System.Collections.Generic.List<int> GetIds() {
            System.Collections.Generic.List<int> idsList = new List<int>(Count);
            foreach (GAGErrorsGroup errorsGroup in this) {
                idsList.Add((int) errorsGroup.Id);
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
            foreach (GAGErrorsGroup errorsGroup in this) {
                errorsGroup.Subscribe = ids.Contains((int) errorsGroup.Id);
            }
        }

        // --------------------------------------------------------------------------------
        /// <summary>
        ///  Označí skupiny v seznamu za skupiny, které se mají odebírat.
        /// </summary>
        /// <param name="ids">Skupiny, které se mají odebírat.</param>
        public void Subscribe(string ids) {
            System.Collections.Generic.List<int> idsList = new List<int>();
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
            ForEach((it) => it.Subscribe = false);
        }

        // --------------------------------------------------------------------------------
        /// <summary>
        ///  Zapne odběr všem.
        /// </summary>
        public void AllSubscribe() {
            ForEach((it) => it.Subscribe = true);
        }

        // --------------------------------------------------------------------------------
        /// <summary>
        ///  Seznam skupin chyb, ke kterým je zapnut odběr. 
        /// </summary>
        public GAGErrorsGroupList SubscribeList
        {
            get {
                GAGErrorsGroupList list = new GAGErrorsGroupList();
                foreach (GAGErrorsGroup errorsGroup in this.Where(it => it.Subscribe)) {
                    list.Add(errorsGroup);
                }
                return list;
            }
        }

        // --------------------------------------------------------------------------------
        /// <returns>Vrací kolekci chyb pro zobrazení v seznamu.</returns>
        public System.Data.DataTable LoadErrorsListForListing()
        {
            return new GAGErrorsList().LoadForListing(this);
        }

        // --------------------------------------------------------------------------------
        /// <summary>
        ///  Vrací počet chyb novějších než předaný čas.
        /// </summary>
        /// <param name="timeStamp">Čas.</param>
        /// <returns>Počet chyb.</returns>
        public int GetCountOfErrors(System.DateTime timeStamp) {
            string idsAsString = GetIdsAsString().Replace(';', ',');
            string sCommand =
                "SELECT count(id) FROM gag_error WHERE time_stamp >= :timeStamp AND id_error_group in (" + (idsAsString.Length == 0 ? "-1" : idsAsString) + ")";
            using (OracleCommand sqlCommand = GAGPersistor.Persistor.Connection.CreateCommand(sCommand)) {
                sqlCommand.Parameters.Add("timeStamp", timeStamp);
                using (OracleDataReader sqlReader = sqlCommand.ExecuteReader(System.Data.CommandBehavior.SingleResult)) {
                    if (sqlReader.Read()) {
                        return System.Convert.ToInt32(sqlReader.GetValue(0));
                    }
                    else {
                        return 0;
                    }
                }                
            }
        }
    }
}
