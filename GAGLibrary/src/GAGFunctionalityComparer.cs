/*
 * Compares functionality descriptions with their stored rows and writes back the ones that are new
 * or changed. Each comparer loads the stored row for its primary item's id, classifies it as New,
 * Equal or Changed, and records whether an update is due. The list runs this for all items, and
 * Update then saves only the marked ones. Compare must come before Update, because the stored copy
 * is created in Compare.
 */
using System;
using System.Collections.Generic;

namespace GALMEZA.GAG.GAGLibrary
{
    public class GAGFunctionalityComparer
    {
        private GAGFunctionalityStateEnum _GAGFunctionalityState;

        private GAGExtendedFunctionality _Primary;
        private GAGExtendedFunctionality _Secondary;

        private bool _ToUpdate;

        public GAGFunctionalityComparer(GAGExtendedFunctionality primary)
        {
            _Primary = primary;
        }

        public GAGFunctionalityStateEnum Compare()
        {
            _Secondary = new GAGExtendedFunctionality();
            // Primary must already carry an Id, since its Value is read here; when the loaded copy
            // still reports IsNew, the item is treated as not yet stored.
            _Secondary.LoadSafe(_Primary.Id.Value);

            if (_Secondary.IsNew)
            {
                _GAGFunctionalityState = GAGFunctionalityStateEnum.New;
                _ToUpdate = true;
            }
            else
                if (_Primary.Equals(_Secondary))
                {
                    _GAGFunctionalityState = GAGFunctionalityStateEnum.Equal;
                    _ToUpdate = false;
                }
                else
                {
                    _GAGFunctionalityState = GAGFunctionalityStateEnum.Changed;
                    _ToUpdate = true;
                }

            return _GAGFunctionalityState;
        }

        public void Update()
        {
            if (ToUpdate)
            {
                // The stored copy is overwritten with the primary's values and then saved.
                _Secondary.SetBy(Primary);
                _Secondary.Save();
            }
        }

        public GAGExtendedFunctionality Primary { get { return _Primary; } }

        public GAGExtendedFunctionality Secondary { get { return _Secondary; } }

        public GAGFunctionalityStateEnum GAGFunctionalityState { get { return _GAGFunctionalityState; } }

        public override string ToString()
        {
            return string.Format("Id: {0}; State: {1}", Primary.Id, GAGFunctionalityState);
        }

        /// <summary>
        /// Callers may clear this after Compare to skip an item during Update.
        /// </summary>
        public bool ToUpdate
        {
            get { return _ToUpdate; }
            set { _ToUpdate = value; }
        }
    }

    public class GAGFunctionalityComparerList : List<GAGFunctionalityComparer>
    {
        public GAGFunctionalityComparerList(GAGExtendedFunctionalityList itemList)
        {
            if (itemList != null)
                foreach (GAGExtendedFunctionality item in itemList)
                    Add(new GAGFunctionalityComparer(item));
        }

        public bool Compare()
        {
            bool retVal = true;

            // The loop does not stop at the first difference, so every comparer gets its state; an
            // empty list returns true.
            foreach (GAGFunctionalityComparer comparer in this)
                if (comparer.Compare() != GAGFunctionalityStateEnum.Equal)
                    retVal = false;

            return retVal;
        }

        public void Update()
        {
            foreach (GAGFunctionalityComparer comparer in this)
                comparer.Update();
        }

        public int CountForUpdate
        {
            get
            {
                int count = 0;
                foreach (GAGFunctionalityComparer comparer in this)
                    if (comparer.ToUpdate)
                        count++;
                return count;
            }
        }
    }
}
