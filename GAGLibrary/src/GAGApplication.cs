/*
 * Represents one application row of gag_application. It is filled from a data row, from an
 * assembly's attributes or from a release info object, and written back with a parameterized
 * Oracle INSERT or UPDATE. Deleting it also removes its functionalities and releases inside one
 * transaction. Releases are found by querying gag_release for the highest version, and the result
 * can be cached per instance. Local folders are derived from a temp root kept in the registry: the
 * root, then the application folder, then a per-version subfolder when Path is empty. Run resolves
 * the newest release and hands the launch to it, raising ReleaseNotExistsException when none
 * exists.
 */
using System;
using System.Data;
using Devart.Data.Oracle;
using System.Data.Common;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Drawing.Drawing2D;

namespace GALMEZA.GAG.GAGLibrary
{
    public class GAGApplication : GAGPersistencyObject
    {
        /// <summary>
        /// Registry value name under which GAGTempPath stores and reads the temp root.
        /// </summary>
        private const string GAG_TEMP_PATH = "GagTempPath";

        private Icon _Icon;
        private string _Name = string.Empty;
        private string _Description = string.Empty;
        private string _EnterPoint = string.Empty;
        private string _Path = string.Empty;
        private Guid _Guid = Guid.Empty;

        /// <summary>
        /// Result of the last database lookup in GetLastRelease; it is reused only when a caller
        /// asks for the cached value and the stored value is not null.
        /// </summary>
        private GAGRelease _LastReleaseCache;

        public GAGApplication() { }

        public GAGApplication(Assembly assembly)
        {
            SetByAssembly(assembly);
        }

        /// <summary>
        /// Builds an unsaved instance from release metadata; neither Path nor Id is set here, so
        /// GetApplicationPath falls back to a folder named after Name.
        /// </summary>
        public GAGApplication(GAGReleaseInfo releaseInfo)
        {
            _Name = releaseInfo.Name;
            _Description = releaseInfo.Description;
            _Icon = releaseInfo.Icon;
            _EnterPoint = releaseInfo.EnterPoint;
            _Guid = releaseInfo.Guid;
        }

        /// <summary>
        /// Vyhleda aplikaci podle zadaneho guid.
        /// </summary>
        /// <param name="guid">Guid (globally unique identifier) aplikace.</param>
        /// <returns>Instanci aplikace nebo null.</returns>
        public static GAGApplication GetByGuid(Guid guid)
        {
            // Returns null when no row carries this guid; otherwise the new object is filled by
            // loading the found id.
            int? id = GetIdByGuid(guid);
            if (!id.HasValue)
                return null;
            else
            {
                GAGApplication retApp = new GAGApplication();
                retApp.Load(id.Value);
                return retApp;
            }
        }

        /// <summary>
        /// Prefers the stored application; when the guid is not in the database, an unsaved
        /// instance is built from the release info instead, so the result is never null.
        /// </summary>
        public static GAGApplication GetByReleaseInfoSafe(GAGReleaseInfo releaseInfo)
        {
            return GetByGuid(releaseInfo.Guid) ?? new GAGApplication(releaseInfo);
        }

        private static int? GetIdByGuid(Guid guid)
        {
            // The guid is compared in its default string form; if several rows match, the id of
            // the first returned row is used.
            DataTable dt = GAGPersistor.Persistor.SimpleLoadTable("gag_application", "id", "guid='" + guid.ToString() + "'", null, null);
            if (dt.Rows.Count > 0)
                return Convert.ToInt32(dt.Rows[0][0]);
            else
                return null;
        }

        public Guid Guid
        {
            get { return _Guid; }
            set { _Guid = value; }
        }

        /// <summary>
        /// Cesta k aplikaci.
        /// </summary>
        public string Path
        {
            get { return _Path; }
            set { _Path = value; }
        }

        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }
        /// <summary>
        /// Ikona aplikace.
        /// </summary>
        public Icon Icon
        {
            get { return _Icon; }
            set { _Icon = value; }
        }
        /// <summary>
        /// Zvětšená ikona aplikace (velikost 64 px).
        /// </summary>
        public Icon LargeIcon
        {
            get
            {
                // A new 64 by 64 icon is rendered from the stored icon on every read; the result
                // is null when no icon is set.
                return _Icon == null ? null : MakeIcon(_Icon.ToBitmap(), 64);
            }
        }

        /// <summary>
        /// Vstupni bod aplikace - jmeno souboru.
        /// </summary>
        public string EnterPoint
        {
            get { return _EnterPoint; }
            set { _EnterPoint = value; }
        }
        /// <summary>
        /// Vrátí poslední release aplikace.
        /// </summary>
        public GAGRelease GetLastRelease()
        {
            return GetLastRelease(false);
        }

