/*
 * A serializable list of functionality descriptions. It is filled from GAGFunctionality attributes
 * on an assembly, by merging the lists of several release infos, or from the functionality table.
 * It also provides a listing table and removes the functionalities of an application.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace GALMEZA.GAG.GAGLibrary
{
    [Serializable]
    public class GAGExtendedFunctionalityList : List<GAGExtendedFunctionality>
    {
        public GAGExtendedFunctionalityList() { }

        public GAGExtendedFunctionalityList(System.Reflection.Assembly assembly)
        {
            // Run functionalities are wrapped in the run-specific extended type; every other
            // attribute goes into the base extended type.
            foreach (GAGFunctionality item in Attribute.GetCustomAttributes(assembly ,typeof(GAGFunctionality)))
            {
                if (item is GAGRunFunctionality)
                    Add(new GAGExtendedRunFunctionality(item));
                else
                    Add(new GAGExtendedFunctionality(item));
            }
        }

        public GAGExtendedFunctionalityList(GAGReleaseInfoList itemList)
        {
            // Lists are appended in release order, and a release whose list is null adds nothing.
            foreach (GAGReleaseInfo releaseInfo in itemList)
                Add(releaseInfo.FunctionalityList);
        }

        public void Add(GAGExtendedFunctionalityList itemList)
        {
            if (itemList != null)
                foreach (GAGExtendedFunctionality item in itemList)
                    Add(item);
        }

        public DataTable LoadForListing()
        {
            // The outer join keeps functionalities that belong to no application, with app_name
            // set to null.
            return GAGPersistor.Persistor.SimpleLoadTable(
                    string.Format("{0} fun, {1} app", GAGExtendedFunctionality.StorageName, "gag_application"),
                    "fun.id, fun.name, app.name as app_name, fun.description, fun.db_model",
                    "fun.id_application = app.id(+)",
                    null, "id");
        }

        public static void DeleteBy(GAGApplication application)
        {
            // Removes every functionality row tied to this application's id; GAGApplication.Delete
            // calls this inside its transaction.
            GAGPersistor.Persistor.Delete(GAGExtendedFunctionality.StorageName, "id_application=" + application.Id.ToString());
        }

        public void Load()
        {
            foreach (DataRow dr in GAGPersistor.Persistor.SimpleLoadTable(GAGExtendedFunctionality.StorageName, "*", null, null, "name").Rows)
            {
                GAGExtendedFunctionality item = new GAGExtendedFunctionality();
                item.SetByDataRow(dr, string.Empty, string.Empty);

                Add(item);
            }
        }
    }
}
