using System;
using System.Collections.Generic;
using System.Reflection;
using System.Drawing;
using System.Data;
using System.IO;
using Devart.Data.Oracle;
using C1.C1Zip;
using System.Security.Principal;
using System.Diagnostics;




namespace GALMEZA.GAG.GAGLibrary
{
	/// <summary>
	/// Encapsulate informations of disrcibutee release of generic aplication (GAG).
	/// </summary>
	public class GAGRelease : GAGPersistencyObject
	{
        private const string ArgumentMask = "/uid:\"{0}\" /pwd:\"{1}\" /ucf:\"{2}\" /con:\"{3}\" /f {4}";

        /// <summary>
        /// Owner application of release.
        /// </summary>
        private GAGApplication _Application;

        /// <summary>
        /// DB compatibility of release.
        /// </summary>
        private GAGDbCompatibility _GAGDbCompatibility;

        /// <summary>
        /// Path to ZIP archive of release.
        /// </summary>
        private string _ZipFile;

        public static string UnZIPSpec(string fileName, string path)
        {
            string usePath = Path.GetFullPath(path) + Path.GetFileNameWithoutExtension(fileName);
            if (Directory.Exists(usePath)) Directory.Delete(usePath, true);
            Directory.CreateDirectory(usePath);
            C1ZipFile MyZip = new C1ZipFile(fileName);
			try {
				CheckEntryPaths(MyZip, usePath);
				MyZip.Entries.ExtractFolder(usePath);
			} finally {
				MyZip.Close();
			}
			return usePath;			
        }

        /// <summary>
        /// Ensures every entry of the archive resolves inside the target folder.
        /// </summary>
        private static void CheckEntryPaths(C1ZipFile zip, string folder)
        {
            string root = Path.GetFullPath(folder);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
                root += Path.DirectorySeparatorChar;
            foreach (C1ZipEntry entry in zip.Entries)
            {
                string target = Path.GetFullPath(Path.Combine(root, entry.FileName));
                if (!target.StartsWith(root, StringComparison.OrdinalIgnoreCase))
                    throw new InvalidDataException("Archive entry is outside the target folder: " + entry.FileName);
            }
        }

        public static string UnZIPSpec(string fileName)
        {
            return UnZIPSpec(fileName, Path.GetTempPath());
        }

		/// <summary>
		/// Version of disributed application.
		/// </summary>
		private Version _Version = new Version();

		/// <summary>
		/// Get empty GAGRelease.
		/// </summary>
		public GAGRelease()
		{
		}

		/// <summary>
		/// Get release by assembly.
		/// </summary>
		/// <param name="assembly"></param>
		public GAGRelease(Assembly assembly)
		{
			SetByAssembly(assembly);
		}

		/// <summary>
		/// Get new release by informations about release.
		/// </summary>
		/// <param name="releaseInfo"></param>
		public GAGRelease(GAGReleaseInfo releaseInfo)
		{
            _Application = null;
			_Version = releaseInfo.Version;
            _GAGDbCompatibility = releaseInfo.GAGDbCompatibility;
		}

                        

		/// <summary>
		/// Provide and set using path to new file of ZIP archive.
		/// </summary>
		public string ZipFile
		{
			get
			{
				return _ZipFile;
			}
			set
			{
				_ZipFile = value;
			}
		}

		/// <summary>
		/// Provide and set version of release.
		/// </summary>
		public Version Version
		{
			get
			{
				return _Version;
			}
			set
			{
				_Version = value;
			}
		}

		/// <summary>
		/// Provide Created datetime by Build and Revision values.
		/// </summary>
		public DateTime Created
		{
			get
			{
				DateTime start = new DateTime(2000, 1, 1);
				start = start.AddDays(Version.Build);
				return start.AddSeconds(Version.Revision * 2);
			}
		}

		/// <summary>
		/// Provide and set DB Oracle version and component DB model compatibility of release.
		/// </summary>
		public GAGDbCompatibility GAGDbCompatibility
		{
			get
			{
				return _GAGDbCompatibility;
			}
			set
			{
				_GAGDbCompatibility = value;
			}
		}