        public GAGRelease GetLastRelease(bool cache)
        {
            GAGRelease release = null;

            // A cached null does not count as a hit, so after a lookup that found nothing, the
            // next cached call queries again.
            if (cache && _LastReleaseCache != null)
                release = _LastReleaseCache;
            else
            {
                // An application without an Id has never been saved, so it can have no releases
                // and the result stays null.
                if (Id.HasValue)
                {
                    string sql = string.Format("SELECT id FROM gag_release WHERE id_application = {0} ORDER BY major DESC, minor DESC, build DESC, revision DESC", Id);
                    object result = GAGPersistor.Persistor.GetSingleResult(sql);
                    if (result != null)
                    {
                        release = new GAGRelease();
                        release.Load(Convert.ToInt32(result));
                    }
                }
                // Both a found release and null are stored here, replacing any earlier cache, even
                // when the call was made with cache set to false.
                _LastReleaseCache = release;
            }

            return release;
        }

        /// <summary>
        /// Vrati ico.
        /// </summary>
        /// <returns>Ico aplikace.</returns>
        public Image GetIconAsImage()
        {
            return Icon == null ? null : Icon.ToBitmap();
        }

        public override void Save()
        {
            // The choice between insert and update is made before base.Save, so the SQL chosen
            // matches the object's state on entry.
            bool isNew = Id == null;

            base.Save();

            OracleCommand com = isNew
                ? new OracleCommand("INSERT INTO gag_application (id, name, description, icon, enter_point, path, guid) values (:id, :name, :description, :icon, :enter_point, :path, :guid)", GAGPersistor.Persistor.Connection)
                : new OracleCommand("UPDATE gag_application SET name=:name, description=:description, icon=:icon, enter_point=:enter_point, path=:path, guid=:guid WHERE id=:id", GAGPersistor.Persistor.Connection);
            try
            {
                // The id parameter is bound in both statements: as the inserted key, or as the
                // WHERE condition of the update.
                com.Parameters.AddWithValue("id", Id);
                com.Parameters.AddWithValue("name", Name);
                com.Parameters.AddWithValue("description", Description);

                if (Icon == null)
                    com.Parameters.AddWithValue("icon", DBNull.Value);
                else
                {
                    // The icon is stored as the bytes that Icon.Save writes; a missing icon is
                    // written as a database null.
                    com.Parameters.AddWithValue("icon", IconToByteArray(Icon));
                }

                com.Parameters.AddWithValue("enter_point", EnterPoint);
                com.Parameters.AddWithValue("path", Path);
                // The guid is saved as text, which is the same form GetIdByGuid searches for.
                com.Parameters.AddWithValue("guid", Guid.ToString());
                com.ExecuteNonQuery();
            }
            catch
            {
                // A failed insert resets Id to null so that the next Save again takes the insert
                // path; the exception is then rethrown.
                if (isNew)
                    Id = null;

                throw;
            }
            finally
            {
                com.Dispose();
            }
        }

        public override void SetByDataRow(DataRow row)
        {
            SetByDataRow(row, string.Empty);
        }

        /// <summary>
        /// columnPrefix is put before every column name, so a joined row with columns such as
        /// app_name can be mapped with the prefix app_; the public overload passes an empty prefix.
        /// </summary>
        internal void SetByDataRow(DataRow row, string columnPrefix)
        {
            Id = Convert.ToInt32(row[columnPrefix + "id"]);
            GetValue(ref _Name, row, columnPrefix + "name");
            GetValue(ref _Description, row, columnPrefix + "description");
            GetValue(ref _Icon, row, columnPrefix + "icon");
            GetValue(ref _EnterPoint, row, columnPrefix + "enter_point");
            GetValue(ref _Path, row, columnPrefix + "path");
            GetValue(ref _Guid, row, columnPrefix + "guid");
        }
        public override string StorageName
        {
            get { return "gag_application"; }
        }
        /// <summary>
        /// Deletes the application itself and the applications' releases.
        /// </summary>
        public override void Delete()
        {
            try
            {
                // Dependent rows are removed first: user context functionalities, then extended
                // functionalities, then releases, and only then the application row. All of this
                // runs in one transaction, and any failure rolls back the whole delete and
                // rethrows.
                GAGPersistor.Persistor.Connection.BeginTransaction();
                // Delete Functionality
                GAGUserContextFunctionalityList.DeleteBy(this);
                GAGExtendedFunctionalityList.DeleteBy(this);
                // Delete releases
                GAGReleaseList.DeleteBy(this);

                base.Delete();

                GAGPersistor.Persistor.Connection.Commit();
            }
            catch
            {
                GAGPersistor.Persistor.Connection.Rollback();
                throw;
            }
        }

