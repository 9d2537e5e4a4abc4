using System;
using System.Collections.Generic;
using UnityEngine;
using Lanvania.Common.Extensions;
using Lanvania.Interface.Framework;
using Lanvania.Interface.Factory;
using Lanvania.Interface.Builder;
using Lanvania.Common;
using Lanvania.Interface.Enum;
using Lanvania.Interface;
using Lanvania.Interface.Log;

namespace Lanvania.Mercury
{
    // manages the users unloked avatar customization
    public class AvatarCustomizationPurchaseManager : IPurchaseManager
    {
        // provides the data, this is where it is "saved" to
        private IStudentDataProvider _studentDataProvider;
        // provides random, use this because this is what everything in the system uses and we can switch this out for anything
        private IRandomFactory _randomFactory;

        // if we have downloaded the data
        private bool _isDataDownloaded;
        // the data event
        private event Action _onDataDownloaded;
        // the data (purchases) itself
        private Dictionary<string, List<int>> _purchases;

        /// <summary>
        /// Built through the container, so the download starts as soon as the manager is resolved.
        /// </summary>
        public AvatarCustomizationPurchaseManager(IStudentDataProvider studentDataProvider, IRandomFactory randomFactory)
        {
            this._studentDataProvider = studentDataProvider;
            this._randomFactory = randomFactory;
            // instantiate a new dictionary
            this._purchases = new Dictionary<string, List<int>>();
            // iterate over our enum
            for (int i = 0; i < Enum.GetValues(typeof(AvatarCustomizationItemType)).Length; i++)
            {
                // add the item type to the dictionary
                this._purchases.Add(((AvatarCustomizationItemType)i).ToString(), new List<int>());
            }

            // subscribe to student data download event
            this._studentDataProvider.OnGetValueCompleted += StudentDataDownloaded;

            // Fired before any caller can subscribe; late subscribers are handled by the
            // OnDataDownloaded add accessor.
            this._studentDataProvider.GetValueAsync(StudentDataKey.AvatarCustomizationPurchases.ToString());
        }

        // data event callback
        public event Action OnDataDownloaded
        {
            add
            {
                // Subscribers added after the download are called at once and also kept, so they
                // run again if another download completes.
                if (_isDataDownloaded)
                {
                    value.Invoke();
                }
                _onDataDownloaded += value;
            }
            remove
            {
                _onDataDownloaded -= value;
            }
        }

        // checks if the item has been purchased
        public bool CheckIfPurchased(string type, int id)
        {
            // Unknown types are added empty and saved once the data is downloaded, so a lookup can
            // cause a write to student data.
            if (!this._purchases.ContainsKey(type))
            {
                this._purchases.Add(type, new List<int>());
                if (this._isDataDownloaded)
                {
                    this._studentDataProvider.SetValueAsync<Dictionary<string, List<int>>>(StudentDataKey.AvatarCustomizationPurchases.ToString(), this._purchases);
                }
            }
            // With no data downloaded yet, every check returns false for the empty lists.
            return this._purchases[type].Contains(id);
        }

        // purchase contract

        // returns a random purchase of a given type
        public int GetRandomPurchase(string type)
        {
            if (!this._purchases.ContainsKey(type))
            {
                this._purchases.Add(type, new List<int>());
                if (this._isDataDownloaded)
                {
                    this._studentDataProvider.SetValueAsync<Dictionary<string, List<int>>>(StudentDataKey.AvatarCustomizationPurchases.ToString(), this._purchases);
                }
            }
            // -1 means nothing is unlocked for this type; callers fall back to the default item.
            if (this._purchases[type].Count < 1)
            {
                return -1;
            }
            // Picks uniformly: with ids {3,7,9}, Next(3) gives index 0..2.
            return this._purchases[type][this._randomFactory.Next(this._purchases[type].Count)];
        }

        // the data callback
        private void StudentDataDownloaded(object sender, StudentDataProviderEventArgs e)
        {
            // is the request successfull?
            if (e.Success)
            {
                // get the data
                Dictionary<string, List<int>> purchases =
                e.GetValue<Dictionary<string, List<int>>>();
                // ids claimed or bought before the download were not saved yet
                bool unsaved = false;
                foreach (List<int> ids in this._purchases.Values)
                {
                    unsaved |= ids.Count > 0;
                }
                // did we get data?
                if (purchases != null)
                {
                    // join the stored ids to the types and ids we hold
                    foreach (KeyValuePair<string, List<int>> stored in purchases)
                    {
                        if (!this._purchases.ContainsKey(stored.Key))
                        {
                            this._purchases.Add(stored.Key, new List<int>());
                        }
                        this._purchases[stored.Key].AddRange(stored.Value.FindAll(id => !this._purchases[stored.Key].Contains(id)));
                    }
                }
                // Marked as downloaded on success even when no value was stored; failures leave
                // the flag unset, subscribers waiting and nothing saved.
                this._isDataDownloaded = true;
                if (unsaved)
                {
                    this._studentDataProvider.SetValueAsync<Dictionary<string, List<int>>>(StudentDataKey.AvatarCustomizationPurchases.ToString(), this._purchases);
                }
                // Downloaded data joins the seeded types, so every type stays present.
                this._onDataDownloaded.RaiseAction();
            }
        }

        /// <summary>
        /// Indexes the type directly, so an unknown type throws here, unlike the check and random
        /// methods.
        /// </summary>
        public void MassPurchase(string type, List<int> ids)
        {
            for (int i = 0; i < ids.Count; i++)
            {
                // Keeps each id once per type; one save covers the whole batch, even if nothing
                // was added. Before the download the ids wait to be saved with the stored ones.
                if (!this._purchases[type].Contains(ids[i]))
                {
                    this._purchases[type].Add(ids[i]);
                }
            }
            if (this._isDataDownloaded)
            {
                this._studentDataProvider.SetValueAsync<Dictionary<string, List<int>>>(StudentDataKey.AvatarCustomizationPurchases.ToString(), this._purchases);
            }
        }

        /// <summary>
        /// Saves only when the id is new, so repeated purchases cause no writes; before the download
        /// the id waits to be saved with the stored ones.
        /// </summary>
        public void ItemPurchased(string type, int id)
        {
            if (!this._purchases[type].Contains(id))
            {
                this._purchases[type].Add(id);
                if (this._isDataDownloaded)
                {
                    this._studentDataProvider.SetValueAsync<Dictionary<string, List<int>>>(StudentDataKey.AvatarCustomizationPurchases.ToString(), this._purchases);
                }
            }
        }
    }
}
