/*
 * Extends OracleConnection so that Open can try several servers listed in the Data Source.
 * AddressList parses the original Data Source text into Address entries and shuffles them when
 * LOAD_BALANCE is ON. Open applies each entry's host, SID and port to this connection and calls
 * the base Open until one succeeds or no untried entry remains. Failed entries keep their
 * exception, certain error codes also fail every entry on the same host or stop the search, and
 * static helpers pull values out of the parenthesised name=value syntax.
 */
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System;

namespace Devart.Data.Oracle
{
    internal class OracleConnectionRAC : OracleConnection
    {
        // Data Source as given: Open sets Server to the host it tries, so a later Open reads the address list here.
        private string _AddressList;

        /// <summary>
        /// Both constructors set Name to the file name of the entry assembly's manifest module.
        /// </summary>
        public OracleConnectionRAC()
            : base()
        {
            Assembly assembly = Assembly.GetEntryAssembly();
            Name = assembly.ManifestModule.Name;
        }

        public OracleConnectionRAC(string connectionString)
            : base(connectionString)
        {
            Assembly assembly = Assembly.GetEntryAssembly();
            Name = assembly.ManifestModule.Name;
        }

        /// <summary>
        /// A new AddressList is built on every call, so failure marks and the shuffle do not carry
        /// over between opens. Each pass takes the first entry without an exception, and success
        /// ends the loop. For example, with entries on hosts A, A and B, a code 12545 failure on
        /// the first entry marks both A entries, and the next pass tries B.
        /// </summary>
        public override void Open()
        {
            OracleException lastException = null;
            if (_AddressList == null)
            {
                _AddressList = Server;
            }

            AddressList addressList = new AddressList(_AddressList);
            for (Address address = addressList.GetNextAddress(); address != null; address = addressList.GetNextAddress())
            {
                try
                {
                    address.SetConnection(this);
                    base.Open();
                }
                catch (OracleException ex)
                {
                    address.SetException(ex);
                    lastException = ex;
                    // Code 12545 also fails every other entry on the same host. Code 1017 ends the
                    // search, leaving the remaining entries untried, and any other code moves on
                    // to the next entry.
                    if (ex.Code == 12545)
                    {
                        addressList.HostFailed(address);
                    }
                    else
                    if (ex.Code == 1017)
                    {
                        break;
                    }
                    continue;
                }
                break;
            }

            // When no entry opened the connection, the last OracleException caught is rethrown.
            if (State != ConnectionState.Open)
            {
                throw lastException;
            }
        }

        /// <summary>
        /// Returns the first value of name in text, or an empty string when none is found.
        /// </summary>
        private static string GetParameter(string name, string text)
        {
            List<string> result = GetParameterList(name, text);
            if (result.Count > 0)
            {
                return result[0];
            }

            return string.Empty;
        }

        private static List<string> GetParameterList(string name, string text)
        {
            List<string> result = new List<string>(5);
            GetParameterList(name, text, result, 0);
            return result;
        }

        /// <summary>
        /// Finds "(name=" case-insensitively, then counts parentheses from depth 1 until the
        /// matching ")" and stores the text in between. For
        /// "(ADDRESS=(HOST=a)(PORT=1))(ADDRESS=(HOST=b))" and name ADDRESS this yields
        /// "(HOST=a)(PORT=1)" and then "(HOST=b)". The trailing "=" keeps ADDRESS from matching
        /// ADDRESS_LIST, and a value without its closing parenthesis adds nothing and ends the
        /// search.
        /// </summary>
        private static void GetParameterList(string name, string text, List<string> result, int startSearchIndex)
        {
            int startIndex = text.IndexOf("(" + name + "=", startSearchIndex, StringComparison.OrdinalIgnoreCase);
            if (startIndex < 0)
            {
                return;
            }

            // Skips the opening parenthesis and the equals sign: the match index plus the name
            // length plus 2.
            int addressIndex0 = startIndex + name.Length + 2;
            int depth = 1;
            for (int index = addressIndex0; index < text.Length; ++index)
            {
                if (text[index] == '(')
                {
                    ++depth;
                }
                else if (text[index] == ')')
                {
                    --depth;
                }

                if (depth == 0)
                {
                    int length = index - addressIndex0;
                    result.Add(text.Substring(addressIndex0, length));
                    // The search resumes just after this value, so occurrences nested inside the
                    // value are not collected separately.
                    GetParameterList(name, text, result, addressIndex0 + length);

                    break;
                }
            }
        }

        private class AddressList
        {
            private bool _LoadBalance;
            private bool _FailOver;
            private List<Address> _AddressList = new List<Address>(5);

