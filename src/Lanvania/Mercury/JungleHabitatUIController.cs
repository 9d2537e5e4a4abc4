/*
 * Runs the jungle habitat screen's tutorials and UI reactions on top of the shared UIController
 * base. The constructor stores injected services and subscribes handlers to event-bus, store,
 * customizer, admin-menu, sell-back and reward-timer events. Start begins a chained tutorial in
 * which each instruction's completion callback starts the next step: welcome, then monkey
 * customizer, then store. Purchase, placement and store-open handlers move a separate bananapult
 * tutorial forward, using flags saved in tutorial state data plus the in-memory
 * _bananapultPurchased flag.
 */
using System;
using Lanvania.Common.Extensions;
using Lanvania.Interface.Enum;
using Lanvania.Interface.Framework;
using Lanvania.Interface.Manager;
using Lanvania.Interface.Primitives;
using Uniject;
using UnityEngine;
using Lanvania.Mercury.JungleHabitat;
using Uniject.Impl;
using Lanvania.Interface.GameInstall;
using ILogger = Lanvania.Interface.Framework.ILogger;
using Zenject;
using Lanvania.Activities;
using Lanvania.Espanol;
using Lanvania.Espanol3D;

namespace Lanvania.Mercury
{
	public class JungleHabitatUIController : UIController
	{
		private IPlaceableItemsManager _placeableItemsManager;
		private ITutorialStateData _tutorialStateData;
		private IStudentData _studentData;
		private IHatData _hatData;
		private IMonkeyData _monkeyData;
		private IInstruction _instruction;
		private IConfirmMenu _sellbackConfirmMenu;
		private ITutorialArrow _bananaButtonTutorialArrow;
		private ITutorialArrow _bananaPlacementTutorialArrow;
		private ITutorialArrow _bananapultTutorialArrow;
		private IAdminMenu _adminMenu;
		private ActivatableAction _customizerAction;
		private ActivatableAction _storeAction;
		/// <summary>
		/// Set only by a bananapult purchase in the current session. It gates every bananapult
		/// tutorial step, so after a restart those steps stay inactive until another bananapult is
		/// bought.
		/// </summary>
		private bool _bananapultPurchased;
		/// <summary>
		/// True from the moment placement starts until the bus reports all items placed, or until
		/// OutOfTime sells the unfinished item back.
		/// </summary>
		private bool _itemBeingPlaced;
		private AudioClip _welcomeAudioClip;
		private string _welcomeMessage;
		private AudioClip _monkeyCustomizeTutorialAudioClip;
		private string _monkeyCustomizeTutorialMessage;
		private AudioClip _storeTutorialAudioClip;
		private string _storeTutorialMessage;

