using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using Microsoft.Win32;

namespace GALMEZA.GAG.GAGLibrary
{
	public class MyAssembly
	{
		private MyAssembly()
		{
		}
		/// <summary>
		/// ProcessPlatform 
		/// </summary>
		public enum ProcessPlatform
		{
			/// <summary>
			/// CLR32Bit 
			/// </summary>
			CLR32Bit = 0,

			/// <summary>
			/// CLR64Bit 
			/// </summary>
			CLR64Bit = 1,

			/// <summary>
			/// Unknown 
			/// </summary>
			Unknown = 2
		}
		//=============================================================
		// GetCurrentProcessPlatform 
		//   Funkce pro zjištění, zda se jedná o procesor 32 nebo 64 bitový 
		//=============================================================
		/// <returns>
		/// Vrací typ procesoru
		/// </returns>
		public static MyAssembly.ProcessPlatform GetCurrentProcessPlatform()
		{

			switch (IntPtr.Size)
			{
				case 4:
					{
						return MyAssembly.ProcessPlatform.CLR32Bit;
					}

				case 8:
					{
						return MyAssembly.ProcessPlatform.CLR64Bit;
					}

				default:
					{
						return MyAssembly.ProcessPlatform.Unknown;
					}
			}
		}
		//=============================================================
		// GetAssemblyTitle 
		//   Funkce pro zjištění aplikačních informací dané aplikace
		//   Vrací název aplikace
		//=============================================================
		public static string GetAssemblyTitle()
		{
			Assembly objAssemblyInformation = System.Reflection.Assembly.GetEntryAssembly();

			if (objAssemblyInformation == null)
			{
				return string.Empty;
			}

			foreach (object objAttribute in objAssemblyInformation.GetCustomAttributes(true))
			{

				if (objAttribute is AssemblyTitleAttribute)
				{
					return (((AssemblyTitleAttribute)(objAttribute)).Title);
				}
			}

			return string.Empty;
		}
		//=============================================================
		// GetAssemblyName 
		//   Funkce pro zjištění aplikačních informací dané aplikace
		//   Vrací název aplikace
		//=============================================================
		public static string GetAssemblyName()
		{
				return System.Reflection.Assembly.GetEntryAssembly().GetName().Name;
		}
		//=============================================================
		// GetAssemblyCopyright 
		//   Funkce pro zjištění aplikačních informací dané aplikace
		//=============================================================
		public static string GetAssemblyCopyright()
		{
				Assembly asmData = System.Reflection.Assembly.GetEntryAssembly();
				foreach (object objAttribute in asmData.GetCustomAttributes(true))
				{
					if (objAttribute is AssemblyCopyrightAttribute)
					{
						return (((AssemblyCopyrightAttribute)(objAttribute)).Copyright);
					}
				}
				return string.Empty;
		}

		public static string GetAssemblyDescription()
		{
			Assembly asmData = System.Reflection.Assembly.GetEntryAssembly();
			foreach (object objAttribute in asmData.GetCustomAttributes(true))
			{
				if (objAttribute is AssemblyDescriptionAttribute)
				{
					return (((AssemblyDescriptionAttribute)(objAttribute)).Description);
				}
			}

			return string.Empty;
		}

		public static string GetAssemblyCompany()
		{
			Assembly asmData = System.Reflection.Assembly.GetEntryAssembly();
			foreach (object objAttribute in asmData.GetCustomAttributes(true))
			{
				if (objAttribute is AssemblyCompanyAttribute)
				{
					return (((AssemblyCompanyAttribute)(objAttribute)).Company);
				}
			}
			return string.Empty;
		}
		//=============================================================
		// GetAssemblyProduct 
		//   Funkce pro zjištění aplikačních informací dané aplikace
		//   Vrací produkt pro danou aplikaci
		//=============================================================
		public static string GetAssemblyProduct()
		{
				Assembly asmData = System.Reflection.Assembly.GetEntryAssembly();
				foreach (object objAttribute in asmData.GetCustomAttributes(true))
				{
					if (objAttribute is AssemblyProductAttribute)
					{
						return (((AssemblyProductAttribute)(objAttribute)).Product);
					}
				}
				return string.Empty;
		}