            public AddressList(string server)
            {
                //  Odstranime zbytecne symboly
                server = server.Replace(" ", string.Empty).Replace("\r", string.Empty).Replace("\n", string.Empty).Replace("\t", string.Empty);
                if (server.StartsWith("(ADDRESS_LIST=", StringComparison.OrdinalIgnoreCase))
                {
                    string toAddressList = GetParameter("ADDRESS_LIST", server);
                    List<string> addresses = GetParameterList("ADDRESS", toAddressList);
                    _LoadBalance = GetParameter("LOAD_BALANCE", toAddressList).ToUpper() == "ON";
                    _FailOver = GetParameter("FAILOVER", toAddressList).ToUpper() == "ON";

                    foreach (string adresa in addresses)
                    {
                        _AddressList.Add(new Address(adresa));
                    }

                    if (_LoadBalance)
                    {
                        Random rnd = new Random();
                        // Load balancing performs two random swaps per entry, e.g. six swaps for
                        // three entries, so the try order can differ between opens.
                        for (int i = 0; i < 2 * _AddressList.Count; ++i)
                        {
                            int index0 = rnd.Next(_AddressList.Count);
                            int index1 = rnd.Next(_AddressList.Count);

                            Address lb = _AddressList[index0];
                            _AddressList[index0] = _AddressList[index1];
                            _AddressList[index1] = lb;
                        }
                    }

                    return;
                }

                _AddressList.Add(new Address(server));
            }

            public bool LoadBalance
            {
                get
                {
                    return _LoadBalance;
                }
            }

            public bool FailOver
            {
                get
                {
                    return _FailOver;
                }
            }

            /// <summary>
            /// Returns null once every entry holds an exception, which ends the loop in Open.
            /// </summary>
            public Address GetNextAddress()
            {
                foreach (Address address in _AddressList)
                {
                    if (!address.IsFailed)
                    {
                        return address;
                    }
                }

                return null;
            }

            /// <summary>
            /// Marks every other entry whose host matches case-insensitively with the same
            /// exception, flagged as generic. The entry passed in has already been marked by Open.
            /// </summary>
            internal void HostFailed(Address address)
            {
                foreach (Address a in _AddressList)
                {
                    if (!object.ReferenceEquals(a, address) && a.Host.ToUpper() == address.Host.ToUpper())
                    {
                        a.SetExceptionGeneric(address.Exception);
                    }
                }
            }
        }

        private class Address
        {
            private string _Host;
            private int _Port;
            private string _Sid;
            private bool _IsPortSetting;
            private Exception _Exception;
            private bool _IsGenericException;

            public Address(string address)
            {
                _Exception = null;
                _Host = GetParameter("HOST", address);
                // Text without a HOST parameter is taken whole as the host name, with no port or
                // SID. Otherwise the first HOST, PORT and SID values are used, and a PORT that is
                // not an integer leaves IsPortSetting false and Port 0.
                if (string.IsNullOrEmpty(_Host))
                {
                    _Host = address;
                    _IsPortSetting = false;
                    _Sid = string.Empty;
                    return;
                }

                _IsPortSetting = int.TryParse(GetParameter("PORT", address), out _Port);
                _Sid = GetParameter("SID", address);
            }

            public string Host
            {
                get
                {
                    return _Host;
                }
            }

            public int Port
            {
                get
                {
                    return _Port;
                }
            }

            public bool IsPortSetting
            {
                get
                {
                    return _IsPortSetting;
                }
            }

            public void SetException(Exception exception)
            {
                SetException(exception, false);
            }

            public void SetExceptionGeneric(Exception exception)
            {
                SetException(exception, true);
            }

            private void SetException(Exception exception, bool generic)
            {
                _IsGenericException = generic;
                _Exception = exception;
            }

            public bool IsGenericException
            {
                get
                {
                    return _IsGenericException;
                }
            }

            public Exception Exception
            {
                get
                {
                    return _Exception;
                }
            }

            public bool IsFailed
            {
                get
                {
                    // True as soon as any exception is stored, generic or not.
                    return _Exception != null;
                }
            }

            public string Sid
            {
                get
                {
                    return _Sid;
                }
            }

            public bool IsSidSetting
            {
                get
                {
                    return !string.IsNullOrEmpty(_Sid);
                }
            }

            public void SetConnection(OracleConnection connection)
            {
                // Server is overwritten with this entry's host. SID and port are set only when the
                // entry has them, so otherwise the values already on the connection stay in
                // effect.
                connection.Server = Host;
                if (IsSidSetting)
                {
                    connection.Sid = Sid;
                }

                if (IsPortSetting)
                {
                    connection.Port = Port;
                }

                // Direct is switched on unless the connection string itself contains "direct=".
                if (connection.ConnectionString.IndexOf("direct=", StringComparison.InvariantCultureIgnoreCase) < 0)
                {
                    connection.Direct = true;
                }
            }

            public override string ToString()
            {
                // Summarises the entry's settings and failure state for diagnostics, with an empty
                // exception text when the entry has not failed.
                return string.Format("Host: {0}; Port: {1}; IsPortSetting: {2}; Sid: {3}; IsSidSetting: {4}; IsFailed: {5}; IsGenericException: {6}; Exception: {7}",
                    Host, Port, IsPortSetting, Sid, IsSidSetting, IsFailed, IsGenericException, Exception == null ? string.Empty : Exception.Message);
            }
        }
    }
}
