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

		public event Action SellbackValueChanged;

		public float SellbackRate { get { return SELLBACK_RATE; } }

		ISellable _selectedItem;
		int _currentSellbackValue;

		public JungleHabitatSellbackManager(IEventBus eventBus, IStudentData studentData, [Inject("Sellback")] IConfirmMenu sellbackConfirmMenu)
		{
			_eventBus = eventBus;
			_studentData = studentData;
			_sellbackConfirmMenu = sellbackConfirmMenu;

			_eventBus.OnItemBeingPlaced += ItemBeingPlaced;
			_sellbackConfirmMenu.YesPressed += Sell;
		}

		void ItemBeingPlaced(object sender, PlaceableItemArgs e)
		{
			_selectedItem = e.Item;
			// Sellback is half the price, rounded to nearest even on ties: price 5 gives 2.5,
			// which rounds to 2; price 7 gives 3.5, which rounds to 4.
			_currentSellbackValue = (int)Math.Round(_selectedItem.Price * SELLBACK_RATE);

			SellbackValueChanged.RaiseAction();
		}

		/// <summary>
		/// Sells whatever item was last reported as being placed; with none reported yet, the
		/// selected item is null.
		/// </summary>
		public void Sell()
		{
			_selectedItem.Sold();

			_studentData.RefundOldBoosterBits(SellbackValue());
		}

		public int SellbackValue()
		{
			return _currentSellbackValue;
		}
	}
}
