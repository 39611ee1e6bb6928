/*/=============================================================================

        GALMEZA.Library    CCommandLine.cs

¡============================================================================*/

using System;
using System.Linq;
using System.Diagnostics;
using System.Collections;

namespace GALMEZA.Library
{
    /// <summary>
    /// Class aggregating manipulation
    /// of command line parameters.
    /// </summary>
    public class CCommandLine
    {
        #region Constructor             --------------------
        
        /// <summary>
        /// Class constructor.
        /// </summary><param name="pArgs">
        /// Command Line Parameters
        /// </param><param name="pCaseSensitive">
        /// Determines whether keys and switches are case-sensitive.
        /// </param><exception cref="">
        /// <see cref="ArgumentNullException"/>
        /// </exception>
        public CCommandLine
        (
            string[] pArgs,
            bool pCaseSensitive
        )
        {
            // store original arguments as string
            m_AsString = String.Join(" ", pArgs);

            // copy arguments
            m_Args = pArgs;

            // set case-sensitivity flag indicator
            m_CaseSensitive = pCaseSensitive;

            // for each argument, decide what sort it is
            foreach (var thisArg in pArgs)
            {
                // split argument by colon
                var thisSplit = thisArg.Split(
                    new char[] { ':' }, 2);

                // try to add as switch or parameter
                try
                {
                    // determine whether argument is a switch
                    if (thisSplit.Length == 1)
                    {
                        // add valid switch name to switches
                        m_Switches.Add(CaseValidKey(thisSplit[0]), null);
                    }
                    else
                    {
                        // add valid parameter name to parameters
                        m_Parameters.Add(
                            CaseValidKey(thisSplit[0]),
                            thisSplit[1]);
                    }
                }
                catch (Exception)
                {
                    // ignore duplicate arguments
                }
            }
        }

        /// <summary>
        /// Class constructor.
        /// </summary><param name="pArgs">
        /// Command Line Parameters
        /// </param><exception cref="">
        /// <see cref="ArgumentNullException"/>
        /// </exception>
        public CCommandLine
        (
            string[] pArgs
        )
            :
            this(pArgs, false)
        {
        }

        #endregion Constructor
        #region Properties              --------------------

        /// <summary>
        /// Determines whether switches and parameters
        /// are processed in a case-sensitive manner.
        /// </summary>
        /// <returns>
        /// True if case-sensitive, False otherwise.
        /// </returns>
        public bool CaseSensitive
        {
            get
            {
                return m_CaseSensitive;
            }
        }

        /// <summary>
        /// Gets number of arguments.
        /// </summary>
        /// <returns>
        /// Number of arguments.
        /// </returns>
        public int Count
        {
            get
            {
                return CountParameters + CountSwitches;
            }
        }

        /// <summary>
        /// Gets number of parameter arguments.
        /// </summary>
        /// <returns>
        /// Number of parameter arguments.
        /// </returns>
        public int CountParameters
        {
            get
            {
                return m_Parameters.Count;
            }
        }

        /// <summary>
        /// Gets number of switch arguments.
        /// </summary>
        /// <returns>
        /// Number of switch arguments.
        /// </returns>
        public int CountSwitches
        {
            get
            {
                return m_Switches.Count;
            }
        }

        /// <summary>
        /// Get argument at specified index.
        /// </summary><param name="index">
        /// Zero-based index of argument.
        /// </param><exception cref="">
        /// <see cref="ArgumentOutOfRangeException"/>
        /// </exception>
        public string this[int index]
        {
            get
            {
                return m_Args[index];
            }
        }

        #endregion Properties

        #region Public Methods          --------------------
        
        /// <summary>
        /// Determine whether a switch argument exists.
        /// </summary><param name="pName">
        /// Switch name.
        /// </param>
        public bool IsExistSwitch(string pName)
        {
            // finalise name argument by conditional case
            string thisName = CaseValidKey(pName);

            // return true or false
            return m_Switches.ContainsKey(thisName);
        }

        /// <summary>
        /// Determine whether a parameter argument exists.
        /// </summary><param name="pName">
        /// Parameter name.
        /// </param>
        public bool IsExistParameter(string pName)
        {
            // finalise name argument by conditional case
            string thisName = CaseValidKey(pName);

            // return true or false
            return m_Parameters.ContainsKey(thisName);
        }

        /// <summary>
        /// Obtain parameter value by supplying name.
        /// </summary><param name="pName">
        /// Parameter name.
        /// </param><param name="pDefault">
        /// Default value to return if parameter not found.
        /// </param>
        public string ParameterValue(string pName, string pDefault)
        {
            // return value of parameter
            if (IsExistParameter(pName))
            {
                // return value as a string
                return m_Parameters[CaseValidKey(pName)].ToString();
            }

            // return default
            return pDefault;
        }

