using System;
using System.Collections.Generic;
using System.Data;
using Devart.Data.Oracle;

namespace GALMEZA.GAG.GAGLibrary
{
	/// <summary>
	/// Encapsultate informations about list GAG releases.
	/// </summary>
	public class GAGReleaseList : List<GAGRelease>
	{
		/// <summary>
		/// Load all informations as DataTable.
		/// </summary>
		/// <param name="application"></param>
		/// <returns></returns>
		public DataTable LoadForListing(GAGApplication application)
		{
			return GAGPersistor.Persistor.SimpleLoadTable("gag_release",
			"id,major,minor,build,revision,db_model_required,db_version_required,length(release_pack) as" +
			" pack_size", string.Format("id_application={0}", application.Id),
	              null, "major,minor,build,revision", false, null);
        }

		/// <summary>
		/// Is Version of Release existsf?
		/// </summary>
		/// <param name="application"></param>
		/// <param name="version"></param>
		/// <returns></returns>
		public static bool IsExists(GAGApplication application, Version version)
		{
			return GetIdBy(application, version).HasValue;
		}

		/// <summary>
		/// Is Version of Release existsf?
		/// </summary>
		/// <param name="application"></param>
		/// <param name="version"></param>
		/// <returns></returns>
		public static bool IsExists(GAGApplication application, Version version, GAGRelease except)
		{
			int? id = GetIdBy(application, version);
			return id.HasValue ? (id.Value != except.Id) : false;
		}

		/// <summary>
		/// Return release by appplication and version.
		/// </summary>
		/// <param name="application"></param>
		/// <param name="version"></param>
		/// <returns></returns>
		public static GAGRelease GetReleaseBy(GAGApplication application, Version version)
		{
			int? id = GetIdBy(application, version);
			if (id.HasValue) {
				GAGRelease release = new GAGRelease();
				release.Load(id.Value);
				return release;
			} else {
				return null;
			}
			
		}

		/// <summary>
		/// Return Id of Version.
		/// </summary>
		/// <param name="application"></param>
		/// <param name="version"></param>
		/// <returns></returns>
        public static int? GetIdBy(GAGApplication application, Version version)
        {
            String SQL =
              string.Format("SELECT id FROM gag_release WHERE " +
               " id_application={0} AND major={1} AND minor={2} AND build={3} AND revision={4}",
              application.Id, version.Major, version.Minor, version.Build, version.Revision);

            Object result = GAGPersistor.Persistor.GetSingleResult(SQL);
            return result == null ? null : (int?)Convert.ToInt32(result);
		}
 
		/// <summary>
		/// Delete all release by application.
		/// </summary>
		/// <param name="application"></param>
		public static void DeleteBy(GAGApplication application)
		{
			GAGPersistor.Persistor.Delete("gag_release", "id_application=" + application.Id);
		}


		// Administrator's utilities
		public static ReleaseStatistic GetStatistic()
		{
			DataTable countRangeTable= GAGPersistor.Persistor.SimpleLoadTable("gag_release", "min( count(*))" +
				" as min, max( count(*)) as max", null, "id_application", null, false, null);
			DataTable totalsTable= GAGPersistor.Persistor.SimpleLoadTable("gag_release", "count(*)" +
				" as count, sum(length(release_pack)) as totalsize", null, null, null, false, null);
			return new ReleaseStatistic(countRangeTable, totalsTable);
		}

		/// <summary>
		/// Holds release statistic data
		/// </summary>
		public class ReleaseStatistic
		{
			public readonly int Min;
			public readonly int Max;
			public readonly int Count;
			public readonly long Size;

			internal ReleaseStatistic(DataTable countRangeTable, DataTable totalsTable)
			{
				DataRow row;
				if (countRangeTable.Rows.Count == 0) {
					Min= 0;
					Max= 0;	
				} else {
					row=countRangeTable.Rows[0];
					Min= row["min"] == DBNull.Value ? 0 : Convert.ToInt32(row["min"]);
					Max= row["max"] == DBNull.Value ? 0 : Convert.ToInt32(row["max"]);					
				}
				if (totalsTable.Rows.Count == 0) {
					Count= 0;
					Size= 0;	
				} else {
					row=totalsTable.Rows[0];
					Count= Convert.ToInt32(row["count"]);
					Size= row["totalsize"] == DBNull.Value ? 0 : Convert.ToInt64(row["totalsize"]);					
				}
			}
		} //Statistic class

		/// <summary>
		/// reduces relases number to defined "generation"
		/// </summary>
		/// <param name="generation">  number of .. </param>
		/// <returns> releases number deleted</returns>
		public static int Reduce(int generation)
		{
			int retVal= 0;
			DataTable appTable = GAGPersistor.Persistor.SimpleLoadTable("gag_release",
				"id_application", null, "id_application having count(*) > " + generation,
				null, false, null);
			foreach (DataRow dr in appTable.Rows) {
					retVal += Reduce(generation, Convert.ToInt32(dr["id_application"]));
			} 
			return retVal;
		}

		/// <summary>
		/// reduces relases number to defined "generation" for given aplication
		/// </summary>
		/// <param name="generation"> number of .. </param>
		/// <param name="idApplication">Application Id</param>
		/// <returns> releases number deleted</returns>
        public static int Reduce(int generation, int idApplication)
        {       
            int retVal = 0;           
			using (OracleCommand cmd = new OracleCommand(
			@"DELETE gag_release WHERE id IN
				(SELECT id FROM
				  (SELECT rownum as idx, X.*
				  FROM 
				     (SELECT id, id_application, major, minor, build, revision FROM gag_release
						WHERE id_application = :id_application
				        ORDER BY major desc, minor desc, build desc, revision desc
				     ) X  
				  ) 
				WHERE idx > :generation)", 
						GAGPersistor.Persistor.Connection)) {
                cmd.Parameters.AddWithValue("id_application", idApplication);
                cmd.Parameters.AddWithValue("generation", generation);
                retVal = cmd.ExecuteNonQuery();
            }
            return retVal;
        }

	}
}
