/*
 * Reads and writes string values under a per-user registry key built from the assembly's company,
 * configuration and a version formatted with "{0}.{1}.x.x"; CreateSubKey creates any missing key
 * on each access.
 */
using Microsoft.Win32;

namespace GALMEZA.GAG.GAGLibrary
{
	public static class MyRegistry
	{
		public static RegistryKey UserAppDataRegistry
		{
			get
			{
				return Registry.CurrentUser.CreateSubKey("Software").CreateSubKey(MyAssembly.GetAssemblyCompany()).CreateSubKey(MyAssembly.GetAssemblyConfiguration()).CreateSubKey(MyAssembly.GetAssemblyVersion("{0}.{1}.x.x"));
			}
		}


		public static void SetValue(string name, string value)
		{
			// A null value is stored as an empty string.
			UserAppDataRegistry.SetValue(name, value == null ? string.Empty : value);
		}

		public static string GetValue(string name, string defValue)
		{
			return UserAppDataRegistry.GetValue(name, defValue)?.ToString();
		}
	}
}
