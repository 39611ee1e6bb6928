/*
 * Fills a list of applications from the database, either all of them or only those a given user
 * can reach through assigned functionalities. It also returns an unmapped table for listing
 * screens.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace GALMEZA.GAG.GAGLibrary
{
    public class GAGApplicationList : List<GAGApplication>
    {
        public DataTable LoadForListing()
        {
            // Outer joins with per-application counts of releases and functionalities, so
            // applications that have neither still appear, and nvl turns their missing counts into
            // 0.
            return GAGPersistor.Persistor.SimpleLoadTable(
                "gag_application app, "
                + "(select id_application, count(*) as count from gag_release group by id_application) rel, "
                + "(select id_application, count(*) as count from gag_functionality group by id_application) fun"
                , "app.id, app.name, app.description, app.icon, app.enter_point, app.path, app.guid, nvl(rel.count,0) as release_count, nvl(fun.count,0) as functionality_count"
                , "app.id = +rel.id_application(+) AND app.id = fun.id_application(+)"
                , null, "name"
            );
        }

        private void LoadFrom(DataTable dataTable)
        {
            foreach (DataRow dataRow in dataTable.Rows)
            {
                // Each row becomes a new application, mapped without a column prefix.
                GAGApplication application = new GAGApplication();
                application.SetByDataRow(dataRow);
                application.Id = Convert.ToInt32(dataRow["id"]);

                Add(application);
            }
        }

        public void Load()
        {
            LoadFrom(GAGPersistor.Persistor.SimpleLoadTable("gag_application", "*", null, null, "name", false, "id"));
        }

        public void LoadFor(GAGUser user)
        {
            // An application is included when one of its functionalities is assigned to the user
            // in gag_user_context_functionality; functionalities without an application are
            // skipped.
            LoadFrom(GAGPersistor.Persistor.SimpleLoadTable(
                "gag_user_context_functionality ucf, gag_functionality fun, gag_application app",
                "app.id, app.name, app.description, app.icon, app.enter_point, app.path, app.guid",
                "fun.id = ucf.id_functionality AND fun.id_application is not null AND app.id = fun.id_application AND ucf.id_user = " + user.Id.ToString(),
                null, "app.name", false, "app.id"));
        }
    }
}
