using System;

using System.Collections.Generic;
using System.IO;
using System.Drawing;
using Microsoft.Win32;

namespace GALMEZA.Library
{
	/// <summary>
	/// Static assembly extended info
	/// </summary>
	public class MyAssembly
	{
		private MyAssembly() { }
		
		/// <summary>
		/// Type of the process platform (32 or 64 bit).
		/// </summary>
		public enum ProcessPlatform
		{
			CLR32Bit,
			CLR64Bit,
			Unknown,
		}

		/// <summary>
		/// Return a type of the process platform (32 or 64 bit).
		/// </summary>
		public static MyAssembly.ProcessPlatform GetCurrentProcessPlatform()
		{
			switch (IntPtr.Size)
			{
				case 4:
					return MyAssembly.ProcessPlatform.CLR32Bit;
				case 8:
					return MyAssembly.ProcessPlatform.CLR64Bit;
				default:
					return MyAssembly.ProcessPlatform.Unknown;
			}
		}

		/// <summary>Gets the title property from <see cref="System.Reflection.AssemblyTitleAttribute"/>.</summary>
		public static string GetAssemblyTitle()
		{
			System.Reflection.Assembly assembly = System.Reflection.Assembly.GetEntryAssembly();
			if (assembly == null)
				return string.Empty;

			object[] myAttributes = assembly.GetCustomAttributes(true);

			foreach (object myAttribute in myAttributes)
			{
				System.Reflection.AssemblyTitleAttribute title = myAttribute as System.Reflection.AssemblyTitleAttribute;
				if (title != null)
					return title.Title;
			}

			return string.Empty;
		}
		/// <summary>Gets the name of the entry assembly.</summary>
		public static string GetAssemblyName()
		{
			return System.Reflection.Assembly.GetEntryAssembly().GetName().Name;
		}
		/// <summary>Gets the copyright property from <see cref="System.Reflection.AssemblyCopyrightAttribute"/>.</summary>
		public static string GetAssemblyCopyright()
		{
			object[] myAttributes = System.Reflection.Assembly.GetEntryAssembly().GetCustomAttributes(true);

			foreach (object myAttribute in myAttributes)
			{
				System.Reflection.AssemblyCopyrightAttribute copyright = myAttribute as System.Reflection.AssemblyCopyrightAttribute;
				if (copyright != null)
					return copyright.Copyright;
			}
			
			return string.Empty;
		}
		/// <summary>Gets the description property from <see cref="System.Reflection.AssemblyDescriptionAttribute"/>.</summary>
		public static string GetAssemblyDescription()
		{
			object[] myAttributes = System.Reflection.Assembly.GetEntryAssembly().GetCustomAttributes(true);

			foreach (object myAttribute in myAttributes)
			{
				System.Reflection.AssemblyDescriptionAttribute description = myAttribute as System.Reflection.AssemblyDescriptionAttribute;
				if (description != null)
					return description.Description;
			}

			return string.Empty;
		}
		/// <summary>Gets the company property from <see cref="System.Reflection.AssemblyCompanyAttribute"/>.</summary>
		public static string GetAssemblyCompany()
		{
			object[] myAttributes = System.Reflection.Assembly.GetEntryAssembly().GetCustomAttributes(true);

			foreach (object myAttribute in myAttributes)
			{
				System.Reflection.AssemblyCompanyAttribute company = myAttribute as System.Reflection.AssemblyCompanyAttribute;
				if (company != null)
					return company.Company;
			}

			return string.Empty;
		}
		/// <summary>Gets the product property from <see cref="System.Reflection.AssemblyProductAttribute"/>.</summary>
		public static string GetAssemblyProduct()
		{
			object[] myAttributes = System.Reflection.Assembly.GetEntryAssembly().GetCustomAttributes(true);

			foreach (object myAttribute in myAttributes)
			{
				System.Reflection.AssemblyProductAttribute product = myAttribute as System.Reflection.AssemblyProductAttribute;
				if (product != null)
					return product.Product;
			}

			return string.Empty;
		}
		/// <summary>Gets the configuration property from <see cref="System.Reflection.AssemblyConfigurationAttribute"/>.</summary>
		public static string GetAssemblyConfiguration()
		{
			object[] myAttributes = System.Reflection.Assembly.GetEntryAssembly().GetCustomAttributes(true);

			foreach (object myAttribute in myAttributes)
			{
				System.Reflection.AssemblyConfigurationAttribute configuration = myAttribute as System.Reflection.AssemblyConfigurationAttribute;
				if (configuration != null)
					return configuration.Configuration;
			}

			return string.Empty;
		}
		/// <summary>
		/// Gets the assembly version information as <see cref="System.String"/>.
		/// <para>Version format: {0} - Major, {1} - Minor, {2} - Build, {3} - Revision.</para> 
		/// </summary>
		/// <param name="format">A composite format string.</param>
		public static string GetAssemblyVersion(string format)
		{
			Version ver = (System.Reflection.Assembly.GetEntryAssembly() ?? System.Reflection.Assembly.GetExecutingAssembly()).GetName().Version;

			return string.Format(format, ver.Major, ver.Minor, ver.Build, ver.Revision);
		}
		/// <summary>Gets the assembly version information as <see cref="System.String"/>.</summary>
		public static string GetAssemblyVersion()
		{
			return GetAssemblyVersion("{0}.{1}.{2}.{3}");
		}
		/// <summary>Gets version date of the assembly from its version.</summary>
		public static DateTime GetAssemblyVersionDate()
		{
			Version ver = (System.Reflection.Assembly.GetEntryAssembly() ?? System.Reflection.Assembly.GetExecutingAssembly()).GetName().Version;
			return MyVersionExt.VersionDate(ver);
		}

