/*
 * Password prompt for the admin menu. Start finds the InputField child and the UI tree node and
 * listens for the input controller's protected keys. Pressing those keys clears the field and
 * shows the prompt. Submit compares the text with a fixed string and raises AdminPasswordCorrect
 * or AdminPasswordIncorrect.
 */
using UnityEngine;
using Lanvania.Common.Extensions;
using Lanvania.Interface.Framework;
using Lanvania.Interface.Manager;
using Lanvania.Mercury;
using UnityEngine.UI;
using Zenject;
using Lanvania.Interface;

namespace Lanvania.Mercury
{
	public class uAdminPasswordMenu : MonoBehaviour, IAdminPasswordMenu
	{
		public event System.Action AdminPasswordIncorrect;
		public event System.Action AdminPasswordCorrect;
		public event System.Action AdminPasswordMenuCloseTriggered;

		[Inject] private Uniject.IInputController _inputController;
		[Inject] private IInstantiator _instantiator;
		[Inject] private ILogger _logger;
		[Inject] private IPauseableManager _pauseableManager;

		private InputField _input;
		private IUITreeNode _uiTreeNode;

		public virtual void Start()
		{
			_input = transform.Find("InputField").GetComponent<InputField>();
			_uiTreeNode = _instantiator.GetComponent<uUITreeNode>(gameObject);

			// A missing node is only logged; Start still goes on to subscribe to the keys.
			if(_uiTreeNode == null)
			{
				_logger.Error("No UITreeNode attached to "+gameObject.name);
			}

			_inputController.ProtectedKeys += ProtectedKeysPressed;
		}

		private void ProtectedKeysPressed(object sender, Lanvania.Interface.Manager.ProtectedKeysEventArgs e)
		{
			_input.text = string.Empty;
			_uiTreeNode.Activate();
		}

		public void Submit()
		{
			// The comparison is exact and case-sensitive, with no trimming.
			if(_input.text == "<admin-password>")
			{
				AdminPasswordCorrect.RaiseAction();
			}
			else
			{
				AdminPasswordIncorrect.RaiseAction();
			}
		}
	}
}