		/// <summary>
		/// The Store and Customizer arrows are passed to the base class and used here through its
		/// _storeTutorialArrow and _customizerTutorialArrow fields; the other named arrows and
		/// actions are kept locally.
		/// </summary>
		public JungleHabitatUIController (IEventBus eventBus,
			IRewardGameTimer rewardGameTimer,
			IAdminMenu adminMenu,
			IAdminPasswordMenu adminPasswordMenu,
			Interface.Framework.IAnalytics analytics,
			ICamera camera, 
			IInputController inputController,
			ISceneManager sceneManager,
			IPlaceableItemsManager placeableItemsManager,
			ITutorialStateData tutorialStateData,
			IStudentData studentData,
			IHatData hatData,
			IMonkeyData monkeyData,
			IInstruction instruction,
			[Inject ("Sellback")] IConfirmMenu sellbackConfirmMenu,
			IAudioSourceManager audioSourceManager,
			Interface.Framework.ILogger logger,
			Interface.Manager.IPauseScreen pauseScreen,
			ILetsGoButton letsGoButton,
			[Inject ("Store")] ITutorialArrow storeTutorialArrow,
			[Inject ("Customizer")] ITutorialArrow customizerTutorialArrow,
			[Inject ("BananaButton")] ITutorialArrow bananaButtonTutorialArrow,
			[Inject ("BananaPlacement")] ITutorialArrow bananaPlacementTutorialArrow,
			[Inject ("Bananapult")] ITutorialArrow bananapultTutorialArrow,
			[Inject ("Customizer")] ActivatableAction customizerAction,
			[Inject ("Store")] ActivatableAction storeAction,
			AudioSource uiAudioSource,
			AudioClip buttonPressClip,
			AudioClip welcomeAudioClip,
			string welcomeMessage,
			AudioClip monkeyCustomizeTutorialAudioClip,
			string monkeyCustomizeTutorialMessage,
			AudioClip storeTutorialAudioClip,
			string storeTutorialMessage)
			:base(eventBus, 
			analytics, 
			camera, 
			inputController, 
			audioSourceManager, 
			storeTutorialArrow,
			customizerTutorialArrow,
			uiAudioSource, 
			buttonPressClip, 
			letsGoButton)
		{
			_placeableItemsManager = placeableItemsManager;
			_tutorialStateData = tutorialStateData;
			_studentData = studentData;
			_hatData = hatData;
			_monkeyData = monkeyData;
			_instruction = instruction;
			_sellbackConfirmMenu = sellbackConfirmMenu;
			_bananaButtonTutorialArrow = bananaButtonTutorialArrow;
			_bananaPlacementTutorialArrow = bananaPlacementTutorialArrow;
			_bananapultTutorialArrow = bananapultTutorialArrow;
			_adminMenu = adminMenu;
			_customizerAction = customizerAction;
			_storeAction = storeAction;
			_welcomeAudioClip = welcomeAudioClip;
			_welcomeMessage = welcomeMessage;
			_monkeyCustomizeTutorialAudioClip = monkeyCustomizeTutorialAudioClip;
			_monkeyCustomizeTutorialMessage = monkeyCustomizeTutorialMessage;
			_storeTutorialAudioClip = storeTutorialAudioClip;
			_storeTutorialMessage = storeTutorialMessage;

            _eventBus.OnPlaceableItemPurchased += PlaceableItemPurchased;
			_eventBus.OnHatPurchased += HatPurchased;
			_eventBus.OnHatEquipped += HatEquipped;
			_storeAction.Activated += StoreOpenPressed;
			_eventBus.OnItemBeingPlaced += ItemBeingPlaced;
			_eventBus.OnItemPlaced += ItemPlaced;
			_eventBus.OnAllItemsPlaced += AllItemsPlaced;
            ((JungleHabitatAdminMenu)_adminMenu).DebugStudentDataPressed += AdminMenuDebugStudentDataPressed;
            ((JungleHabitatAdminMenu)_adminMenu).ResetStudentDataPressed += AdminMenuResetStudentDataPressed;
			_sellbackConfirmMenu.YesPressed += SellBackConfirmYesButtonPressed;
			_customizerAction.Activated += MonkeyCustomizerOpenPressed;
			_eventBus.OnMonkeySkinColorSelected += MonkeySkinColorSelected;
			_eventBus.OnMonkeyFurColorSelected += MonkeyFurColorSelected;
			// The timer event takes no arguments, so a lambda adapts it to the sender-and-args
			// handler with a null sender and empty args.
			rewardGameTimer.OutOfTime += () => OutOfTime(null, EventArgs.Empty);
		}

		/// <summary>
		/// Detaches every event-bus handler attached in the constructor, then lets the base class
		/// clean up.
		/// </summary>
		public override void Dispose()
		{
			_eventBus.OnPlaceableItemPurchased -= PlaceableItemPurchased;
			_eventBus.OnHatPurchased -= HatPurchased;
			_eventBus.OnHatEquipped -= HatEquipped;
			_eventBus.OnItemBeingPlaced -= ItemBeingPlaced;
			_eventBus.OnItemPlaced -= ItemPlaced;
			_eventBus.OnAllItemsPlaced -= AllItemsPlaced;
			_eventBus.OnMonkeySkinColorSelected -= MonkeySkinColorSelected;
			_eventBus.OnMonkeyFurColorSelected -= MonkeyFurColorSelected;
			base.Dispose();
		}

		public override void Start()
		{
			// Opening the store or the customizer sets JungleHabitatTutorialFinished, so a student
			// who has done either skips the whole chained tutorial.
			if (!_studentData.JungleHabitatTutorialFinished)
			{
				// The last argument is the completion callback, which starts the monkey customizer
				// step.
				_instruction.PlayInstruction(
					new AudioClip[] { _welcomeAudioClip }, 
					new string[]{_welcomeMessage},
					true,
					PlayMonkeyTutorial);
			}
		}
			
