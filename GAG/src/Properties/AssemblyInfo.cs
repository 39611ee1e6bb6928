using System.Reflection;
using System.Runtime.InteropServices;

[assembly: AssemblyTitle("GAG")]
[assembly: AssemblyDescription("Spouštěč aplikací")]
[assembly: AssemblyProduct("GAG")]
[assembly: ComVisible(false)]
[assembly: Guid("5b0c2a8e-3f4d-4c1e-9a57-6d2e8b1f0c43")]
[assembly: GALMEZA.GAG.GAGLibrary.GAGDbCompatibility("GAG", 1)]
[assembly: AssemblyVersion("1.0.*")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("GAG.Tests")]
