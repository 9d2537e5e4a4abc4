namespace Lanvania.Mercury.JungleHabitat
{
	using System;
	using UnityEngine;
	using Lanvania.Interface.Enum;
	using Lanvania.Common.Extensions;
	using Lanvania.Interface.Framework;
	using Zenject;

	public class JungleHabitatSellbackManager : ISellbackManager
	{
		const float SELLBACK_RATE = 0.5f;

		IEventBus _eventBus;
		IStudentData _studentData;
		IConfirmMenu _sellbackConfirmMenu;
		GameObject _sellbackButton;

		public event Action SellbackValueChanged;

		public float SellbackRate { get { return SELLBACK_RATE; } }

		ISellable _selectedItem;
		int _currentSellbackValue;

		public JungleHabitatSellbackManager(IEventBus eventBus, IStudentData studentData, [Inject("Sellback")] IConfirmMenu sellbackConfirmMenu, [Inject("Sellback")] ActivatableAction sellbackButton)
		{
			_eventBus = eventBus;
			_studentData = studentData;
			_sellbackConfirmMenu = sellbackConfirmMenu;
			// The sell-back button shows only while an item is being placed.
			_sellbackButton = sellbackButton.gameObject;
			_sellbackButton.SetActive(false);

			_eventBus.OnItemBeingPlaced += ItemBeingPlaced;
			_eventBus.OnAllItemsPlaced += (sender, e) => _sellbackButton.SetActive(false);
			_eventBus.OnPlaceableItemSold += ItemSold;
			_sellbackConfirmMenu.YesPressed += Sell;
		}

		void ItemBeingPlaced(object sender, PlaceableItemArgs e)
		{
			_selectedItem = e.Item;
			// Sellback is half the price, rounded to nearest even on ties: price 5 gives 2.5,
			// which rounds to 2; price 7 gives 3.5, which rounds to 4.
			_currentSellbackValue = (int)Math.Round(_selectedItem.Price * SELLBACK_RATE);

			SellbackValueChanged.RaiseAction();
			_sellbackButton.SetActive(true);
		}

		/// <summary>
		/// Sells the item being placed, the only time the sell-back button shows.
		/// </summary>
		public void Sell()
		{
			_selectedItem.Sold();
		}

		/// <summary>
		/// Every item sold back, by the student or at the time-out, refunds what its sale carries.
		/// </summary>
		void ItemSold(object sender, PlaceableItemSoldArgs e)
		{
			_studentData.RefundOldBoosterBits(e.Refund);
		}

		public int SellbackValue()
		{
			return _currentSellbackValue;
		}
	}
}
