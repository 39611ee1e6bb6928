/*
 * Describes one release, either read from an executable or deserialized from a gag.inf file by
 * GAGReleaseInfoList. Executable metadata is read in a separate AppDomain through
 * GAGAssemblyExplorer, copied into this object, and the domain is then unloaded. LoadFromZIPFile
 * unpacks the archive into a folder under the temp path via GAGRelease.UnZIPSpec and hands that
 * folder to LoadFromPath. Created turns Build and Revision back into a timestamp.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Drawing;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace GALMEZA.GAG.GAGLibrary
{	
	public class GAGReleaseInfo
	{
        public static GAGReleaseInfo LoadFromEXEFile(String fileName)
        {
            try
            {
                return new GAGReleaseInfo(fileName);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// UnZIPSpec deletes any existing folder named after the archive before extracting, so
        /// calling this twice for the same archive replaces the earlier extraction.
        /// </summary>
        public static List<GAGReleaseInfo> LoadFromZIPFile(String fileName)
        {
            return LoadFromPath(GAGRelease.UnZIPSpec(fileName));
        }

        public static List<GAGReleaseInfo> LoadFromPath(String path)
        {
        	return new GAGReleaseInfoList(path);
        }

        public Guid Guid { get; set; }
        public Version Version { get; set; }
        public String Name { get;set; }
        public String Description { get;set; }
        public Icon Icon { get; set; }
        public String EnterPoint { get; set; }
        public GAGDbCompatibility GAGDbCompatibility { set; get; }
        /// <summary>
        /// In gag.inf JSON this list is read from the key "GAGFunctionalityList", not from the
        /// property name.
        /// </summary>
        [JsonPropertyName("GAGFunctionalityList")]
        public GAGExtendedFunctionalityList FunctionalityList { get; set; }
        /// <summary>
        /// Build counts days from the base day and Revision counts two-second steps, so Build 100
        /// and Revision 1800 give the base day plus 100 days and 3600 seconds. A Version without
        /// build or revision reports -1 for them, which moves the result one day and two seconds
        /// earlier.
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
        public String VersionFileName { get; set; }
        
        /// <summary>
        /// Holds a path relative to the folder of gag.inf; AddFileByGagInf loads the Icon from it.
        /// </summary>
        public String ImageFile { get; set; }

        private GAGReleaseInfo(String assemblyFile)
        {
			// The domain's base directory is the current one, so the "GAGLibrary" assembly named
			// below can be resolved there.
			AppDomain appDomain = AppDomain.CreateDomain("Explorer", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory });
			try {				
				GAGAssemblyInfo assemblyInfo = ((GAGAssemblyExplorer) appDomain.CreateInstanceAndUnwrap("GAGLibrary",
				                                                                    "GALMEZA.GAG.GAGLibrary.GAGAssemblyExplorer")).GetAssemblyInfo(assemblyFile);
				Name = assemblyInfo.Name;
				Description = assemblyInfo.Description;
				// The icon is rebuilt through CloneIcon so that the stored Icon is a new object
				// created in this domain before the other domain is unloaded.
				Icon = CloneIcon(assemblyInfo.Icon);
				EnterPoint = assemblyInfo.EnterPoint;
				Version = assemblyInfo.Version;
				Guid = assemblyInfo.Guid;
				GAGDbCompatibility = assemblyInfo.GAGDbCompatibility;
				FunctionalityList = assemblyInfo.FunctionalityList;
			} catch (Exception) {
				
			} finally {
				// Unloading runs in finally, so the inspection domain is removed whether or not
				// reading succeeded.
				AppDomain.Unload(appDomain);
			}
        }
        
		/// <summary>
		/// Creates empty informations about release.
		/// </summary>
        public GAGReleaseInfo()       
		{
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
				// Returns the first manifest resource whose name ends with the given name,
				// compared case-insensitively in the current culture; null when none matches,
				// which makes GetAssemblyIcon return null.
				if (s.EndsWith(name, StringComparison.CurrentCultureIgnoreCase)) {
					return s;
				}
			}
			return null;
		}

		private Icon CloneIcon(Icon icon)
		{
			Icon result = null;
			if (icon != null) {
			var iconStream = new MemoryStream();
			// Saving and reloading through a memory stream produces an independent Icon; a null
			// input yields null.
			icon.Save(iconStream);
			iconStream.Position = 0;
			result = new Icon(iconStream);
			iconStream.Close();
			iconStream.Dispose();
			}
			return result;
        }
    }
}