        private static string _GAGTempPath;
        public static string GAGTempPath
        {
            get
            {
                // The path is read from the registry once and then kept in the static field for
                // the rest of the process.
                if (!string.IsNullOrEmpty(_GAGTempPath))
                    return _GAGTempPath;

                _GAGTempPath = MyRegistry.GetValue(GAG_TEMP_PATH, "");
                // When the registry has no value, the default is the root of the system drive plus
                // GagTemp; for example, a system directory of C:\Windows\System32 gives
                // C:\GagTemp. Assigning through the property also writes this default back to the
                // registry.
                if (string.IsNullOrEmpty(_GAGTempPath))
                    GAGTempPath = System.IO.Path.GetPathRoot(Environment.SystemDirectory) + "GagTemp";

                return _GAGTempPath;
            }
            set
            {
                _GAGTempPath = value;
                // Every assignment is written to the registry, so the value survives restarts.
                MyRegistry.SetValue(GAG_TEMP_PATH, _GAGTempPath);
            }
        }

        public static string GetGAGSystemPath()
        {
            string tempPath = GAGTempPath;
            // Adds a trailing separator only when it is missing: C:\GagTemp becomes C:\GagTemp\,
            // while C:\GagTemp\ is left unchanged.
            return tempPath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()) ? tempPath : tempPath + System.IO.Path.DirectorySeparatorChar;
        }

        public string GetApplicationPath()
        {
            // With no Path, the folder is named after Name; otherwise Path is used after trimming
            // backslashes, slashes and dots from both ends, so .\Apps\Foo\ gives root plus
            // Apps\Foo\.
            return string.IsNullOrEmpty(_Path)
                ? GetGAGSystemPath() + Name + System.IO.Path.DirectorySeparatorChar
                : GetGAGSystemPath() + _Path.Trim('\\', '.', '/') + System.IO.Path.DirectorySeparatorChar;
        }

        public string GetVersionPath(GAGRelease release)
        {
            // Only applications without their own Path get a subfolder per release version, as
            // root\Name\version\; when Path is set, every release shares the application folder.
            return string.IsNullOrEmpty(_Path) ? GetApplicationPath() + release.Version.ToString() + System.IO.Path.DirectorySeparatorChar : GetApplicationPath();
        }

        public void Run()
        {
            GAGRelease release = GetLastRelease();
            if (release == null)
                throw new ReleaseNotExistsException(this);
            release.Run();
        }

        public void Run(string userId, string password, string connectionString, int ucfId, string extra, bool directCopy)
        {
            GAGRelease release = GetLastRelease();
            // With directCopy, the newest release's folder is deleted recursively before
            // launching, so no earlier files remain in it when release.Run starts.
            if (directCopy && release != null)
            {
                string releasePath = release.GetVersionPath();
                if (Directory.Exists(releasePath))
                    Directory.Delete(releasePath, true);
            }
            // The null check comes after the optional folder removal, which is itself skipped when
            // no release exists.
            if (release == null)
                throw new ReleaseNotExistsException(this);
            release.Run(userId, password, connectionString, ucfId, extra);
        }

        /// <summary>
        /// Transformation of a picture into icon of required size.
        /// </summary>
        private Icon MakeIcon(Image image, int size)
        {
            // Draws the image scaled to size by size with high-quality interpolation, then turns
            // the bitmap into an icon through a GDI icon handle; the bitmap and graphics are
            // disposed, but the returned icon is not.
            var smallIcon = new Bitmap(size, size);
            Graphics gfx = Graphics.FromImage(smallIcon);
            gfx.InterpolationMode = InterpolationMode.High;
            gfx.DrawImage(image, 0, 0, size, size);
            gfx.Flush();
            gfx.Dispose();
            Icon icon = System.Drawing.Icon.FromHandle(smallIcon.GetHicon());
            smallIcon.Dispose();
            return icon;
        }

        private byte[] IconToByteArray(Icon icon)
        {
            if (icon == null)
                return null;

            using (MemoryStream ms = new MemoryStream())
            {
                // Serializes the icon in icon file format into memory; this is the byte form that
                // Save writes to the icon column.
                icon.Save(ms);
                return ms.ToArray();
            }
        }

        private void SetByAssembly(Assembly assembly)
        {
            // Name, description and guid come from the assembly's AssemblyTitle,
            // AssemblyDescription and Guid attributes, and the Guid attribute's string is parsed
            // into a Guid.
            _Name = (Attribute.GetCustomAttribute(assembly, typeof(AssemblyTitleAttribute))
                as AssemblyTitleAttribute).Title;
            _Description = (Attribute.GetCustomAttribute(assembly, typeof(AssemblyDescriptionAttribute))
                as AssemblyDescriptionAttribute).Description;
            _Guid = new Guid((Attribute.GetCustomAttribute(assembly, typeof(GuidAttribute))
                as GuidAttribute).Value);
        }
    }
}