        /// <summary>
        /// Provide an set owner by any release.
        /// </summary>
        public GAGApplication Application
        {
            get
            {
                return _Application;
            }
            set
            {
                _Application = value;
            }
        }

      
        /// <summary>
		/// Save informations about release.
		/// </summary>
		public override void Save()
		{
			bool save_as_new = !Id.HasValue;
			base.Save();
			OracleCommand cmd;
			if (save_as_new) {
                if (string.IsNullOrEmpty(_ZipFile))
                    cmd = new OracleCommand("INSERT INTO " + StorageName +
	                   " (id, id_application, major, minor, build, revision, db_version_required, db_model_required)" +
	                   " values (:id, :id_application, :major, :minor, :build, :revision, :db_version_required, :db_model_required)",
	                   GAGPersistor.Persistor.Connection);
                else
                    cmd = new OracleCommand("INSERT INTO " + StorageName +
	                    " (id, id_application, major, minor, build, revision, db_version_required, db_model_required, release_pack)" +
	                    " values (:id, :id_application, :major, :minor, :build, :revision, :db_version_required, :db_model_required, :release_pack)",
	                    GAGPersistor.Persistor.Connection);                     
			} else {
                if (string.IsNullOrEmpty(_ZipFile))
				cmd = new OracleCommand("UPDATE " + StorageName +
                    " SET id_application=:id_application, major=:major, minor=:minor, build=:build, revision=:revision, db_version_required=:db_version_required, db_model_required=:db_model_required" +
					" WHERE id=:id", GAGPersistor.Persistor.Connection);
            else
                cmd = new OracleCommand("UPDATE " + StorageName +
	               " SET id_application=:id_application, major=:major, minor=:minor, build=:build, revision=:revision, db_version_required=:db_version_required, db_model_required=:db_model_required, release_pack=:release_pack" +
	                " WHERE id=:id", GAGPersistor.Persistor.Connection);                
		    }
		    try {
				cmd.Parameters.AddWithValue("id", Id);
                cmd.Parameters.AddWithValue("id_application", _Application.Id);
				cmd.Parameters.AddWithValue("major", Version.Major);
				cmd.Parameters.AddWithValue("minor", Version.Minor);
				cmd.Parameters.AddWithValue("build", Version.Build);
				cmd.Parameters.AddWithValue("revision", Version.Revision);
                cmd.Parameters.AddWithValue("db_version_required", GAGDbCompatibility.DbVersionRequired);
                cmd.Parameters.AddWithValue("db_model_required", GAGDbCompatibility.DbModelRequired);
				if (!string.IsNullOrEmpty(_ZipFile))
					cmd.Parameters.AddWithValue("release_pack", System.IO.File.ReadAllBytes(_ZipFile));
				cmd.ExecuteNonQuery();
			} catch {
			    if (save_as_new) {
				    Id = null;
			    }
			    throw;
			    } finally {
			    cmd.Dispose();
			    }
		}
        
        /// <summary>
		/// Load informations about distributee release from actual assembly.
		/// </summary>
		/// <param name="assembly"></param>
		private void SetByAssembly(Assembly assembly)
		{
			_Version = assembly.GetName().Version;
			_GAGDbCompatibility = Attribute.GetCustomAttribute(assembly, typeof(GAGDbCompatibility)) as GAGDbCompatibility;
		}

		/// <summary>
		/// Provides icon saved in asembly by name.
		/// </summary>
		/// <param name="assembly"></param>
		/// <param name="iconName"></param>
		/// <returns></returns>
		private Icon GetAssemblyIcon(Assembly assembly, string iconName)
		{
			string fullname = GetResourceFullName(assembly, iconName);
			return string.IsNullOrEmpty(fullname) ? null : new Icon(assembly.GetManifestResourceStream(fullname));
		}

		/// <summary>
		/// Provides full name of resource in assembly by name.
		/// </summary>
		/// <param name="assembly"></param>
		/// <param name="name"></param>
		/// <returns></returns>
		private string GetResourceFullName(Assembly assembly, String name)
		{
			foreach (String s in assembly.GetManifestResourceNames()) {
				if (s.EndsWith(name, StringComparison.CurrentCultureIgnoreCase)) {
					return s;
				}
			}
			return null;
		}

		/// <summary>
		/// Load informations about release from DataRow.
		/// </summary>
		/// <param name="row"></param>
		public override void SetByDataRow(DataRow row)
		{
			_Application = new GAGApplication();
			_Application.Load(Convert.ToInt32(row["id_application"]));
			GetValue(ref _Version, row);
            _GAGDbCompatibility = new GAGDbCompatibility(row);
			_ZipFile = null;
		}

		/// <summary>
		/// Name of storage table of releases.
		/// </summary>
		public override string StorageName
		{
			get {
				return "gag_release";}
		}

		/// <summary>
		/// List of informations about release.
		/// </summary>
		public override string StorageFields
		{
			get {
				return "id,id_application,major,minor,build,revision,db_model_required,db_version_required";
			}
		}

		/// <summary>
		/// Provide source path of released application in local cache.
		/// </summary>
		/// <returns></returns>
		public string GetVersionPath()
		{
            return _Application.GetVersionPath(this);
		}

		/// <summary>
		/// Proviode existance statement of source released application.
		/// </summary>
		public bool IsExistsVersionPath
		{
			get {
				return Directory.Exists(GetVersionPath());
			}
		}

