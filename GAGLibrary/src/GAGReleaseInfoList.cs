/*
 * Builds a list of release descriptions from a folder. When gag.inf exists, it supplies a single
 * entry. Otherwise each .exe file is inspected, and .cmd files are tried only if that gives no
 * entries. The constructor taking an application skips .vshost.exe files and keeps only entries
 * whose Guid is empty or equals the application's Guid.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Drawing;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Linq;

namespace GALMEZA.GAG.GAGLibrary
{
    public class GAGReleaseInfoList : List<GAGReleaseInfo>
    {

        public GAGReleaseInfoList() : base()
        {
        }

        public GAGReleaseInfoList(String path, GAGApplication application) : base()
        {
            foreach (String s in Directory.GetFiles(path, "*.exe"))
            {
                if (!s.EndsWith(".vshost.exe", StringComparison.CurrentCultureIgnoreCase))
                {
                    GAGReleaseInfo rInfo = GAGReleaseInfo.LoadFromEXEFile(s);
                    // An entry with an empty Guid is accepted for any application.
                    if (rInfo.Guid == Guid.Empty || rInfo.Guid == application.Guid)
                    {
                        Add(rInfo);
                    }
                }
            }
        }

        public GAGReleaseInfoList(String path) : base()
        {
            String gagInfFile = Path.Combine(path, "gag.inf");
            if (File.Exists(gagInfFile))
            {
                AddFileByGagInf(gagInfFile);
            }
            else
            {
                foreach (String s in Directory.GetFiles(path, "*.exe"))
                {
                    AddFile(s);
                }
            }
            // AddFileByGagInf either adds one entry or throws, so this fallback only runs after
            // the .exe scan added nothing.
            if (Count == 0)
            {
                foreach (String s in Directory.GetFiles(path, "*.cmd"))
                {
                    AddFile(s);
                }
            }
        }

        public GAGReleaseInfo AddFile(String file)
        {
            GAGReleaseInfo rInfo = GAGReleaseInfo.LoadFromEXEFile(file);
            Add(rInfo);
            return rInfo;
        }

        public GAGReleaseInfo AddFileByGagInf(String file)
        {
            GAGReleaseInfo rInfo = JsonSerializer.Deserialize<GAGReleaseInfo>(File.ReadAllText(file));
            // ToList copies the matches first, because removing items from FunctionalityList while
            // the Where query still enumerates it would throw. Replacements are appended, so
            // converted items move to the end of the list.
            foreach (GAGExtendedFunctionality itm in rInfo.FunctionalityList.Where(it => it.IsRun).ToList())
            {
                rInfo.FunctionalityList.Remove(itm);
                rInfo.FunctionalityList.Add(
                    new GAGExtendedRunFunctionality((int)itm.Id, itm.Name, itm.Description, itm.DbModel)
                    );
            }
            // A rooted ImageFile makes Path.Combine return it unchanged, and the gag.inf folder is
            // ignored.
            String imageFile = Path.Combine(Path.GetDirectoryName(file), rInfo.ImageFile);
            rInfo.Icon = new Icon(imageFile);
            Add(rInfo);
            return rInfo;
        }

    }
}