		/// <summary>
		/// Second step: the customizer arrow starts alongside its instruction and keeps showing
		/// until the store step stops it.
		/// </summary>
		private void PlayMonkeyTutorial()
		{
			_instruction.PlayInstruction(
				new AudioClip[] { _monkeyCustomizeTutorialAudioClip }, 
				new string[]{_monkeyCustomizeTutorialMessage},
				true,
				PlayStoreTutorial);
			_customizerTutorialArrow.Play();
		}

		/// <summary>
		/// Third step: hands the arrow over from customizer to store; StopStoreTutorial clears it
		/// when this instruction completes.
		/// </summary>
		private void PlayStoreTutorial()
		{
			_instruction.PlayInstruction(
				new AudioClip[] { _storeTutorialAudioClip }, 
				new string[]{_storeTutorialMessage},
				true,
				StopStoreTutorial);
			_customizerTutorialArrow.Stop();
			_storeTutorialArrow.Play();
		}

		private void StopStoreTutorial()
		{
			_storeTutorialArrow.Stop();
		}

		/// <summary>
		/// Resets placed items, tutorial flags, hats and the monkey look;
		/// JungleHabitatTutorialFinished in student data is left as it is.
		/// </summary>
		protected void AdminMenuResetStudentDataPressed()
		{
			_placeableItemsManager.DeleteAllPlacedItems();
			_tutorialStateData.Clear();
			_hatData.Clear();
			_monkeyData.Clear();
		}

		protected void AdminMenuDebugStudentDataPressed()
		{
			_tutorialStateData.Debug();
			_hatData.Debug();
			_monkeyData.Debug();
		}

		/// <summary>
		/// Buying a bananapult arms the bananapult tutorial, and while its store step is still
		/// pending the store arrow points back to the store. Every purchase, of any type, plays the
		/// button sound.
		/// </summary>
		private void PlaceableItemPurchased(object sender, IDEventArgs e)
		{
			if (e.ID == (int) PlaceableType.Bananapult)
			{
				_bananapultPurchased = true;
				if (!_tutorialStateData.BananapultTutorialStoreFinished)
				{
					_storeTutorialArrow.Play();
				}
			}
			_uiAudioSource.PlayOneShot(_buttonPress);
		}

		private void HatPurchased(object sender, HatPurchasedArgs e)
		{
			_uiAudioSource.PlayOneShot(_buttonPress);
		}

		private void HatEquipped(object sender, HatEquippedArgs e)
		{
			_uiAudioSource.PlayOneShot(_buttonPress);
		}

		/// <summary>
		/// The placement arrow appears only for a banana bunch, after a bananapult purchase, while
		/// the placement step is unfinished.
		/// </summary>
		private void ItemBeingPlaced(object sender, PlaceableItemArgs e)
		{
			_itemBeingPlaced = true;
			if (e.Item.PlaceableType == PlaceableType.Banana_Bunch &&
				!_tutorialStateData.BananapultTutorialPlacementFinished &&
				_bananapultPurchased)
			{
				_bananaPlacementTutorialArrow.Play();
			}
		}

		/// <summary>
		/// Uses the same three conditions as ItemBeingPlaced. It marks the step finished, swaps the
		/// placement arrow for the bananapult arrow and saves, so later banana placements skip this
		/// branch.
		/// </summary>
		private void ItemPlaced(object sender, PlaceableItemArgs e)
		{
			if (e.Item.PlaceableType == PlaceableType.Banana_Bunch &&
				!_tutorialStateData.BananapultTutorialPlacementFinished &&
				_bananapultPurchased)
			{
				_tutorialStateData.BananapultTutorialPlacementFinished = true;
				_bananaPlacementTutorialArrow.Stop();
				_bananapultTutorialArrow.Play();
				_tutorialStateData.SaveChanges();
			}
		}

		/// <summary>
		/// A single ItemPlaced does not clear the flag; it is cleared here, once everything in
		/// progress is placed, or in OutOfTime.
		/// </summary>
		private void AllItemsPlaced(object sender, EventArgs e)
		{
            _itemBeingPlaced = false;
		}

