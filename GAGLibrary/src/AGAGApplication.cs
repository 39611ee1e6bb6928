/*
 * Holds the application-wide session. The constructor builds the connection settings from built-in
 * defaults, then from the saved per-user XML file, then from command-line parameters, and each
 * later source overrides the earlier one. OpenConnection creates the shared GAGPersistor
 * connection and hooks its state changes. When the connection reaches Open, Connection_StateChange
 * logs machine details and loads the current user and optional UCF, and only then forwards the
 * event to StateChanged subscribers; if any step fails, it closes the connection and throws. Other
 * members expose entry-assembly metadata, persist settings, report newer releases and prune old
 * version folders, and VersionExt converts between dates and a Version's Build and Revision pair.
 */
using Devart.Data.Oracle;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;

namespace GALMEZA.GAG.GAGLibrary
{
    public class AGAGApplication
    {
        /// <summary>
        /// Built-in connection strings. DefaultConnectionString picks one by the machine's DNS
        /// suffix, and either can be replaced by the saved settings or by /con.
        /// </summary>
        private const string GALMEZAConnectionString = "Data Source=dbserver.example; Service Name=dbserver.example;";
        private const string TELSAVELConnectionString = "Data Source=db-cluster.example; Service Name=dbservice.example; Unicode=true;";

        public delegate void StateChangedCallBack(object sender, StateChangeEventArgs args);
        /// <summary>
        /// Raised after the connection opens and the session data has loaded, and on every other
        /// state change after the user and UCF are cleared. Connection_StateChange does nothing at
        /// all when this event has no subscribers.
        /// </summary>
        public event StateChangedCallBack StateChanged;

        private readonly CommandLine _CommandLine;
        private const string KeyConnection = "Connection";
        private const string KeyConnectionString = "ConnectionString";
        private const string AttrUserId = "userId";
        private const string AttrPassword = "password";

        private string _ConnectionString;
        private int? _DbContextId;

        private string _UserId = string.Empty;
        private string _Password = string.Empty;
        /// <summary>
        /// _UCF and _CurrentUser are filled only while the connection is open. Any other state, or
        /// a failed open, resets them to null.
        /// </summary>
        private GAGUserContextFunctionality _UCF;
        private bool _IsForce;
        private bool _IsMonitor;
        private GAGUser _CurrentUser;

        public AGAGApplication(CommandLine commandLine)
        {
            // Settings are layered: the default comes first, then the saved configuration, then
            // the command-line values applied below.
            _ConnectionString = DefaultConnectionString;
            _CommandLine = commandLine;
            try
            {
                // Any failure reading the configuration, such as a missing Connection element or
                // attribute, is swallowed. Fields assigned before the failure keep their loaded
                // values and the rest keep their defaults.
                LoadSettings();
            }
            catch (Exception)
            {
            }

            _UserId = commandLine.ParameterValue("/uid", _UserId);
            _Password = commandLine.ParameterValue("/pwd", _Password);
            _ConnectionString = commandLine.ParameterValue("/con", _ConnectionString);
            _IsForce = commandLine.IsExistSwitch("/f");
            _IsMonitor = commandLine.IsExistSwitch("/monitor");

            // Monitoring is switched on here, before any connection has been created.
            if (_IsMonitor)
            {
                GAGPersistor.MonitorOn();
            }            

            // A /dbc value that is present but not an integer leaves DbContextId null, the same as
            // when the switch is absent.
            if (commandLine.IsExistParameter("/dbc"))
                if (int.TryParse(commandLine.ParameterValue("/dbc"), out var id))
                    _DbContextId = id;
                else
                    _DbContextId = null;
            else
                _DbContextId = null;
        }

