/*
 * Builds a hidden privacy-policy overlay and fetches the policy text over REST the first time it
 * is shown. A full-area mask parents a white window, and the window holds an exit button and a
 * scroll pane that contains the policy text. ShowWindow and HideWindow switch every part's
 * visibility together and enable or disable the exit button. The text starts as the loading
 * placeholder, and that placeholder also marks "not fetched yet". Once the download result or the
 * fallback message replaces it, later calls to ShowWindow send no new request.
 */
using System;
using Lanvania.Common;
using Lanvania.Common.Tasks;
using Lanvania.Interface.Components;
using Lanvania.Interface.Factory;
using Lanvania.Interface.Framework;
using Lanvania.Interface.Manager;
using Lanvania.Interface.Primitives;
using Lanvania.Interface.Sprites;

namespace Lanvania.Activities
{
	public class PrivacyScreen : IDisposable
	{
		private readonly IRestClientFactory _restClientFactory;
		private readonly IApplication _application;
		private readonly IRectangleSprite _mask;
		private readonly IRectangleSprite _window;
		private readonly IVerticalScrollPane _scrollPane;
		private readonly IText _privacyText;

		public IButtonSprite ExitButton;

		private string _privacyPolicyUrlPath = "content.example/privacypolicy.txt";
		private string _defaultPrivacyPolicy = "The privacy policy is currently unavailable. Try again later or visit http://vendor.example/privacy";
		/// <summary>
		/// Used both as the text shown while loading and as the marker ShowWindow compares against
		/// to decide whether to fetch.
		/// </summary>
		private string _loadingString = "Loading...";

		public PrivacyScreen(IRectangleFactory rectangleFactory, IButtonFactory buttonFactory, IGraphicFactory graphicFactory, ITextFactory textFactory,
			GlobalMediaContainer globalMediaContainer, IRestClientFactory restClientFactory, IVerticalScrollPaneFactory scrollPaneFactory, IApplication application)
		{
			_restClientFactory = restClientFactory;
			_application = application;

			// The mask spans 800x600 from the origin and is the root the other sprites hang from;
			// ShowWindow and HideWindow toggle its visibility.
			_mask = rectangleFactory.Create(new Rect(0, 0, 800, 600));
			_mask.SetColor(new Color(0, 0, 0, 0));
			_mask.ZIndex = 1905;
			_mask.Visible = false;
			_mask.Enable();
			_mask.SpriteController.Name = "Privacy Policy Window Mask";

			// Passing the mask as the last argument creates the window under it, inset 105 from
			// the left and 580 wide.
			_window = rectangleFactory.Create(new Rect(105, 0, 580, 600), _mask);
			_window.SetColor(Colors.White);
			_window.Visible = false;
			_window.SpriteController.Name = "Privacy Policy Window";

			// The same exit icon serves as the normal image and, at 0.9 scale offset by 1.8, as
			// the pressed image; pressing the button runs HideWindow.
			ExitButton = buttonFactory.Create(globalMediaContainer.MediaSet, "PauseScreen_exit_icon", null, null, _window);
			ExitButton.ButtonDepressed = graphicFactory.Create(globalMediaContainer.MediaSet, "PauseScreen_exit_icon", ExitButton);
			ExitButton.ButtonDepressed.Resize(0.9);
			ExitButton.ButtonDepressed.Visible = false;
			ExitButton.ButtonDepressed.Location = new Point(1.8, 1.8);
			ExitButton.Location = new Point(540, 0);
			ExitButton.Pressed += HideWindow;
			ExitButton.Visible = false;

			// The pane takes the window's colour so its background blends with the white window,
			// and it sits 30 in from the window's corner.
			_scrollPane = scrollPaneFactory.Create(510, 540, useNoneSkin:false);
			_scrollPane.Visible = false;
			_scrollPane.Location = new Point(30, 30);
			_scrollPane.PaneBackgroundColor = _window.GetColor();
			_scrollPane.ChangeParentTo(_window, false);

			// Starts with the loading placeholder so that the first ShowWindow call finds the
			// sentinel and starts the download.
			_privacyText = textFactory.Create(_loadingString);
			_privacyText.SetColor(new Color(34, 71, 87));
			_privacyText.Location = new Point(50, 25);
			_privacyText.FontSize = 12;
			_privacyText.FontFamily = FontFamily.Arial;
			_privacyText.Width = 512;
			_privacyText.Visible = false;
			_scrollPane.AddItem(_privacyText, 0, 0);

			_mask.SetLayer(SpriteConstants.UILayer);
		}

		public ISprite ScrollUpButton
		{
			get { return _scrollPane != null ? _scrollPane.UpButton : null; }
		}

		public ISprite ScrollDownButton
		{
			get { return _scrollPane != null ? _scrollPane.DownButton : null; }
		}

		public ISprite ScrollSliderBar
		{
			get { return _scrollPane != null ? _scrollPane.SliderButton : null; }
		}

		private string PrivacyPolicyUrl
		{
			get { return _application != null && _application.ForceHttps ? "https://" + _privacyPolicyUrlPath : "http://" + _privacyPolicyUrlPath; }
		}

		public void ShowWindow()
		{
			// Fetch only while the placeholder is still shown; after success or failure the text
			// differs, so no further request is made.
			if (_privacyText.GetText() == _loadingString)
			{
				var request = _restClientFactory.Create(HttpVerb.Get, PrivacyPolicyUrl);
				// ExecuteSynchronously runs PrivacyDownloadDoneTask on whichever thread completes
				// the request task, without scheduling it separately.
				request.Execute(CallFlags.DefaultLongFlags).ContinueWith(PrivacyDownloadDoneTask, TaskContinuationOptions.ExecuteSynchronously);
			}

			_mask.Visible = true;
			_window.Visible = true;
			_scrollPane.Visible = true;
			_scrollPane.UpButton.Visible = true;
			_scrollPane.DownButton.Visible = true;
			_scrollPane.SliderButton.Visible = true;
			_privacyText.Visible = true;
			ExitButton.Visible = true;
			ExitButton.Enable();
		}

		private void PrivacyDownloadDoneTask(Task<RestResponse> task)
		{
			// On success the downloaded body becomes the text and the scroll range is recalculated
			// for its new length; otherwise the fallback message is shown.
			if (task != null && task.Result.IsSuccess)
			{
				_privacyText.SetText(task.Result.Content);
				_scrollPane.UpdateMaxScrollLoc();
			}
			else { _privacyText.SetText(_defaultPrivacyPolicy); }
		}

		public void HideWindow(object sender, PressEventArgs pressEventArgs)
		{
			_mask.Visible = false;
			_window.Visible = false;
			_scrollPane.Visible = false;
			_scrollPane.UpButton.Visible = false;
			_scrollPane.DownButton.Visible = false;
			_scrollPane.SliderButton.Visible = false;
			_privacyText.Visible = false;
			ExitButton.Visible = false;
			ExitButton.Disable();
		}

		public void Dispose()
		{
			// Only the exit button is released here; nulling it makes a second Dispose call return
			// at this check.
			if (ExitButton == null) return;
			ExitButton.Pressed -= HideWindow;
			ExitButton.Dispose();
			ExitButton = null;
		}
	}
}