		/// <summary>
		/// Opening the store also ends the welcome tutorial permanently. On the first open after a
		/// bananapult purchase, the store arrow gives way to the banana button arrow and the store
		/// step is saved as done. Any later open takes the else branch and stops the banana button
		/// arrow, so it shows only until the store is opened again.
		/// </summary>
		private void StoreOpenPressed()
		{
			_studentData.JungleHabitatTutorialFinished = true;
			_studentData.SaveChanges();
			_uiAudioSource.PlayOneShot(_buttonPress);
			_analytics.Event(MuseumRewardsAnalyticsEventCategory.JungleHabitatStore.ToString(),
				MuseumRewardsAnalyticsEventAction.StoreButtonPressed.ToString());
			if (!_tutorialStateData.BananapultTutorialStoreFinished && _bananapultPurchased)
			{
				_storeTutorialArrow.Stop();
				_bananaButtonTutorialArrow.Play();
				_tutorialStateData.BananapultTutorialStoreFinished = true;
				_tutorialStateData.SaveChanges();
			}
			else
			{
				_bananaButtonTutorialArrow.Stop();
			}
		}

		/// <summary>
		/// Only posts a sell request on the bus; which item gets sold is not decided here.
		/// </summary>
		private void SellBackConfirmYesButtonPressed()
		{
			_uiAudioSource.PlayOneShot(_buttonPress);
			_eventBus.OnItemSellRequested.RaiseEvent(null, new EventArgs());
		}

		/// <summary>
		/// Like opening the store, opening the customizer marks the welcome tutorial finished and
		/// saves it.
		/// </summary>
		private void MonkeyCustomizerOpenPressed()
		{
			_uiAudioSource.PlayOneShot(_buttonPress);
			_studentData.JungleHabitatTutorialFinished = true;
			_studentData.SaveChanges();
			_analytics.Event(MuseumRewardsAnalyticsEventCategory.MonkeyCustomizer.ToString(),
				MuseumRewardsAnalyticsEventAction.MonkeyCustomizerButtonPressed.ToString());
		}

		/// <summary>
		/// Logs the texture name to analytics, then forwards the same args as a set-texture
		/// request, which MonkeyData handles by storing and saving the pattern.
		/// </summary>
		private void MonkeySkinColorSelected(object sender, MonkeyTextureSelectedArgs e)
		{
			_uiAudioSource.PlayOneShot(_buttonPress);
			_analytics.Event(MuseumRewardsAnalyticsEventCategory.MonkeyCustomizer.ToString(),
				MuseumRewardsAnalyticsEventAction.SkinColorSelected.ToString(),
				e.Pattern.name);
			_eventBus.OnSetMonkeyTextureRequested.RaiseEvent(null, e);
		}

		/// <summary>
		/// The color is converted to a Lanvania color only for the analytics label; the original
		/// args are forwarded unchanged to the set-color request.
		/// </summary>
		private void MonkeyFurColorSelected(object sender, MonkeyColorSelectedArgs e)
		{
			_uiAudioSource.PlayOneShot(_buttonPress);
			_analytics.Event(MuseumRewardsAnalyticsEventCategory.MonkeyCustomizer.ToString(),
				MuseumRewardsAnalyticsEventAction.FurColorSelected.ToString(),
				e.Color.ToLanvaniaColor().ToString());
			_eventBus.OnSetMonkeyColorRequested.RaiseEvent(null, e);
		}

		/// <summary>
		/// Stops all five arrows whatever their state. If a placement is still underway, a sell
		/// request sells the half-placed item back and the flag is reset.
		/// </summary>
		private void OutOfTime(object sender, EventArgs e)
		{
			_storeTutorialArrow.Stop();
			_customizerTutorialArrow.Stop();
			_bananaButtonTutorialArrow.Stop();
			_bananaPlacementTutorialArrow.Stop();
			_bananapultTutorialArrow.Stop();
			if (_itemBeingPlaced)
			{
				_eventBus.OnItemSellRequested.RaiseEvent(null, new EventArgs());
				_itemBeingPlaced = false;
			}
			// Calls the parameterless OutOfTime overload, not this handler, so there is no
			// recursion.
			OutOfTime();
		}
	}
}