		//=============================================================
		// GetAssemblyConfiguration 
		//   Funkce pro zjištění aplikačních informací dané aplikace
		//=============================================================
		public static string GetAssemblyConfiguration()
		{
				Assembly asmData = System.Reflection.Assembly.GetEntryAssembly();
				foreach (object objAttribute in asmData.GetCustomAttributes(true))
				{
					if (objAttribute is AssemblyConfigurationAttribute)
					{
						return (((AssemblyConfigurationAttribute)(objAttribute)).Configuration);
					}
				}
				return string.Empty;
		}


		//=============================================================
		//   Funkce pro zjištění číslo verze dané aplikace
		//   Vrací číslo verze dané aplikace
		//=============================================================
		public static string GetAssemblyVersion(string format)
		{
			Assembly Current = System.Reflection.Assembly.GetEntryAssembly() ?? System.Reflection.Assembly.GetExecutingAssembly();
			Version VER = Current.GetName().Version;
			return string.Format(format, VER.Major, VER.Minor, VER.Build, VER.Revision);
		}

		//=============================================================
		//   Funkce pro zjištění číslo verze dané aplikace
		//   Vrací číslo verze dané aplikace
		//=============================================================
		public static string GetAssemblyVersion()
		{
				return GetAssemblyVersion("{0}.{1}.{2}.{3}");
		}


		/// <summary>
		/// Vrací cestu k souborům nápovědy pro danou dll
		/// </summary>
		public static string GetHelpPath()
		{
			return GetAssemblyPath();
		}


		//=============================================================
		//   Funkce pro zjištění cesty dané aplikace
		//   Vrací cestu do adresáře aplikace
		//=============================================================
		public static string GetAssemblyPath()
		{
			return Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
		}


		/// <summary>
		/// Vrací cestu ke spustitelnému souboru nápovědy pro danou knihovnu
		/// </summary>
		public static string GetHelpNameSpace()
		{
			return GetHelpNameSpace(null);
		}


		/// <summary>
		/// Vrací cestu ke spustitelnému souboru nápovědy pro danou knihovnu
		/// </summary>
		/// <param name="defaultHelpFile">Implicitní název souboru nápovědy bez přípony</param>
		public static string GetHelpNameSpace(string defaultHelpFile)
		{
			//Nejdříve se pokusíme vrátit cestu na soubor <název*knihovny>.hlp
			string HelpFilePath_HLP = GetHelpPath() + "\\" + GetAssemblyName() + ".hlp";
			string HelpFilePath_CHM = GetHelpPath() + "\\" + GetAssemblyName() + ".chm";

			string DefaultHelpFilePath_HLP = GetHelpPath() + "\\" + defaultHelpFile + ".hlp";
			string DefaultHelpFilePath_CHM = GetHelpPath() + "\\" + defaultHelpFile + ".chm";

			if (File.Exists(HelpFilePath_HLP))
				return HelpFilePath_HLP;
			else if (File.Exists(HelpFilePath_CHM))
				return HelpFilePath_CHM;
			else	//V případě, že není k dispozici, vrací se implicitní cesta k souboru nápovědy
				if (defaultHelpFile != null && (defaultHelpFile.Length != 0 && (File.Exists(DefaultHelpFilePath_HLP))))
				return DefaultHelpFilePath_HLP;
			else if (defaultHelpFile != null && (defaultHelpFile.Length != 0 && (File.Exists(DefaultHelpFilePath_CHM))))
				return DefaultHelpFilePath_CHM;
			else
				return HelpFilePath_CHM;

		}

		/// <summary>
		/// Načítá stránku informace o aplikaci na WEB
		/// </summary>
		public static void ShowAppInfoOnWEB()
		{
			try
			{
				Process.Start(GetHttpAddressOnAppInfoOnWEB());
			}
			catch
			{
			}
		}

		private static string GetHttpAddressOnAppInfoOnWEB()
		{
			return string.Format("http://www.vendor.example/support/WebSupport/FrmVersions.aspx?AssemblyName={0}&AssemblyVersion={1}",
				GetAssemblyName(), GetAssemblyVersion());
		}


		///<summary>
		/// Vrací Icon uložený v assembly s názvem "iconName"
		///</summary>
		public static Icon GetAssemblyIcon(Assembly assembly, string iconName)
		{
			string assemblyResourceName = GetResourceFullName(assembly, iconName);

			if (String.IsNullOrEmpty(assemblyResourceName))
				return null;
			else
				return new Icon(assembly.GetManifestResourceStream(assemblyResourceName));
		}


