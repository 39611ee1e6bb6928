/*
 * Describes an application's identity and presentation, and carries its database requirement and
 * functionality list. Strings start empty, the version starts at 0.0, and the image file defaults
 * to app.ico.
 */
using System;

using GALMEZA.GAG.GAGLibrary;

namespace GALMEZA.GAGCore
{
    public class GAGAppManifest
    {
        public const string DEFAULT_IMAGE_FILE = "app.ico";

        public string Title { get; set; } = String.Empty;
        public string Name { get; set; } = String.Empty;
        public string Description { get; set; } = String.Empty;
        public string EnterPoint { get; set; } = String.Empty;
		public Version Version { get; set; } = new Version();
		public string GUID { get; set; } = String.Empty;
		public string ImageFile { get; set; } = DEFAULT_IMAGE_FILE;
        public string VersionFileName { get; set; } = String.Empty;

        /// <summary>
        /// Unlike the other properties, these two have no default and stay null until assigned.
        /// </summary>
        public GAGDbCompatibility GAGDbCompatibility { get; set; }
        public GAGFunctionalityList GAGFunctionalityList { get; set; }
    }
}