		/// <summary>Path to the folder with help files (the folder with the entry assembly).</summary>
		public static string GetHelpPath()
		{
			return GetAssemblyPath();
		}

		/// <summary>Path to the folder with current assembly (=DLL/EXE file).</summary>
		public static string GetAssemblyPath()
		{
			return Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location);
		}

		/// <summary>
		/// Help in chm or hlp file in .../help/ folder with name of the assembly or .chm/hlp file in actuall folder with name of the assembly.
		/// </summary>
		public static string GetHelpNameSpace()
		{
			return GetHelpNameSpace(null);
		}

		/// <summary>
		/// Help in chm or hlp file in .../help/ folder with name of the assembly or .chm/hlp file in actuall folder with name of the assembly or defaultHelpFile.
		/// </summary>
		/// <param name="defaultHelpFile">Help file name without exetension.</param>
		public static string GetHelpNameSpace(string defaultHelpFile)
		{
			string appName = MyAssembly.GetAssemblyName();
			List<string> fileNames = new List<string>
			{
				Path.Combine(GetHelpPath(), "help", appName + ".chm"),
				Path.Combine(GetHelpPath(), appName + ".chm"),
				Path.Combine(GetHelpPath(), appName + ".hlp"),
				Path.Combine(GetHelpPath(), defaultHelpFile + ".chm"),
				Path.Combine(GetHelpPath(), defaultHelpFile + ".hlp"),
			};

			foreach (string f in fileNames)
				if (File.Exists(f))
					return f;

			return fileNames[0];
		}

		/// <summary>
		/// Otevře základní HTTP adresu WEBu o zjištění aktualizace.
		/// </summary>
		public static void ShowAppInfoOnWEB()
		{
			try
			{
				System.Diagnostics.Process.Start(GetHttpAddressOnAppInfoOnWEB());
			}
			catch { }
		}

		/// <summary>
		/// Vrací HTTP adresu WEBu o zjištění aktualizace.
		/// </summary>
		private static string GetHttpAddressOnAppInfoOnWEB()
		{
			return "http://www.vendor-support.example/support/WebSupport/FrmVersions.aspx?AssemblyName=" + GetAssemblyName() + "&AssemblyVersion=" + GetAssemblyVersion();
		}
		
		/// <summary>
		/// Return icon from assembly. If resource do not exists return null.
		/// </summary>
		/// <param name="assembly">Assembly</param>
		/// <param name="iconName">Name of the icon in assembly resources</param>
		public static Icon GetAssemblyIcon(System.Reflection.Assembly assembly, string iconName)
		{
			// resource

			string name = GetResourceFullName(assembly, iconName);
			if (string.IsNullOrEmpty(name))
				return null;

			// load

			return new Icon(assembly.GetManifestResourceStream(name));
		}

		/// <summary>
		/// Return image from assembly. If resource do not exists return null.
		/// </summary>
		/// <param name="assembly">Assembly</param>
		/// <param name="imageName">Name of the image in assembly resources</param>
		public static Image GetAssemblyImage(System.Reflection.Assembly assembly, string imageName)
		{
			// resource

			string name = GetResourceFullName(assembly, imageName);
			if (string.IsNullOrEmpty(name))
				return null;

			// load

			return new Bitmap(assembly.GetManifestResourceStream(name));
		}
		/// <summary>
		/// Return image from the entry assembly. If resource do not exists return null.
		/// </summary>
		/// <param name="name">Name of the image in assembly resources</param>
		public static Image GetImage(string name)
		{
			System.Reflection.Assembly assembly = System.Reflection.Assembly.GetEntryAssembly();

			// resource

			string fullName = GetResourceFullName(assembly, name);
			if (string.IsNullOrEmpty(fullName))
				return null;

			// load

			return new Bitmap(assembly.GetManifestResourceStream(fullName));
		}
		/// <summary>
		/// Return string from a assembly. If resource do not exists return null.
		/// </summary>
		/// <param name="name">Name of the string in assembly resources</param>
		public static string GetString(string name)
		{
			return GetString(System.Reflection.Assembly.GetEntryAssembly(), name);
		}