        /// <summary>
        /// Run associated application.
        /// </summary>
        /// <param name="arguments">arguments for application</param>
        public string Run(string arguments)
        {
            return Run(arguments, false);
        }

        
		/// <summary>
		/// Run associated application.
		/// </summary>
		/// <param name="arguments">arguments for application</param>
        public string Run(string arguments, bool asAdmin)
		{
			string workingDirectory = GetVersionPath();
			if (!Directory.Exists(workingDirectory)) {
				Directory.CreateDirectory(workingDirectory);
			}
			if (!File.Exists(workingDirectory + Application.EnterPoint)) {
				Download(workingDirectory);
				if (!File.Exists(workingDirectory + Application.EnterPoint)) {
					throw new FileNotFoundException("Zadaná aplikace neexistuje.", workingDirectory + Application.EnterPoint);
				}
			}
            var startInfo = new ProcessStartInfo();
			startInfo.WorkingDirectory = workingDirectory;
			startInfo.FileName = workingDirectory + Application.EnterPoint;			
            startInfo.Arguments = arguments;
            if (asAdmin && !IsAdmin())
            {
                startInfo.UseShellExecute = true;
                startInfo.Verb = "runas";
            }
            Process.Start(startInfo);
			return workingDirectory;

		}

		/// <summary>
		/// Run associated application.
		/// </summary>
		public string Run()
		{
            return Run(null);
		}

        /// <summary>
        /// Run associated application.
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="password"></param>
        /// <param name="connectionString"></param>
        /// <param name="ucfId"></param>
        /// <param name="extra"></param>
        public string Run(string userId, string password, string connectionString, int ucfId, string extra)
        {
            return Run(String.Format(ArgumentMask, userId, password, ucfId, connectionString, extra));
        }

		/// <summary>
		/// Download distributed file of application to local cache.
		/// </summary>
		/// <param name="path"></param>
		public void Download(string path)
		{
            OracleCommand cmd = GAGPersistor.Persistor.Connection.CreateCommand();
			cmd.CommandText = string.Format("SELECT release_pack FROM {0} WHERE id=:id", StorageName);
			cmd.Parameters.AddWithValue(":id", Id);
			try {
				object releasePack = cmd.ExecuteScalar();
				if (releasePack != null && releasePack != System.DBNull.Value) {
					C1ZipFile MyZip = new C1ZipFile(new MemoryStream(releasePack as byte[]) { Position = 0 });
					try {
						CheckEntryPaths(MyZip, path);
						MyZip.Entries.ExtractFolder(path);
					} finally {
						MyZip.Close();
					}
					
				}
			} catch {
				throw;
			} finally {
				cmd.Dispose();
			}
		}

		public void DownloadArchive(string fileName)
		{
            OracleCommand cmd = GAGPersistor.Persistor.Connection.CreateCommand();
			cmd.CommandText = string.Format("SELECT release_pack FROM {0} WHERE id=:id", StorageName);
			cmd.Parameters.AddWithValue(":id", Id);
			try {
				object releasePack = cmd.ExecuteScalar();
				if (releasePack != null && releasePack != System.DBNull.Value) {
					System.IO.File.WriteAllBytes(fileName, releasePack as byte[]);
			
					
				}
			} catch {
				throw;
			} finally {
				cmd.Dispose();
			}
		}

        /// <summary>
        /// Conver info about releease to command line to run.
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="password"></param>
        /// <param name="connectionString"></param>
        /// <param name="ucfId"></param>
        /// <param name="extra"></param>
        /// <returns></returns>
        public string GetCommandLine(string userId, string password, string connectionString, int ucfId, string extra)
        {
            return ("\""+ GetVersionPath() + Application.EnterPoint + "\" " +GetCommandLineArgs(userId, password, connectionString, ucfId, extra)).Replace("\r\n", " ");
        }

        /// <summary>
        /// Conver info about releease to command line argument to run.
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="password"></param>
        /// <param name="connectionString"></param>
        /// <param name="ucfId"></param>
        /// <param name="extra"></param>
        /// <returns></returns>
        public string GetCommandLineArgs(string userId, string password, string connectionString, int ucfId, string extra)
        {
            return string.Format(ArgumentMask, userId, password, ucfId, connectionString, extra).Replace("\r\n", " ");
        }

        public static bool IsVistaOrHigher()
        {
            return Environment.OSVersion.Version.Major >= 6;
        }

        public static bool IsAdmin()
        {
            var identity = WindowsIdentity.GetCurrent();
            var principal = new WindowsPrincipal(identity);
            return principal.IsInRole(WindowsBuiltInRole.Administrator);
        }

    } //end classs
}
