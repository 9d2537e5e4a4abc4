/*
 * On Start, fetches all item data from the assigned ItemManager. It then builds one button per
 * item from the prefab through the injected instantiator, names the button after the item and
 * parents it under ButtonParent.
 */
using UnityEngine;
using System.Collections.Generic;
using Lanvania.Mercury;
using Lanvania.Mercury.Extensions;
using Zenject;
using Lanvania.Interface;

namespace Lanvania.Mercury
{
	public class ItemButtonFactory : MonoBehaviour 
	{
		public ItemManager ItemManager;
		public RectTransform ButtonParent;
		public GameObject ButtonPrefab;

		[Inject] protected IInstantiator _instantiator;

		protected GameObject button;
		
		protected List<ItemData> items = new List<ItemData>();

		public void Start () 
		{
			items = ItemManager.FetchAllData();
			BuildButtons();
		}

		protected virtual void BuildButtons()
		{
			for(int i = 0; i < items.Count; ++i)BuildButton(items[i]);
		}

		/// <summary>
		/// Subclasses can override this to add per-item setup; the most recently built button stays
		/// in the protected field for them to use.
		/// </summary>
		protected virtual void BuildButton(ItemData item)
		{
			button = _instantiator.Instantiate(ButtonPrefab);
			button.name = item.Name;

			button.transform.ParentTo(ButtonParent);
		}
	}
}
