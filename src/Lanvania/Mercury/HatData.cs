namespace Lanvania.Mercury
{
	using global::System;
	using System.Collections.Generic;

	using Lanvania.Interface.Enum;
	using Lanvania.Interface.Framework;
	using Lanvania.Common.Extensions;
	using Zenject;

	/// <summary>
	/// Data for the monkey hat. This class saves and loads from studentprefs.
	/// </summary>
	public class HatData : IDisposable, IHatData
	{
		// Interfaces
		IStudentDataProvider _studentDataProvider;
		ILogger _logger;

		bool _isDownloaded;
		bool _success;

		/// <summary>
		/// Initializes a new instance of the <see cref="Lanvania.Mercury.HatData"/> class.
		/// </summary>
		public HatData() {}

		/// <summary>
		/// Zenject uses this constructor; it subscribes before requesting the saved hat data so a
		/// completion raised during the request is still received.
		/// </summary>
		[Inject]
		public HatData(IStudentDataProvider studentDataProvider, ILogger logger)
		{
			_studentDataProvider = studentDataProvider;
			_logger = logger;

			_studentDataProvider.OnGetValueCompleted += DataReceived;
			_studentDataProvider.GetValueAsync(StudentDataKey.MonkeyHatData.ToString());
		}

		private event EventHandler<SuccessArgs> _downloaded;
		public event EventHandler<SuccessArgs> Downloaded
		{
			add
			{
				// A subscriber added after the download already finished is invoked at once with
				// the stored result, so it never misses the one-time notification.
				if (value != null && _isDownloaded)
				{
					value(null, new SuccessArgs(_success));
				}

				_downloaded += value;
			}
			remove
			{
				_downloaded -= value;
			}
		}

		public event EventHandler<HatEquippedArgs> HatSelected;

		/// <summary>
		/// Gets or sets the currently equipped hat type.
		/// </summary>
		/// <value>The currently equipped hat type.</value>
		public HatType CurrentlyEquippedHatType { get; set; }

		/// <summary>
		/// Gets or sets the name of the currently equipped hat prefab.
		/// </summary>
		/// <value>The name of the currently equipped hat prefab.</value>
		public string CurrentlyEquippedHatPrefabName { get; set; }

		/// <summary>
		/// Gets or sets the purchased hats.
		/// </summary>
		/// <value>The purchased hats.</value>
		public Dictionary<HatType, bool> PurchasedHats { get; set; }

		public void Dispose()
		{
			_studentDataProvider.OnGetValueCompleted -= DataReceived;
		}

		/// <summary>
		/// Success is reported only when saved data with a non-null hat dictionary arrived;
		/// otherwise defaults are built and success stays false, but Downloaded is raised either
		/// way.
		/// </summary>
		void DataReceived(object sender, StudentDataProviderEventArgs e)
		{
			_success = false;
			if (e.Success)
			{
				var hatData = e.GetValue<HatData>();

				if (hatData != null && hatData.PurchasedHats != null)
				{
					_success = true;

					PurchasedHats = hatData.PurchasedHats;
					CurrentlyEquippedHatType = hatData.CurrentlyEquippedHatType;
					CurrentlyEquippedHatPrefabName = hatData.CurrentlyEquippedHatPrefabName;
				}
				else
				{
					InitializePurchasedHats();
				}
			}
			else
			{
				InitializePurchasedHats();
			}

			_isDownloaded = true;
			_downloaded.RaiseEvent(null, new SuccessArgs(_success));
		}

		/// <summary>
		/// Every HatType gets an entry, so later lookups by hat type find a key; only none starts
		/// as owned.
		/// </summary>
		void InitializePurchasedHats()
		{
			PurchasedHats = new Dictionary<HatType, bool>();

			foreach (var hatType in Enum.GetValues(typeof(HatType)))
			{

				if ((HatType)hatType == HatType.none)
				{
					// Special: we automatically "purchase" none
					PurchasedHats[(HatType)hatType] = true;
				}
				else
				{
					PurchasedHats[(HatType)hatType] = false;
				}
			}
		}

		/// <summary>
		/// Adds a new hat to the purchased hats.
		/// </summary>
		/// <param name="hatType">Hat type.</param>
		public void UpdateHat(HatType hatType, string prefabName)
		{
			// Re-selecting the hat already equipped does nothing: no save and no HatSelected
			// event.
			if (CurrentlyEquippedHatType != hatType)
			{
				// Mark as purchased
				PurchasedHats[hatType] = true;

				CurrentlyEquippedHatType = hatType;
				CurrentlyEquippedHatPrefabName = prefabName;

				// The whole object is saved under the MonkeyHatData key, the same key read back in
				// DataReceived.
				_studentDataProvider.SetValueAsync(StudentDataKey.MonkeyHatData.ToString(), this);

				HatSelected.RaiseEvent(null, new HatEquippedArgs(hatType, prefabName));
			}
		}

		/// <summary>
		/// After a reset, equipping none both saves the cleared dictionary and notifies listeners,
		/// unless none was already equipped, in which case nothing is saved.
		/// </summary>
		public void Clear()
		{
			InitializePurchasedHats();

			UpdateHat(HatType.none, string.Empty);
		}

		/// <summary>
		/// Debug method to output the current state of the hat data.
		/// </summary>
		public void Debug()
		{
			_logger.Debug("\n=================== HAT DATA DUMP ====================\n");

			_logger.Debug("Currently Equipped Hat - Type: "+CurrentlyEquippedHatType
				+" - Prefab Name: "+CurrentlyEquippedHatPrefabName);

			_logger.Debug("Purchased Hats List:");
			foreach (var kvp in PurchasedHats)
			{
				_logger.Debug(kvp.Key + " - purchased? -> " + kvp.Value);
			}

			_logger.Debug("\n======================================================\n");
		}
	}
}