        /// <summary>
        /// Returns the Caption of the first object from the WMI Win32_OperatingSystem query, or
        /// "???" when the query yields nothing. WMI exceptions are not caught here.
        /// </summary>
        public static String GetMyOSName()
        {
            var name = (from x in new ManagementObjectSearcher("SELECT * FROM Win32_OperatingSystem").Get().OfType<ManagementObject>()
                        select x.GetPropertyValue("Caption")).FirstOrDefault();

            return name != null ? string.Format("{0}", name) : "???";
        }

        /// <summary>
        /// Evaluated on every read, so the network interfaces are queried each time. The built-in
        /// string is chosen by whether any interface carries the expected DNS suffix.
        /// </summary>
        public string DefaultConnectionString
        {
            get
            {
                if (!IsDnsIDEAENVI())
                    return TELSAVELConnectionString;

                return GALMEZAConnectionString;
            }
        }
        public CommandLine CommandLine
        {
            get
            {
                return _CommandLine;
            }
        }

        public bool IsForce
        {
            get
            {
                return _IsForce;
            }
        }
        public bool IsMonitor
        {
            get
            {
                return _IsMonitor;
            }
        }
        public int? DbContextId
        {
            get
            {
                return _DbContextId;
            }
        }
        public GAGUserContextFunctionality UCF
        {
            get
            {
                return _UCF;
            }
        }

        public string ConnectionString
        {
            get
            {
                return _ConnectionString;
            }

            set
            {
                // Surrounding whitespace is removed, so value must not be null.
                _ConnectionString = value.Trim();
            }
        }

        public string UserId
        {
            get
            {
                // When no user id was supplied and the machine has the expected DNS suffix, a
                // fixed default is stored in _UserId on first read. Later reads and SaveConnection
                // then see that default too.
                if (string.IsNullOrEmpty(_UserId))
                {
                    if (IsDnsIDEAENVI())
                    {
                        _UserId = "appuser";
                    }
                }

                return _UserId;
            }
            set
            {
                _UserId = value.Trim();
            }
        }

        public string Password
        {
            get
            {
                return _Password;
            }
            set
            {
                _Password = value;
            }
        }

        public string AppTitle
        {
            get
            {
                // Joins Title and the entry assembly version, e.g. title X with version
                // 1.0.10.1801 gives "X, ver.1.0.10.1801".
                return Title + ", ver." + Assembly.GetEntryAssembly().GetName().Version.ToString();
            }
        }

        public string Title
        {
            get
            {
                // Returns an empty string when there is no entry assembly or it has no
                // AssemblyTitleAttribute.
                Assembly assembly = Assembly.GetEntryAssembly();
                if (assembly == null)
                {
                    return string.Empty;
                }

                object[] attributes = assembly.GetCustomAttributes(typeof(AssemblyTitleAttribute), true);
                if (attributes.Length >= 1)
                {
                    return ((AssemblyTitleAttribute)attributes[0]).Title;
                }

                return string.Empty;
            }
        }

        public bool IsConnected
        {
            get
            {
                // True only while a persistor exists and its connection reports Open.
                // GetNewRelease relies on this check.
                return GAGPersistor.Persistor != null && GAGPersistor.Persistor.Connection.State == ConnectionState.Open;
            }

        }

        public GAGUser CurrentUser
        {
            get
            {
                return _CurrentUser;
            }
        }

        public Version Version
        {
            get
            {
                return Assembly.GetEntryAssembly().GetName().Version;
            }
        }

        public DateTime Created
        {
            get
            {
                // Decodes the build timestamp: Build counts days from the base date and Revision
                // counts two-second steps. For example, Build 10 with Revision 1800 gives the base
                // date plus ten days and one hour. VersionExt.VersionDate performs the same
                // decoding.
                DateTime result = new DateTime(2000, 1, 1);
                result = result.AddDays(Version.Build);

                return result.AddSeconds(2 * Version.Revision);
            }
        }

