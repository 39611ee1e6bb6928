/*
 * Raised when an application has no release to run; the message includes the application's name.
 */
using System;

namespace GALMEZA.GAG.GAGLibrary
{
    public class ReleaseNotExistsException : Exception
    {
        public ReleaseNotExistsException(GAGApplication application)
            : base("Pro aplikaci '" + application.Name + "' neexistuje vhodný release ke spuštění.")
        {
        }
    }
}
