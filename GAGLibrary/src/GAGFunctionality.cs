/*
 * Declares the functionalities an assembly offers as assembly-level attributes, each with an id,
 * name, description and database model, and gathers them into a searchable list. The list
 * constructor reads every such attribute from an assembly, including the single-use run subtype,
 * and stores new copies that keep the subtype. Lookups return the first entry in list order that
 * matches, or null when none does. Equality compares the four descriptive fields only, so the run
 * and new flags never affect it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace GALMEZA.GAG.GAGLibrary
{
    [Serializable, AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = true)]
    public class GAGFunctionality : Attribute
    {
        public GAGFunctionality() { }

        public GAGFunctionality(int id, string name, string description, string dbModel)
        {
            _Id = id;
            _Name = name;
            _Description = description;
            _DbModel = dbModel;
        }

        /// <summary>
        /// Copies only the four descriptive fields, so the copy starts with IsRun false and IsNew
        /// true, whatever the pattern held.
        /// </summary>
        internal GAGFunctionality(GAGFunctionality pattern) : this(pattern.Id, pattern.Name, pattern.Description, pattern.DbModel)
        { }


        protected int _Id;
        protected string _Name;
        protected string _Description;
        protected string _DbModel;
        protected bool _IsNew = true;


        public bool IsNew { get { return _IsNew; } }

        public int Id { get { return _Id; } set { _Id = value; } }
        public string Name { get { return _Name; } set { _Name = value; } }
        public string Description { get { return _Description; } set { _Description = value; } }
        public string DbModel { get { return _DbModel; } set { _DbModel = value; } }


        public override string ToString()
        {
            return String.Format("Id: {0}; Name: '{1}'; DbModel: '{2}'", Id, Name, DbModel);
        }

        public bool IsRun { get; set; }

        public override bool Equals(object obj)
        {
            GAGFunctionality other = obj as GAGFunctionality;
            if (other == null)
                return false;
            return Id == other.Id && Name == other.Name && Description == other.Description && DbModel == other.DbModel;
        }

        /// <summary>
        /// Hashes on Id alone. This stays consistent with Equals because equal objects always share
        /// an Id, though entries with the same Id but different names land in the same bucket.
        /// </summary>
        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
    }

    [Serializable, AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public class GAGRunFunctionality : GAGFunctionality
    {
        public GAGRunFunctionality(int id, string name, string description, string dbModel)
            : base(id, name, description, dbModel)
        { }

        internal GAGRunFunctionality(GAGFunctionality pattern) : base(pattern)
        { }

    }

    public class GAGFunctionalityList : List<GAGFunctionality>
    {
        public GAGFunctionalityList(Assembly assembly)
        {
            // Asking for the base attribute type also returns GAGRunFunctionality instances. The
            // type test below keeps that subtype when each attribute is copied.
            foreach (GAGFunctionality p in Attribute.GetCustomAttributes(assembly, typeof(GAGFunctionality)))
            {
                if (p is GAGRunFunctionality)
                    Add(new GAGRunFunctionality(p));
                else
                    Add(new GAGFunctionality(p));
            }
        }


        public GAGFunctionalityList() : this(Assembly.GetEntryAssembly()) { }


        public GAGFunctionality Find(string namePart, string dbModel)
        {
            // Model equality and Name.Contains are both case-sensitive ordinal comparisons, so
            // "Rep" finds "Reports" but not "reports".
            return this.FirstOrDefault(item => item.DbModel == dbModel && item.Name.Contains(namePart));
        }


        public GAGFunctionality Find(int idFunkcionality)
        {
            return this.FirstOrDefault(item => item.Id == idFunkcionality);
        }

        public bool IsEmpty { get { return !this.Any(); } }
    }
}
