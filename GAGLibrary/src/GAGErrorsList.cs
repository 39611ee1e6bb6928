/*
 * Gathers error reports from storage in two ways. Load builds full report objects from every row
 * of gag_error, each pulling its author and group with extra queries. LoadForListing instead
 * returns one flat DataTable from a single joined query limited to the given groups; the group
 * list's LoadErrorsListForListing goes through this second path.
 */
using System;
using System.Data;
using Devart.Data.Oracle;
using GALMEZA.GAG.GAGLibrary.Extensions;

namespace GALMEZA.GAG.GAGLibrary {

    // --------------------------------------------------------------------------------
    /// <summary>
    ///  A List of errors. 
    /// </summary>
    public class GAGErrorsList : System.Collections.Generic.List<GAGErrors> {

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
                GAGErrors item = new GAGErrors();
                // SetByDataRow already sets Id and loads the linked user and group, so a missing
                // linked row throws and stops the whole load, with the reports added so far kept
                // in the list.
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
                        GAGErrors.StorageTableName, 
                        "*"
                    )
            );
        }

        // --------------------------------------------------------------------------------
        /// <summary>
        ///  Načte prvky pro seznam.
        /// </summary>
        /// <returns>Tabulka načtených dat.</returns>
        public System.Data.DataTable LoadForListing(GAGErrorsGroupList errorsGroupList) {
            // Group ids are written into the IN list, for example groups 3 and 7 give gro.id in
            // (3,7), and an empty list writes -1 so the SQL stays valid. The inner joins drop any
            // report whose author, group or group author row is missing, and rows come back oldest
            // first by time_stamp.
            using(OracleCommand sqlCommand = 
                // --------
                new OracleCommand(
                    @"SELECT
	             errors.id, errors.id_user, usr.name as user_name, errors.time_stamp, errors.subject, errors.message, errors.app_name, errors.is_fixed
	            , gro.id as group_Id, gro.id_user as group_id_user, usrg.name as group_user_name, gro.name as group_Name, gro.description as group_Description
                 FROM
                     gag_error errors
                         JOIN gag_error_group gro ON errors.id_error_group = gro.id
                         JOIN gag_user usr ON errors.id_user = usr.id
                         JOIN gag_user usrg ON gro.id_user = usrg.id
                 WHERE
                     gro.id in (" + System.String.Join(",", (errorsGroupList.Count != 0 ? errorsGroupList.GetIds() : new System.Collections.Generic.List<int>(new int[] { -1 }))) + @")
                 ORDER BY
                     errors.time_stamp",
                     GAGPersistor.Persistor.Connection)
                // --------   
            ) {
                // The using block disposes the command after the table is filled and returned.
                return sqlCommand.FillDataTable();
            }

        }
    }
}