        /// <summary>
        /// Obtain parameter value by supplying name.
        /// </summary><param name="pName">
        /// Parameter name.
        /// </param>
        public string ParameterValue(string pName)
        {
            // return with default value null
            return ParameterValue(pName, null);
        }

        /// <summary>
        /// Obtain parameter value by supplying name.
        /// Parameter anticipated to be an integer.
        /// </summary><param name="pName">
        /// Parameter name.
        /// </param><param name="pDefault">
        /// Default value to return if paramter not found,
        /// or is not an integer.
        /// </param>
        public int ParameterValue(
            string pName,
            int pDefault)
        {
            // transient variable to store integer form
            int thisInt;

            // convert parameter value and return default
            if (!Int32.TryParse(ParameterValue(pName, String.Empty), out thisInt))
            {
                return pDefault;
            }
            
            // return value
            return thisInt;
        }

        /// <summary>
        /// Determine which switches are not in
        /// a supplied list of valid switches.
        /// </summary><param name="pValidSwitches">
        /// String array of valid switches.
        /// </param><exception cref="">
        /// <see cref="ArgumentNullException"/>
        /// </exception>
        public string[] ExtraSwitches(
            string[] pValidSwitches)
        {
            // return invalid swiches
            return ExtraKey(
                m_Switches,
                pValidSwitches);
        }

        /// <summary>
        /// Determine which parameters are not in
        /// a supplied list of valid parameter names.
        /// </summary><param name="pValidParameters">
        /// String array of valid parameters.
        /// </param><exception cref="">
        /// <see cref="ArgumentNullException"/>
        /// </exception>
        public string[] ExtraParameters(
            string[] pValidParameters)
        {
            // return invalid parameters
            return ExtraKey(
                m_Parameters,
                pValidParameters);
        }

        /// <summary>
        /// Return command line parameters in string form.
        /// </summary><returns>
        /// Command line parameters as string.
        /// </returns>
        public override string ToString()
        {
            return String.Join(" ", m_Args);
        }

        #endregion Public Methods
        #region Private Methods         --------------------

        /// <summary>
        /// Determine which keys in entered hash tables are not
        /// in a supplied list of valid keys.
        /// </summary><param name="pEnteredKeys">
        /// Hash table of entered keys.
        /// </param><param name="pValidKeys">
        /// String array of valid keys.
        /// </param><returns>
        /// String array of keys that are extra.
        /// </returns><exception cref="">
        /// <see cref="ArgumentNullException"/>
        /// </exception>
        private string[] ExtraKey(
            Hashtable pEnteredKeys,
            string[] pValidKeys)
        {
            // create a string hash table for valid switches
            Hashtable thisValidKey = new Hashtable();

            // string hash table of extra string keys
            string[] thisExtraKeys = new string[pEnteredKeys.Count];
            string[] thisExtraList = null;

            // counter
            int thisCount = 0;

            // add valid switches to hash table
            foreach (var thisValidItem in pValidKeys)
            {
                // add
                try
                {
                    // to hash table
                    thisValidKey.Add(
                        CaseValidKey(thisValidItem),
                        null);
                }
                catch
                {
                    // ignore added duplicates
                }
            }

            // stage two: cycle through supplied entries and find ones
            // that do not exist in the valid switch hash table
            foreach (string thisEnteredKey in
                pEnteredKeys.Keys)
            {
                // if the entered key does not appear in the list
                // of valid keys, then add it to the extra key list
                if (!thisValidKey.ContainsKey(
                    thisEnteredKey))
                {
                    // add switch and increment counter
                    thisExtraKeys[thisCount++] = thisEnteredKey;
                }
            }

            // reset extra keys array to count
            thisExtraList = new string [thisCount];

            // transfer extra keys to new array of proper length
            // (the extra keys array may have null values at the end of it)
            for (int i = 0; i < thisCount; i++)
            {
                // transfer value
                thisExtraList[i] = thisExtraKeys[i];
            }

            // return array of strings
            return thisExtraList;
        }

        /// <summary>
        /// Determine proper name of key by parameter.
        /// </summary><param name="pKey">
        /// Key of interest.
        /// </param>
        private string CaseValidKey(string pKey)
        {
            // transform if required
            if (!m_CaseSensitive)
            {
                // all uppper case insensitive command line
                return pKey.ToUpper();
            }

            // otherwise, do not transform
            return pKey;
        }

        #endregion Private Methods      --------------------
        #region Private Members                  ---------
        private readonly bool m_CaseSensitive;
        private readonly string m_AsString;
        private readonly Hashtable m_Switches = new Hashtable();
        private readonly Hashtable m_Parameters = new Hashtable();
        private readonly string[] m_Args;
        #endregion Private Members               ---------

    }
}
