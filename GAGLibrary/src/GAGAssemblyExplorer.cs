/*
 * Reads descriptive metadata from an application assembly file: its version, embedded icon, file
 * name, guid, title, description, database compatibility and declared functionalities. The
 * explorer derives from MarshalByRefObject, so it can be called through a remoting proxy, for
 * example from another application domain. The Serializable info object carries the result back by
 * value.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

namespace GALMEZA.GAG.GAGLibrary
{
    [Serializable]
    class GAGAssemblyInfo
    {
        public string AssemblyFile { get; private set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public Icon Icon { get; set; }
        public string EnterPoint { get; set; }
        public Version Version { get; set; }
        public Guid Guid { get; set; }

        public GAGDbCompatibility GAGDbCompatibility { get; set; }
        public GAGExtendedFunctionalityList FunctionalityList { get; set; }

        public GAGAssemblyInfo(string assemblyFile)
        {
            AssemblyFile = assemblyFile;
            // The placeholders remain only when reading attributes stops early with
            // FileNotFoundException; a missing title or description attribute later sets null
            // instead.
            Name = "<nezjištěno>";
            Description = "<nezjištěno>";
            Guid = Guid.Empty;
            GAGDbCompatibility = null;
            FunctionalityList = null;
        }
    }

    public class GAGAssemblyExplorer : MarshalByRefObject
    {
        internal GAGAssemblyInfo GetAssemblyInfo(string assemblyFile)
        {
            Assembly assembly = Assembly.LoadFrom(assemblyFile);
            GAGAssemblyInfo assemblyInfo = new GAGAssemblyInfo(assemblyFile);
            assemblyInfo.Version = assembly.GetName().Version;

            // The icon is the first manifest resource whose name ends with .App.ico, ignoring
            // case; if there is none, Icon is null.
            assemblyInfo.Icon = GetAssemblyIcon(assembly, ".App.ico");
            assemblyInfo.EnterPoint = Path.GetFileName(assembly.CodeBase);
            // A FileNotFoundException raised while reading attributes is swallowed and the partly
            // filled info is returned; other exceptions propagate.
            try
            {
                GuidAttribute guidAttribute = Attribute.GetCustomAttribute(assembly, typeof(GuidAttribute)) as GuidAttribute;
                if (guidAttribute != null)
                    assemblyInfo.Guid = new Guid(guidAttribute.Value);
                assemblyInfo.Name = (Attribute.GetCustomAttribute(assembly, typeof(AssemblyTitleAttribute)) as AssemblyTitleAttribute)?.Title;
                assemblyInfo.Description = (Attribute.GetCustomAttribute(assembly, typeof(AssemblyDescriptionAttribute)) as AssemblyDescriptionAttribute)?.Description;
                assemblyInfo.GAGDbCompatibility = Attribute.GetCustomAttribute(assembly, typeof(GAGDbCompatibility)) as GAGDbCompatibility;
                assemblyInfo.FunctionalityList = new GAGExtendedFunctionalityList(assembly);
            }
            catch (FileNotFoundException) { }
            catch
            {
                throw;
            }

            return assemblyInfo;
        }

        private Icon GetAssemblyIcon(Assembly assembly, string iconName)
        {
            string fullName = GetResourceFullName(assembly, iconName);
            return string.IsNullOrEmpty(fullName) ? null : new Icon(assembly.GetManifestResourceStream(fullName));
        }

        private string GetResourceFullName(Assembly assembly, string name)
        {
            // Resources are tested in the order the assembly lists them, so with several matches
            // the first one wins; null means none matched.
            foreach (string resourceName in assembly.GetManifestResourceNames())
            {
                if (resourceName.EndsWith(name, StringComparison.CurrentCultureIgnoreCase))
                    return resourceName;
            }

            return null;
        }
    }
}