		/// <summary>
		/// Return string from a assembly. If resource do not exists return null.
		/// </summary>
		/// <param name="assembly">Assembly</param>
		/// <param name="name">Name of the string in assembly resources</param>
		public static string GetString(System.Reflection.Assembly assembly, string name)
		{
			// resource

			string fullName = GetResourceFullName(assembly, name);
			if (string.IsNullOrEmpty(fullName))
				return null;

			// load

			using (StreamReader reader = new StreamReader(assembly.GetManifestResourceStream(fullName)))
				return reader.ReadToEnd();
		}

		/// <summary>
		/// Return full resource name from the assembly. If resource do not exists return null.
		/// </summary>
		/// <param name="assembly">Assembly</param>
		/// <param name="name">Object name in resources of the assembly</param>
		public static string GetResourceFullName(System.Reflection.Assembly assembly, string name)
		{
			try
			{
				foreach (string s in assembly.GetManifestResourceNames())
					if (s.EndsWith(name, StringComparison.CurrentCultureIgnoreCase))
						return s;
			}
			catch (System.Exception)
			{ }

			return null;
		}
		/// <summary>Return the highest (most resent) version of installed <c>.NET Framework</c>.</summary>
		/// <return>string with version in format "major.minor.build.revision SP servicePack". For example "4.0.30030.0 SP1"</return>
		public static string GetDotNETVersion()
		{
			List<string> versions = GetDotNETVersionList();

			return versions.Count > 0 ? versions[versions.Count - 1] : "?";
		}

		/// <summary>Return versions list of installed <c>.NET Framework</c>.</summary>
		/// <return>List of strings with versions in format "major.minor.build.revision SP servicePack". For example "4.0.30030.0 SP1"</return>
		public static List<string> GetDotNETVersionList()
		{
			List<string> dotNETVersionList = new List<string>(10);

			using (RegistryKey registryKey =  Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP", RegistryKeyPermissionCheck.ReadSubTree))
			{
				if (registryKey == null)
					return dotNETVersionList;

				GetDotNETVersionList(dotNETVersionList, registryKey);

				dotNETVersionList.Sort(new VersionComparer());

				char[] chDot = new char[] { '.' };
				for (int i = 0; i < dotNETVersionList.Count; i++)
				{
					string[] parts = dotNETVersionList[i].Split(chDot, 5);
					dotNETVersionList[i] = !dotNETVersionList[i].EndsWith(".0")
						? string.Join(".", parts, 0, 4) + " SP" + parts[4]
						: string.Join(".", parts, 0, 4);
				}
			}

			return dotNETVersionList;
		}
		private class VersionComparer : IComparer<string>
			{
				public int Compare(string x, string y)
				{
					char[] chDot = new char[] { '.' };
					string[] px = (x + ".0.0.0.0.0.0").Split(chDot, 6, StringSplitOptions.RemoveEmptyEntries);
					string[] py = (y + ".0.0.0.0.0.0").Split(chDot, 6, StringSplitOptions.RemoveEmptyEntries);

					for (int i = 0; i < 5; i++)
					{
						int vx = Convert.ToInt32(px[i]);
						int vy = Convert.ToInt32(py[i]);

						if (vx != vy)
							return vx.CompareTo(vy);
					}

					return 0;
				}
			}

			private static void GetDotNETVersionList(List<string> dotNETVersionList, RegistryKey registryKey)
			{
				string version = NormalizeVersion(registryKey.GetValue("Version", string.Empty, RegistryValueOptions.None).ToString(), registryKey.GetValue("SP", "0", RegistryValueOptions.None).ToString());
				if (!string.IsNullOrEmpty(version) && !dotNETVersionList.Contains(version))
					dotNETVersionList.Add(version);

				foreach (string n in registryKey.GetSubKeyNames())
					using (RegistryKey subKey = registryKey.OpenSubKey(n, RegistryKeyPermissionCheck.ReadSubTree))
						GetDotNETVersionList(dotNETVersionList, subKey);
			}

			private static string NormalizeVersion(string version, string sp)
			{
				if (string.IsNullOrEmpty(version))
					return null;

				char[] chDot = new char[] { '.' };
				string[] parts = (version + ".0.0.0.0.0.0").Split(chDot, 6, StringSplitOptions.RemoveEmptyEntries);
				parts[4] = sp;
				return string.Join(".", parts, 0, 5);
			}
	}
}
