/*
 * Serves as a shared hub for game events. Each public delegate property is a slot that publishers
 * invoke and subscribers combine into. The five button methods forward a press to their matching
 * Action through RaiseAction.
 */
using System;
using Lanvania.Common.Extensions;
using UnityEngine;

namespace Lanvania.Mercury
{
    public class EventBus : MonoBehaviour, IEventBus
    {
	
        /// <summary>
        /// These are properties rather than events, so anyone holding the bus can raise, replace or
        /// clear a handler; += on a property reads the delegate, combines it and writes the result
        /// back.
        /// </summary>
        public EventHandler<PlacementIndicatorClickedArgs> OnPlacementIndicatorClicked { get; set; }

		/// <summary>
		/// Nothing in this class raises the EventHandler properties; publishers invoke them through
		/// the bus.
		/// </summary>
		public EventHandler OnMonkeySwingEnded { get; set; }

		public EventHandler<VolcanoAboutToEruptArgs> OnVolcanoAboutToErupt { get; set; }
		public EventHandler<EnumEventArgs> OnExitHabitat { get; set; }
		/// <summary>
		/// IDEventArgs here carries a placeable's ID, which HabitatMonkeyController compares
		/// against PlaceableType values.
		/// </summary>
		public EventHandler<IDEventArgs> OnPlaceableItemPurchased { get; set; }
		public EventHandler<PlaceableTypeVacancyArgs> OnPlaceableTypeMaxed { get; set; }
		public EventHandler<PlaceableTypeVacancyArgs> OnPlaceableTypeVacancy { get; set; }
		public EventHandler<PlaceableItemArgs> OnItemBeingPlaced { get; set; }
		public EventHandler<PlaceableItemArgs> OnItemPlaced { get; set; }
		public EventHandler OnAllItemsPlaced { get; set; }
		public EventHandler<PlaceableItemSoldArgs> OnPlaceableItemSold { get; set; }
		public EventHandler OnItemSellRequested { get; set; }
		public EventHandler<HatPurchasedArgs> OnHatPurchased { get; set; }
		public EventHandler<HatEquippedArgs> OnHatEquipped { get; set; }
		public EventHandler<MonkeyTextureSelectedArgs> OnMonkeySkinColorSelected { get; set; }
		public EventHandler<MonkeyColorSelectedArgs> OnMonkeyFurColorSelected { get; set; }
		public EventHandler<MonkeyTextureSelectedArgs> OnSetMonkeyTextureRequested { get; set; }
		public EventHandler<MonkeyColorSelectedArgs> OnSetMonkeyColorRequested { get; set; }
		public EventHandler OnMonkeySwingStarted { get; set; }
		public EventHandler<AdminPasswordMenuSubmitArgs> OnAdminPasswordMenuSubmit { get; set; }
		public EventHandler OnMonkeySelectionComplete { get; set; }
		public EventHandler OnTimerWarning { get; set; }
		public EventHandler OnOutOfTime { get; set; }
		public EventHandler OnTimeWarning { get; set; }
		public EventHandler OnHungerMeterFull { get; set; }
		public EventHandler OnBananasLoaded { get; set; }
		public EventHandler<BananaFiredEventArgs> OnBananaFired { get; set; }

		public EventHandler OnPlaceableItemTutorialFinished { get; set; }

		/// <summary>
		/// These are plain Actions for the five buttons, each paired with a method below that
		/// raises it.
		/// </summary>
		public Action OnPlayAudioButtonPressed { get; set; }
		public Action OnContinueButtonPressed { get; set; }
		public Action OnExitButtonPressed { get; set; }
		public Action OnEndSessionNoButtonPressed { get; set; }
		public Action OnEndSessionYesButtonPressed { get; set; }

		/// <summary>
		/// Each method passes its Action to the RaiseAction extension instead of invoking it
		/// directly, so what happens with no subscriber depends on that helper.
		/// </summary>
		public void PlayAudioButtonPressed() { OnPlayAudioButtonPressed.RaiseAction(); }
		public void ContinueButtonPressed() { OnContinueButtonPressed.RaiseAction(); }
		public void ExitButtonPressed() { OnExitButtonPressed.RaiseAction(); }
		public void EndSessionNoButtonPressed() { OnEndSessionNoButtonPressed.RaiseAction(); }
		public void EndSessionYesButtonPressed() { OnEndSessionYesButtonPressed.RaiseAction(); }
	}
}
