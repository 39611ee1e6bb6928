/*
 * Loads database context rows into GAGDbContext objects ordered by name, and lists the db_model
 * values stored in those rows.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace GALMEZA.GAG.GAGLibrary
{
    public class GAGDbContextList : List<GAGDbContext>
    {
        /// <summary>
        /// Vrati seznam existujicich DB modelu.
        /// </summary>
        public List<string> GetDbModels()
        {
            DataTable dt = GAGPersistor.Persistor.SimpleLoadTable("gag_db_context", "db_model", null, null, "db_model", true, null);
            // The capacity equals the row count, since each row yields one model.
            List<string> dbModels = new List<string>(dt.Rows.Count);
            foreach (DataRow dr in dt.Rows)
                dbModels.Add(Convert.ToString(dr["db_model"]));

            return dbModels;
        }

        public void Load()
        {
            foreach (DataRow row in GAGPersistor.Persistor.SimpleLoadTable("gag_db_context", "*", null, null, "name", false, null).Rows)
            {
                GAGDbContext ct = new GAGDbContext();
                ct.Id = Convert.ToInt32(row["id"]);
                ct.SetByDataRow(row);
                Add(ct);
            }
        }
    }
}
