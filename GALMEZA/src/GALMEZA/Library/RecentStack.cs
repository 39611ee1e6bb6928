using System;
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Forms;
using Microsoft.Win32;
using GALMEZA.Library;
using GALMEZA.GAG.GAGLibrary;

namespace GALMEZA.Library
{
    /// <summary>
    /// Ukládá určitý (daný MaxCount) počet naposledy uložených položek.
    /// </summary>
    public class RecentStack : IEnumerable
    {
        /// <summary>
        /// Klíč pro Serializace MRU položek
        /// </summary>
        private const string keyRecent = "Recent";

        /// <summary>
        /// Klíč pro položky v Registry
        /// </summary>
        private const string keyItem = "Item {0}";

        /// <summary>
        /// Maximální počet položek.
        /// </summary>
        private int m_MaxCount;

        /// <summary>
        /// Obsah zásobníku.
        /// </summary>
        private ArrayList m_ArrayList;

        /// <summary>
        /// Vytvoří MRU zásobník (omezen max počtem položek)
        /// </summary>
        /// <param name="maxCount">maximální kolik položek se uchová</param>
        public RecentStack(int maxCount)
        {
            if (maxCount < 0)
                throw new ArgumentOutOfRangeException();

            m_MaxCount = maxCount;
            m_ArrayList = new ArrayList(maxCount);
        }

        /// <summary>
        /// Počet položek uchovávaných v zásobníku.
        /// </summary>
        public int Count => m_ArrayList.Count;

        /// <summary>
        /// Maximální počet položek.
        /// </summary>
        public int MaxCount
        {
            get => m_MaxCount;
            set
            {
                if (value < 0)
                    throw new ArgumentOutOfRangeException();
                m_MaxCount = value;

                while (m_ArrayList.Count > m_MaxCount)
                    m_ArrayList.RemoveAt(m_ArrayList.Count - 1);
            }
        }

        /// <summary>
        /// Přidá položku do zásobníku.
        /// </summary>
        /// <param name="item">přidávaná položka</param>
        public void Add(string item)
        {
            m_ArrayList.Remove(item);
            m_ArrayList.Insert(0, item);

            while (m_ArrayList.Count > m_MaxCount)
                m_ArrayList.RemoveAt(m_ArrayList.Count - 1);
        }

        /// <summary>
        /// Vrátí položku ze zásobníku podle daný indexu.
        /// </summary>
        /// <param name="index">index požadované položky</param>
        /// <returns>Položku se zadaným indexem.</returns>
        public string this[int index] => (string)m_ArrayList[index];

        /// <summary>
        /// Uloží stack do registru.
        /// </summary>
        public void Save()
        {
            using (RegistryKey subKey = MyRegistry.UserAppDataRegistry.CreateSubKey(keyRecent))
            {
                // items of an earlier, longer save go first, else Load would read them back
                foreach (string name in subKey.GetValueNames())
                    subKey.DeleteValue(name);
                int count = Count;
                for (int i = 0; i < count; i++)
                    subKey.SetValue(string.Format(keyItem, i), this[i]);
            }
        }

        /// <summary>
        /// Načte stack z registru.
        /// </summary>
        public void Load()
        {
            using (RegistryKey subKey = MyRegistry.UserAppDataRegistry.CreateSubKey(keyRecent))
            try
            {
                for (int i = MaxCount - 1; i >= 0; i--)
                {
                    object value = subKey.GetValue(string.Format(keyItem, i));
                    if (value != null)
                        this.Add((string)value);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Přidá položky ze zadané kolekce do stacku.
        /// </summary>
        /// <param name="stringCollection">Kolekce, ze které se mají přidat položky.</param>
        public void LoadFromStringCollection(StringCollection stringCollection)
        {
            if (stringCollection == null)
            {
                return;
            }
            foreach (string file in stringCollection)
            {
                Add(file);
            }
        }

        /// <summary>
        /// Převede stack do kolekce StringCollection.
        /// </summary>
        /// <returns>Kolekce s položkami stacku.</returns>
        public StringCollection SaveAsStringCollection()
        {
            StringCollection stringCollection = new StringCollection();
            for (int i = Count - 1; i >= 0; i--)
            {
                stringCollection.Add(this[i]);
            }
            return stringCollection;
        }

        /// <summary>
        /// Vrací enumerátor položek zásobníku.
        /// </summary>
        /// <returns>Enumerátor položek zásobníku.</returns>
        public IEnumerator GetEnumerator() => m_ArrayList.GetEnumerator();
    }
}
