/*
 * Turns executables into GAGRelease objects for upload. AnalyseDirectory loads every .exe except
 * .vshost.exe and drops files that are not .NET assemblies. AnalyseZIP unpacks an archive under
 * the temp path and returns the first release found, or null.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using System.IO;

namespace GALMEZA.GAG.GAGLibrary
{
	/// <summary>
	/// Provides Upload realesed applications to Persistence storage.
	/// </summary>
	public class GAGUploader
	{
		public GAGRelease AnalyseZIP(String fileName)
		{
			// The loop returns on its first item, so only the first release in Directory.GetFiles
			// order is used.
			foreach (GAGRelease release in AnalyseDirectory(GAGRelease.UnZIPSpec(fileName))) {
				return release;
			}
			return null;
		}

		public List<GAGRelease> AnalyseDirectory(String directory)
		{
			List<GAGRelease> lst = new List<GAGRelease>();
			foreach (String s in Directory.GetFiles(directory, "*.exe")) {
				if (ValidExecutionFile(s)) 
				{	
					GAGRelease release=(AnalyseRelease(s));
					if (release != null) {
						lst.Add(release);
					}
				}
			}
			return lst;
		}

        private bool ValidExecutionFile(String file)
        {
            return !file.EndsWith(".vshost.exe", StringComparison.InvariantCultureIgnoreCase);
        }

        public static GAGRelease AnalyseRelease(String file)
        {
            Assembly asm;
            try {
                // LoadFile loads the assembly into the current domain. Only
                // BadImageFormatException is turned into null; any other load error propagates.
                asm = Assembly.LoadFile(file);
            } catch (BadImageFormatException) {
                return null; // not a .NET assembly
            }
            return new GAGRelease(asm);
        }
    }
}