        public Guid Guid
        {
            get
            {
                // Read from the entry assembly's GuidAttribute, with Guid.Empty when absent.
                // GetNewRelease uses this value to find the application record.
                System.Runtime.InteropServices.GuidAttribute attribute = Attribute.GetCustomAttribute(Assembly.GetEntryAssembly(),
                    typeof(System.Runtime.InteropServices.GuidAttribute)) as System.Runtime.InteropServices.GuidAttribute;

                if (attribute == null)
                {
                    return Guid.Empty;
                }

                return new Guid(attribute.Value);
            }
        }

        public int ProcessCount
        {
            get
            {
                // Counts running processes with this process's name, this one included, so a value
                // above 1 means another instance is running.
                return Process.GetProcessesByName(ProcessName).Count();
            }
        }

        public string ProcessName
        {
            get
            {
                return Process.GetCurrentProcess().ProcessName;
            }
        }

        private bool IsDnsIDEAENVI()
        {
            return IsDnsSuffixExists("vendor.example");
        }

        /// <summary>
        /// Compares each interface's connection-specific DNS suffix by exact, case-sensitive
        /// equality. Any exception while enumerating counts as no match.
        /// </summary>
        private bool IsDnsSuffixExists(string dnsSuffix)
        {
            try
            {
                NetworkInterface[] nics = NetworkInterface.GetAllNetworkInterfaces();
                foreach (NetworkInterface n in nics)
                {
                    if (n.GetIPProperties().DnsSuffix == dnsSuffix)
                    {
                        return true;
                    }
                }

                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the loaded document, or null when no configuration file exists, in which case no
        /// setting changes.
        /// </summary>
        public virtual XmlDocument LoadSettings()
        {
            XmlDocument document = OpenConfiguration();
            if (document != null)
            {
                LoadConnection(document);
            }

            return document;
        }

        /// <summary>
        /// Builds a new document instead of editing the loaded one, so the file is fully rewritten
        /// with the current connection values.
        /// </summary>
        public virtual XmlDocument SaveSettings()
        {
            XmlDocument document = CreateConfiguration();
            if (document != null)
            {
                SaveConnection(document);
                document.Save(UserAppStorage);
            }

            return document;
        }

        public void OpenConnection()
        {
            // The persistor is replaced and the handler attached before Open, so the transition to
            // Open reaches Connection_StateChange.
            GAGPersistor.InitNewPersistor(ConnectionString, UserId, Password, IsMonitor);
            GAGPersistor.Persistor.Connection.StateChange += Connection_StateChange;

            try
            {
                // Any exception out of Open is only shown to the user and not rethrown. Callers
                // learn the outcome through IsConnected or StateChanged.
                GAGPersistor.Persistor.Connection.Open();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Připojení k databázi");
            }
        }

        public void CloseConnection()
        {
            if (GAGPersistor.Persistor != null)
            {
                // The handler is detached only after Close, so the closing transition is still
                // handled, which clears the user and UCF and forwards the event.
                GAGPersistor.Persistor.Connection.Close();
                GAGPersistor.Persistor.Connection.StateChange -= Connection_StateChange;
            }
        }

        private void Connection_StateChange(object sender, StateChangeEventArgs e)
        {
            // Without subscribers nothing is loaded, so CurrentUser stays null even after a
            // successful open and no platform row is written.
            if (StateChanged != null)
            {
                if (e.CurrentState == ConnectionState.Open)
                {
                    try
                    {
                        // Order matters: platform logging first, then the current user, then the
                        // optional UCF, and subscribers are notified only after all of them
                        // succeed.
                        SavePlatformInfo();
                        _CurrentUser = GAGUserList.GetCurrentUser();
                        int ucfid = 0;
                        // UCF is created and loaded only when /UCF holds an integer. Otherwise the
                        // null left by the previous non-open state remains.
                        if (int.TryParse(_CommandLine.ParameterValue("/UCF", string.Empty), out ucfid))
                        {
                            _UCF = new GAGUserContextFunctionality();
                            _UCF.Load(ucfid);
                        }
                        StateChanged(sender, e);
                    }
                    catch (OracleException ex)
                    {
                        Exception excp;
                        // Oracle code 942 is reported as the gag_user table being absent; every
                        // other Oracle error gets the general connection message, and each clears
                        // state and closes before throwing.
                        if (ex.Code == 942)
                        {
                            excp = new Exception("Datová tabulka 'gag_user' neexistuje.\r\n\r\nChyba:\r\n" + ex.Message, ex);
                        }
                        else
                        {
                            excp = new Exception("Chyba při pokusu o připojení do databáze.\r\n\r\nChyba:\r\n" + ex.Message, ex);
                        }

                        _CurrentUser = null;
                        _UCF = null;
                        CloseConnection();
                        throw excp;
                    }
                    catch (RowNotInTableException)
                    {
                        _CurrentUser = null;
                        _UCF = null;
                        CloseConnection();

                        throw new Exception("Nemáte právo na spuštění aplikace");
                    }
                    catch (Exception ex)
                    {
                        _CurrentUser = null;
                        _UCF = null;
                        CloseConnection();
                        throw new Exception("Chyba při pokusu o připojení do databáze.\r\n\r\nChyba:\r\n" + ex.Message, ex);
                    }
                }
                else
                {
                    // Every non-Open state, not only Closed, discards the session data before
                    // forwarding.
                    _CurrentUser = null;
                    _UCF = null;
                    StateChanged(sender, e);
                }
            }
        }

        private void SavePlatformInfo()
        {
            // Inserts one row describing the client machine, runtime and culture. The id comes
            // from GetNewId on the activity id provider, while the timestamp and database user
            // come from the server through SYSDATE and USER.
            using (OracleCommand cmd = new OracleCommand("INSERT INTO gag_platform_info (" +
                " Id" +
                ", Time_Stamp" +
                ", Machine_Name" +
                ", Processor_Count" +
                ", OS_Version" +
                ", OS_User_Name" +
                ", Db_User_Name" +
                ", Dot_NET_Version" +
                ", Process_Platform" +
                ", Assembly_Name" +
                ", Assembly_Version" +
                ", Culture_Name" +
                ", Decimal_Separator" +
                ") VALUES (" +
                " :Id" +
                ", SYSDATE" +
                ", :Machine_Name" +
                ", :Processor_Count" +
                ", :OS_Version" +
                ", :OS_User_Name" +
                ", USER" +
                ", :Dot_NET_Version" +
                ", :Process_Platform" +
                ", :Assembly_Name" +
                ", :Assembly_Version" +
                ", :Culture_Name" +
                ", :Decimal_Separator" +
                ")",
                    GAGPersistor.Persistor.Connection))
            {
                // Every failure is swallowed, including id allocation, the WMI lookup and the
                // insert itself, so a failed log never blocks the login path.
                try
                {
                    cmd.Parameters.AddWithValue("Id", GAGPersistor.Persistor.GetNewId("gag_id_activity_provider"));
                    cmd.Parameters.AddWithValue("Machine_Name", Environment.MachineName);
                    cmd.Parameters.AddWithValue("Processor_Count", Environment.ProcessorCount);
                    cmd.Parameters.AddWithValue("OS_Version", GetMyOSName());
                    cmd.Parameters.AddWithValue("OS_User_Name", Environment.UserName);
                    cmd.Parameters.AddWithValue("Dot_NET_Version", MyAssembly.GetDotNETVersion());
                    cmd.Parameters.AddWithValue("Process_Platform", MyAssembly.GetCurrentProcessPlatform().ToString());
                    cmd.Parameters.AddWithValue("Assembly_Name", MyAssembly.GetAssemblyName());
                    cmd.Parameters.AddWithValue("Assembly_Version", MyAssembly.GetAssemblyVersion());
                    cmd.Parameters.AddWithValue("Culture_Name", CultureInfo.CurrentCulture.DisplayName);
                    cmd.Parameters.AddWithValue("Decimal_Separator", CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator);

                    cmd.ExecuteNonQuery();
                }
                catch (Exception)
                {
                }
            }
        }

        public void SaveActivityInfo(string assemblyName, string dbContextName)
        {
            // Writes one row per call with the given assembly and context names. The persistor's
            // connection is read outside the try, so a persistor must exist; failures after that
            // are swallowed.
            using (OracleCommand cmd = new OracleCommand("INSERT INTO gag_activity_info (Id, Time_Stamp, Assembly_Name, Db_User_Name, Db_Context_Name)\r\n" +
                                  "VALUES (:Id, SYSDATE, :Assembly_Name, USER, :Db_Context_Name)",
                    GAGPersistor.Persistor.Connection))
            {
                try
                {
                    cmd.Parameters.AddWithValue("Id", GAGPersistor.Persistor.GetNewId("gag_id_activity_provider"));
                    cmd.Parameters.AddWithValue("Assembly_Name", assemblyName);
                    cmd.Parameters.AddWithValue("Db_Context_Name", dbContextName);

                    cmd.ExecuteNonQuery();
                }
                catch (Exception)
                {
                }
            }
        }

        public string UserAppFolder
        {
            get
            {
                // Per-user folder named after the entry assembly under local application data.
                // UserAppStorage adds the file name, e.g. an entry assembly named App gives
                // App\App.config inside that location.
                return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + Path.DirectorySeparatorChar +
                    Assembly.GetEntryAssembly().GetName().Name;
            }
        }

        public string UserAppStorage
        {
            get
            {
                return UserAppFolder + Path.DirectorySeparatorChar + Assembly.GetEntryAssembly().GetName().Name + ".config";
            }
        }

        public XmlDocument CreateConfiguration()
        {
            XmlDocument document = new XmlDocument();
            document.AppendChild(document.CreateXmlDeclaration("1.0", "UTF-8", null));
            // The root element is named after the runtime type, so a subclass writes a differently
            // named root. LoadConnection reads only the Connection child and never checks the root
            // name.
            document.AppendChild(document.CreateNode(XmlNodeType.Element, GetType().Name, null));

            // The folder is created here so that SaveSettings can write the file afterwards.
            if (!Directory.Exists(UserAppFolder))
            {
                Directory.CreateDirectory(UserAppFolder);
            }

            return document;
        }

        public XmlDocument OpenConfiguration()
        {
            // Returns null when the file does not exist. A malformed file throws from Load.
            if (!File.Exists(UserAppStorage))
            {
                return null;
            }

            XmlDocument document = new XmlDocument();
            document.Load(UserAppStorage);

            return document;
        }

        public void SaveConnection(XmlDocument document)
        {
            // Layout written: a Connection element with userId and password attributes and a
            // ConnectionString child holding the string as text.
            XmlNode node = document.DocumentElement.AppendChild(document.CreateNode(XmlNodeType.Element, KeyConnection, null));
            node.Attributes.Append(document.CreateAttribute(AttrUserId)).Value = UserId;
            // String2Des receives the entry assembly name and the password, and LoadConnection
            // reverses it with Des2String and the same name. Both sides must keep passing the same
            // first argument.
            node.Attributes.Append(document.CreateAttribute(AttrPassword)).Value = SimpleCrypto.String2Des(Assembly.GetEntryAssembly().GetName().Name, Password);

            node = node.AppendChild(document.CreateNode(XmlNodeType.Element, KeyConnectionString, null));
            node.InnerText = ConnectionString;
        }

        public void LoadConnection(XmlDocument document)
        {
            // Expects the layout SaveConnection writes. A missing element or attribute throws
            // NullReferenceException after earlier fields are already assigned, and the setters
            // trim the user id and connection string.
            XmlNode node = document.DocumentElement[KeyConnection];
            UserId = node.Attributes[AttrUserId].Value;
            Password = SimpleCrypto.Des2String(Assembly.GetEntryAssembly().GetName().Name, node.Attributes[AttrPassword].Value);
            node = node[KeyConnectionString];
            ConnectionString = node.InnerText;
        }

        /// <summary>
        /// Returns the application's last release only when it is strictly newer than the running
        /// entry assembly version. It returns null when disconnected, when no application matches
        /// Guid, or when no release is newer.
        /// </summary>
        public GAGRelease GetNewRelease()
        {
            if (!IsConnected)
            {
                return null;
            }

            GAGApplication application = GAGApplication.GetByGuid(Guid);
            if (application == null)
            {
                return null;
            }

            GAGRelease lastRelease = application.GetLastRelease();
            if (lastRelease != null && Version < lastRelease.Version)
            {
                return lastRelease;
            }

            return null;
        }

        public virtual void AlignTemporary(int depth)
        {
            // Applies the per-directory pruning to every immediate subfolder of the GAG system
            // path.
            foreach (string directory in Directory.GetDirectories(GAGApplication.GetGAGSystemPath()))
            {
                AlignTemporary(depth, directory);
            }
        }

        /// <summary>
        /// Keeps the depth newest version-named subfolders and deletes the others recursively. For
        /// example, depth 2 with 1.0.5, 1.0.10 and 1.0.7 keeps 1.0.10 and 1.0.7 and deletes 1.0.5.
        /// Nothing is deleted when there are at most depth subfolders, and a folder that cannot be
        /// deleted is skipped.
        /// </summary>
        public virtual void AlignTemporary(int depth, string directory)
        {
            List<string> subDirectories = new List<string>(Directory.GetDirectories(directory));
            if (subDirectories.Count <= depth)
            {
                return;
            }

            subDirectories.Sort(new VersionComparer());
            for (int index = depth; index < subDirectories.Count; ++index)
            {
                try
                {
                    Directory.Delete(subDirectories[index], true);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Sorts newest first by parsing each folder name as a Version, so 1.0.10 ranks above
        /// 1.0.7, unlike an ordinal string sort. Every subfolder name must therefore parse as a
        /// Version.
        /// </summary>
        private class VersionComparer : IComparer<string>
        {
            public int Compare(string x, string y)
            {
                Version xx = new Version(Path.GetFileName(x));
                Version yy = new Version(Path.GetFileName(y));

                return yy.CompareTo(xx);
            }
        }
    }

    public static class VersionExt
    {
        /// <summary>
        /// VersionDate
        /// Verze verzovaná dnem vytvoření verze.
        /// Ukládá datum vzniku versze do metadata assembly jako verze, viz Assembly.GetExecutingAssembly().GetName().Version;.
        /// Datum je ukládáno ve formě dvou verzovacích atributů Build a Revision, kde:
        /// Build je počet dní od 1.1.2000
        /// Revision je počet dvou sekund od začátku dne
        /// </summary>
        public static DateTime VersionDate(this Version version)
        {
            // Adds Build days and Revision two-second steps to the base date, e.g. Build 10 with
            // Revision 1800 gives ten days and one hour later. In a two-part version Build and
            // Revision are -1, which moves the result one day and two seconds before the base
            // date.
            return new DateTime(2000, 1, 1).Add(new TimeSpan(TimeSpan.TicksPerDay * version.Build + TimeSpan.TicksPerSecond * 2 * version.Revision));
        }

        public static Version Version(this DateTime dateTime, int major = 1, int minor = 0)
        {
            // Inverse of VersionDate with truncation. Ten days and 01:00:03 after the base gives
            // days 10 and seconds 3603 / 2 = 1801.5, truncated to 1801, so Version(major, minor,
            // 10, 1801) is returned and the odd second is lost. Dates before the base give
            // negative parts, which the Version constructor rejects.
            double days = Math.Truncate((dateTime - new DateTime(2000, 1, 1)).TotalDays);
            double seconds = Math.Truncate((dateTime - dateTime.Date).TotalSeconds / 2.0);

            return new Version(major, minor, (int)days, (int)seconds);
        }
    }
}
