/*
 * Events are exposed as read-write delegate properties rather than C# events. Using += or -= on
 * one reads, combines and writes back the whole delegate, which is how the habitat manager and the
 * bananapult subscribe and unsubscribe. Any holder can also raise an event, as those classes do
 * through RaiseEvent, and a plain assignment would replace every other listener. Events without
 * data use EventHandler; the rest use EventArgs subclasses.
 */
using System;

namespace Lanvania.Mercury
{
    /// <summary>
    /// The events a reward scene's parts raise and listen to.
    /// </summary>
    public interface IEventBus
    {
        EventHandler<PlacementIndicatorClickedArgs> OnPlacementIndicatorClicked { get; set; }
        EventHandler OnMonkeySwingStarted { get; set; }
        EventHandler OnMonkeySwingEnded { get; set; }
        EventHandler<IDEventArgs> OnPlaceableItemPurchased { get; set; }
        EventHandler<PlaceableItemArgs> OnItemBeingPlaced { get; set; }
        EventHandler<PlaceableItemArgs> OnItemPlaced { get; set; }
        EventHandler OnAllItemsPlaced { get; set; }
        EventHandler<PlaceableItemSoldArgs> OnPlaceableItemSold { get; set; }
        EventHandler<HatEquippedArgs> OnHatEquipped { get; set; }
        EventHandler<MonkeyTextureSelectedArgs> OnSetMonkeyTextureRequested { get; set; }
        EventHandler<MonkeyColorSelectedArgs> OnSetMonkeyColorRequested { get; set; }
        EventHandler<BananaFiredEventArgs> OnBananaFired { get; set; }
        EventHandler<VolcanoAboutToEruptArgs> OnVolcanoAboutToErupt { get; set; }
        EventHandler<PlaceableTypeVacancyArgs> OnPlaceableTypeMaxed { get; set; }
        EventHandler<PlaceableTypeVacancyArgs> OnPlaceableTypeVacancy { get; set; }
        EventHandler OnItemSellRequested { get; set; }
        EventHandler<HatPurchasedArgs> OnHatPurchased { get; set; }
        EventHandler<MonkeyTextureSelectedArgs> OnMonkeySkinColorSelected { get; set; }
        EventHandler<MonkeyColorSelectedArgs> OnMonkeyFurColorSelected { get; set; }
        /// <summary>
        /// When this is raised, the bananapult refills all its slots and saves the count.
        /// </summary>
        EventHandler OnBananasLoaded { get; set; }
    }
}