		///<summary>
		/// Vrací Image uložený v assembly s názvem "imageName"
		///</summary>
		public static Image GetAssemblyImage(Assembly assembly, string imageName)
		{
			string assemblyResourceName = GetResourceFullName(assembly, imageName);

			if (String.IsNullOrEmpty(assemblyResourceName))
				return null;
			else
				return new Bitmap(assembly.GetManifestResourceStream(assemblyResourceName));
		}


		/// <summary>
		/// Najde plný název zdroje
		/// </summary>
		public static string GetResourceFullName(Assembly assembly, string name)
		{
			foreach (string resName in assembly.GetManifestResourceNames())
				if (resName.EndsWith(name, StringComparison.CurrentCultureIgnoreCase))
					return resName;

			return null;
		}


		/// <summary>
		/// Výsledek bude v konvenci Major.Minor.Build.Revision SP%d
		/// Pokud je Service Pack 0, pak se za revision verzi nepřidává " SP0"
		/// </summary>
		public static string GetDotNETVersion()
		{
			List<string> dotNETVersionList = GetDotNETVersionList();

			if (dotNETVersionList.Count > 0)
				return dotNETVersionList[dotNETVersionList.Count - 1];

			return "?";
		}

		/// <summary>
		/// Vrací informace o verzi instalovaného .NET Frameworku.
		/// Výsledek bude v konvenci Major.Minor.Build.Revision SP%d
		/// Pokud je Service Pack 0, pak se za revision verzi nepřidává " SP0"
		/// </summary>
		public static List<string> GetDotNETVersionList()
		{
			List<string> result = new List<string>(10);
			RegistryKey baseRegistryKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP", RegistryKeyPermissionCheck.ReadSubTree);

			if (baseRegistryKey != null)
			{
				GetDotNETVersionList(result, baseRegistryKey);
				baseRegistryKey.Close();

				result.Sort(new VersionComparer());

				for (int i = 0; i < result.Count; i++)
				{
					string[] versionParts = result[i].Split(new char[] { '.' }, 5);
					if (!result[i].EndsWith(".0"))
						result[i] = string.Join(".", versionParts, 0, 4) + " SP" + versionParts[4];
					else
						result[i] = string.Join(".", versionParts, 0, 4);
				}
			}

			return result;
		}

		private static void GetDotNETVersionList(List<string> dotNETVersionList, RegistryKey registryKey)
		{
			string version = NormalizeVersion(registryKey.GetValue("Version", string.Empty, RegistryValueOptions.None).ToString(), registryKey.GetValue("SP", "0", RegistryValueOptions.None).ToString());
			if (!string.IsNullOrEmpty(version) && !dotNETVersionList.Contains(version))
				dotNETVersionList.Add(version);

			foreach (string subKeyName in registryKey.GetSubKeyNames())
				using (RegistryKey subKey = registryKey.OpenSubKey(subKeyName, RegistryKeyPermissionCheck.ReadSubTree))
					GetDotNETVersionList(dotNETVersionList, subKey);
		}

		private static string NormalizeVersion(string version, string sp)
		{
			if (string.IsNullOrEmpty(version))
				return null;

			string[] versionParts = (version + ".0.0.0.0.0.0").Split(new char[] { '.' }, 6, StringSplitOptions.RemoveEmptyEntries);
			versionParts[4] = sp;
			return string.Join(".", versionParts, 0, 5);
		}

		private class VersionComparer : IComparer<string>
		{
			public int Compare(string x, string y)
			{
				char[] separators = new char[] { '.' };
				string[] xParts = (x + ".0.0.0.0.0.0").Split(separators, 6, StringSplitOptions.RemoveEmptyEntries);
				string[] yParts = (y + ".0.0.0.0.0.0").Split(separators, 6, StringSplitOptions.RemoveEmptyEntries);

				for (int i = 0; i < 5; i++)
				{
					int xValue = Convert.ToInt32(xParts[i]);
					int yValue = Convert.ToInt32(yParts[i]);

					if (xValue != yValue)
						return xValue.CompareTo(yValue);
				}

				return 0;
			}
		}
	}
}
