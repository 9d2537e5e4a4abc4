/*
 * A Unity component that serves its list of ItemData, set in the inspector, either by id or at
 * random. FetchAllData returns the list itself rather than a copy, so any change a caller makes
 * also changes the manager.
 */
using System.Collections.Generic;
using Lanvania.Interface.Factory;
using UnityEngine;
using Zenject;

namespace Lanvania.Mercury
{
    /// <summary>
    /// Holds a list of items, as set on the scene object.
    /// </summary>
    public class ItemManager : MonoBehaviour, IItemManager
    {
        public List<ItemData> Items = new List<ItemData>();

        /// <summary>
        /// Filled by Zenject, so the object must be injected before FetchRandomData runs.
        /// </summary>
        [Inject] private IRandomFactory _randomFactory;

        public List<ItemData> FetchAllData()
        {
            return Items;
        }

        public ItemData FetchData(int id)
        {
            // When several items share an id, the first one in list order is returned.
            return Items.Find(item => item.ID == id);
        }

        public ItemData FetchRandomData()
        {
            return Items[_randomFactory.Next(Items.Count)];
        }
    }
}
