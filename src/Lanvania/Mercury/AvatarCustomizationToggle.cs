using Lanvania.Business.Model.Unity;
using Lanvania.Interface.Framework;
using UnityEngine;
using UnityEngine.UI;
using ILogger = Lanvania.Interface.Framework.ILogger;

namespace Lanvania.Mercury
{
	/// <summary>
	/// Class used as a base for all customization pickers and buttons.
	/// </summary>
	[RequireComponent(typeof(Toggle))]
	public abstract class AvatarCustomizationToggle : MonoBehaviour
	{
		#region public methods
		/// <summary>
		/// Sets the appearance of the object.
		/// </summary>
		public virtual void Initialize(ItemData data)
		{
			_data = data;
			// SetToggleGroup uses _toggle, so Initialize must run before it.
			_toggle = GetComponent<Toggle>();
			// Each call adds another listener, so calling Initialize twice makes OnValueChanged
			// run twice per change.
			_toggle.onValueChanged.AddListener(OnValueChanged);
		}

		/// <summary>
		/// Used to assign a group object to the toggle
		/// </summary>
		public void SetToggleGroup(GameObject parent)
		{
			// Only the given object is searched, not its parents or children.
			ToggleGroup tempGroup = parent.GetComponent<ToggleGroup>();
			if (tempGroup != null)
			{
				_toggle.group = tempGroup;
			}
			else
			{
				// The toggle keeps any earlier group, or none, so it may not be exclusive with its
				// siblings.
				_logger.Error("No Toggle Group found on " + parent.name +
				              ". It is assumed that the direct parent of the toggle will hold the group component.");
			}
		}

		/// <summary>
		/// Injects all references. This is used by external classes since the custom picker/toggle system is not done via Instantiate.
		/// </summary>
		public abstract void InjectPicker(AvatarCustomizationPicker picker);
		#endregion

		#region event handlers
		/// <summary>
		/// Called when the toggle value changes.
		/// </summary>
		public virtual void OnValueChanged(bool active)
		{
		}
		#endregion

		#region protected variables
		[Zenject.Inject] protected IAnalytics _analytics;
		[Zenject.Inject] protected Interface.Framework.ILogger _logger;
		protected ItemData _data;
		protected Toggle _toggle;
		#endregion
	}
}
