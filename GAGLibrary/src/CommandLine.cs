/*
 * Splits command-line arguments into switches (tokens without a colon) and parameters (name:value
 * tokens), each kept in its own hashtable keyed by name. Names are upper-cased unless the instance
 * is case-sensitive, and every lookup normalizes the queried name the same way. A repeated name
 * keeps its first occurrence. The original array stays available by index and through ToString.
 */
using System;
using System.Collections;

namespace GALMEZA.GAG.GAGLibrary
{
    public class CommandLine 
    {
        public CommandLine(string[] pArgs, bool pCaseSensitive)
        {
            m_AsString = String.Join(" ", pArgs);
            m_Args = pArgs;
            m_CaseSensitive = pCaseSensitive;
            foreach (string vArg in pArgs)
            {
                // The count of 2 splits only at the first colon, so "path:C:\x" gives key "path"
                // and value "C:\x", while "name:" gives an empty value.
                string[] vKeyValue = vArg.Split(new char[] {':'}, 2);
                try
                {
                    if (vKeyValue.Length == 1)
                    {
                        // Hashtable.Add throws on a duplicate key, and the empty catch below drops
                        // that token.
                        m_Switches.Add(CaseValidKey(vKeyValue[0]), null);
                    }
                    else
                    {
                        m_Parameters.Add(CaseValidKey(vKeyValue[0]), vKeyValue[1]);
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        public CommandLine(string[] pArgs) : this(pArgs, false) {}

        public bool CaseSensitive => m_CaseSensitive;

        /// <summary>
        /// Counts distinct names, so "/a /a x:1" gives 2, while the indexer still sees all three
        /// raw tokens.
        /// </summary>
        public int Count => CountParameters +CountSwitches;
         
        public int CountParameters => m_Parameters.Count;

        public int CountSwitches => m_Switches.Count;

        public string this[int index] => m_Args[index];

        public bool IsExistSwitch(string pName) => m_Switches.ContainsKey(CaseValidKey(pName));

        public bool IsExistParameter(string pName) => m_Parameters.ContainsKey(CaseValidKey(pName));

        public string ParameterValue(string pName, string pDefault) => 
            IsExistParameter(pName)
            ? m_Parameters[CaseValidKey(pName)].ToString()
            : pDefault;

        public string ParameterValue(string pName) => ParameterValue(pName, null);
        
        public string[] ExtraSwitches(string[] pValidSwitches) => ExtraKey(m_Switches, pValidSwitches);

        public string[] ExtraParameters(string[] pValidParameters) => ExtraKey(m_Parameters, pValidParameters);

        public override string ToString() => String.Join(" ", m_Args);

        /// <summary>
        /// Collects entered keys that are absent from the normalized valid list. It uses a buffer
        /// sized for the worst case, then copies the first vCount entries into an exact-size array.
        /// The result follows hashtable enumeration order.
        /// </summary>
        private string[] ExtraKey(Hashtable pEnteredKeys, string[] pValidKeys)
        {
            Hashtable vValid = new Hashtable();
            string[] vResult = new string[pEnteredKeys.Count];
            string[] vData = null;
            int vCount = 0;
            foreach (string vSwitch in pValidKeys)
            {
                try
                {
                    // A duplicate valid name makes Add throw, and it is ignored.
                    vValid.Add(CaseValidKey(vSwitch), null);
                }
                catch
                {
                }
            }

            foreach (string vKey in pEnteredKeys.Keys)
            {
                if (!vValid.ContainsKey(vKey))
                {
                    vResult[vCount++] = vKey;
                }
            }

            vData = new string[vCount];
            for (int vIndex = 0; vIndex<vCount; vIndex++)
            {
                vData[vIndex] = vResult[vIndex];
            }

            return vData;
        }

        /// <summary>
        /// ToUpper follows the current culture's casing rules.
        /// </summary>
        private string CaseValidKey(string pKey) => m_CaseSensitive ? pKey : pKey.ToUpper();
        
        private readonly bool m_CaseSensitive;
        private readonly string m_AsString;
        private readonly string[] m_Args;
        private readonly Hashtable m_Switches = new Hashtable(); //switch may have the same name as a parameter
        private readonly Hashtable m_Parameters = new Hashtable();
    }
}
