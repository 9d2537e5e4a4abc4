/*
 * Keeps the student's monkey look, a pattern name and a color, loads it from the student data
 * provider, and saves it again whenever it changes. The constructor first reads defaults from the
 * local monkey options file and then asks for the stored value. DataReceived fills the properties,
 * using the defaults for a new student, and raises Downloaded. Set-texture and set-color requests
 * on the event bus each update one property and save the whole object.
 */
using System;
using Lanvania.Common;
using Lanvania.Common.Extensions;
using Lanvania.Interface.Enum;
using Lanvania.Interface.Framework;
using UnityEngine;
using Uniject;
using ILogger = Lanvania.Interface.Framework.ILogger;
using Uniject.Impl;
using Zenject;

namespace Lanvania.Mercury
{
	public class MonkeyData : IDisposable, IMonkeyData
	{
		/// <summary>
		/// A subscriber added after the reply is called at once with the stored outcome. It is also
		/// added to the list, so it hears any later DataReceived as well.
		/// </summary>
		public event EventHandler<SuccessArgs> Downloaded
		{
			add
			{
				if (value != null && _isDownloaded)
				{
					value(null, new SuccessArgs(_success));
				}
				_downloaded += value;
			}
			remove { _downloaded -= value; }
		}

		/// <summary>
		/// This object itself is passed to SetValueAsync and read back as a MonkeyData, so these
		/// two properties carry the saved look.
		/// </summary>
		public string PatternName { get; set; }

		public Lanvania.Common.Color LanvaniaColor { get; set; }

		/// <summary>
		/// Builds an instance with no services and no event subscriptions.
		/// </summary>
		public MonkeyData()
		{
		}

		IEventBus _eventBus;
		private IStudentDataProvider _studentDataProvider;
		private ILogger _logger;
		private IAssetLoader _assetLoader;

		[Inject]
		public MonkeyData(
			IEventBus eventBus,
			IStudentDataProvider studentDataProvider,
			ILogger logger,
			IAssetLoader assetLoader) 
		{
			_eventBus = eventBus;
			_studentDataProvider = studentDataProvider;
			_logger = logger;
			_assetLoader = assetLoader;
			_eventBus.OnSetMonkeyTextureRequested += SetMonkeyTexture;
			_eventBus.OnSetMonkeyColorRequested += SetMonkeyColor;
            Setup();
			// The handler is attached before the request is sent, so a reply that arrives right
			// away is still caught, with the defaults already made.
			_studentDataProvider.OnGetValueCompleted += DataReceived;
			_studentDataProvider.GetValueAsync(StudentDataKey.MonkeyData.ToString());
		}
			
		private bool _isDownloaded;
		private bool _success;
		private Texture2D _defaultTexture;
		private Lanvania.Common.Color _defaultColor;

		private event EventHandler<SuccessArgs> _downloaded;

        void Setup()
        {
            // Needs at least one skin option and one fur option. The default skin is the first
            // skin option and the default fur is the last fur option.
            var options = _assetLoader.DeserializeLocalFile<MonkeyOptions>(_assetLoader.MonkeyOptionsPath);
            var textureName = options.SkinColorOptions[0].TextureName;
            _defaultTexture = _assetLoader.MonkeyCustomizerSkinColorTexture(textureName);
            _defaultColor = options.FurColorOptions[options.FurColorOptions.Count - 1];
        }

		private void DataReceived(object sender, StudentDataProviderEventArgs e)
		{
			// _success is reset first, so a failed reply reports false and leaves both properties
			// as they were.
			_success = false;
			_isDownloaded = true;
			if (e.Success)
			{
				var monkeyData = e.GetValue<MonkeyData>();
				// A successful reply with no stored value is a new student, who gets the defaults.
				_success = true;
				PatternName = monkeyData != null ? monkeyData.PatternName : _defaultTexture.name;
				LanvaniaColor = monkeyData != null ? monkeyData.LanvaniaColor : _defaultColor;
			}
			_downloaded.RaiseEvent(null, new SuccessArgs(_success));
		}

		public void Dispose()
		{
			_eventBus.OnSetMonkeyTextureRequested -= SetMonkeyTexture;
			_eventBus.OnSetMonkeyColorRequested -= SetMonkeyColor;
			_studentDataProvider.OnGetValueCompleted -= DataReceived;
		}

		/// <summary>
		/// Only the pattern changes, but the whole object is saved, so the current color is written
		/// along with it.
		/// </summary>
		void SetMonkeyTexture(object sender, MonkeyTextureSelectedArgs e)
		{
			PatternName = e.Pattern.name;
			_studentDataProvider.SetValueAsync(StudentDataKey.MonkeyData.ToString(), this);
		}

		void SetMonkeyColor(object sender, MonkeyColorSelectedArgs e)
		{
			LanvaniaColor = e.Color.ToLanvaniaColor();
			_studentDataProvider.SetValueAsync(StudentDataKey.MonkeyData.ToString(), this);
		}

		/// <summary>
		/// Saves the defaults, then raises the set requests that this object also handles.
		/// SetMonkeyTexture and SetMonkeyColor each save again, so the defaults are written three
		/// times, and other subscribers to those requests see the reset.
		/// </summary>
		public void Clear()
		{
			PatternName = _defaultTexture.name;
			LanvaniaColor = _defaultColor;
			_studentDataProvider.SetValueAsync(StudentDataKey.MonkeyData.ToString(), this);
			_eventBus.OnSetMonkeyTextureRequested.RaiseEvent(null, new MonkeyTextureSelectedArgs(_defaultTexture));
			_eventBus.OnSetMonkeyColorRequested.RaiseEvent(null, new MonkeyColorSelectedArgs(_defaultColor.ToUnityColor()));
		}

		public void Debug()
		{
			_logger.Debug("\n================== MONKEY DATA DUMP ==================\n");
			_logger.Debug("Monkey Skin Texture: " + PatternName);
			_logger.Debug("Monkey Fur Color: " + LanvaniaColor);
			_logger.Debug("\n======================================================\n");
		}
	}
}
