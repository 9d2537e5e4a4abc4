/*
 * Activates this object's UI tree node when the injected "Gallery" toggle is in ActiveState. This
 * happens once at Start if ActiveState matches the toggle's default, and again on each change to
 * that state.
 */
using UnityEngine;
using Zenject;
using Lanvania.Interface.Manager;
using Lanvania.Common.Extensions;

namespace Lanvania.Mercury
{
	[RequireComponent(typeof(uUITreeNode))]
	public class TwoStateUITrigger : MonoBehaviour
	{
		[Inject("Gallery")] private ITwoStateToggle _toggleButton;

		public ToggleState ActiveState;

		uUITreeNode _uiTreeNode;

		public void Start()
		{
			_uiTreeNode = GetComponent<uUITreeNode>();

			if(ActiveState == _toggleButton.GetDefaultState())
			{
				_uiTreeNode.Activate();
			}

			_toggleButton.OnToggleStateChanged += ToggleStateChanged;
		}

		private void ToggleStateChanged(object sender, TwoStateToggleEventArgs e)
		{
			// A change to the other state does nothing here; this class never deactivates the
			// node.
			if(e.State == ActiveState)
			{
				_uiTreeNode.Activate();
			}
		 }
	}
}
