/*
 * Shows a troubleshooting window with diagnostic text and sends that information to the engine
 * log. Each ShowWindow reads fresh text from ITroubleshootingInfo, and HideWindow hides and
 * disables the buttons. Pressing Send logs the text that is on screen and then disables and grays
 * the button until the next ShowWindow. The state manager's ExceptionCaught event also sends a
 * freshly read copy of the info, even when the window has never been opened. Before any send, text
 * matching the bold-tag pattern is stripped. Dispose detaches the event handlers that the
 * constructor attached.
 */
using System;
using Lanvania.Common;
using Lanvania.Interface.Event;
using Lanvania.Interface.Factory;
using Lanvania.Interface.Framework;
using Lanvania.Interface.Manager;
using Lanvania.Interface.Sprites;

namespace Lanvania.Activities
{
	public class TroubleshootingScreen : IDisposable
	{
		private readonly StateManager _stateManager;
		private readonly ITroubleshootingInfo _troubleshootingInfo;
		private readonly ILogger _logger;
		private readonly ProductConfigurator _configurator;
		private readonly IRectangleSprite _window;
		private readonly IText _troubleshootingText;

		public IButtonSprite ExitButton;
		public IButtonSprite SendButton;

		public TroubleshootingScreen(IRectangleFactory rectangleFactory, IButtonFactory buttonFactory, IGraphicFactory graphicFactory, ITextFactory textFactory,
			GlobalMediaContainer globalMediaContainer, StateManager stateManager, ILogger logger, ProductConfigurator configurator, ITroubleshootingInfo troubleshootingInfo)
		{
			_stateManager = stateManager;
			_logger = logger;
			_configurator = configurator;
			_troubleshootingInfo = troubleshootingInfo;

			_window = rectangleFactory.Create(new Rect(105, 75, 580, 470));
			_window.SetColor(Colors.White);
			_window.ZIndex = 1906;
			_window.Visible = false;

			// Subscribed for the lifetime of the screen; Dispose removes this handler so the state
			// manager no longer calls into a disposed screen.
			_stateManager.ExceptionCaught += OnStateManagerCaughtException;

			ExitButton = buttonFactory.Create(globalMediaContainer.MediaSet, "PauseScreen_exit_icon", null, null, _window);
			ExitButton.ButtonDepressed = graphicFactory.Create(globalMediaContainer.MediaSet, "PauseScreen_exit_icon", ExitButton);
			ExitButton.ButtonDepressed.Resize(0.9);
			ExitButton.ButtonDepressed.Visible = false;
			ExitButton.ButtonDepressed.Location = new Point(1.8, 1.8);
			ExitButton.Location = new Point(540, 0);
			ExitButton.Pressed += HideWindow;
			ExitButton.Visible = false;

			_troubleshootingText = textFactory.Create(_window);
			_troubleshootingText.SetColor(new Color(34, 71, 87));
			_troubleshootingText.Location = new Point(50, 25);
			_troubleshootingText.FontSize = 16;
			_troubleshootingText.FontFamily = FontFamily.Arial;

			// The configurator supplies the image name, which is used for both the normal image
			// and the pressed image at 0.9 scale.
			SendButton = buttonFactory.Create(globalMediaContainer.MediaSet, _configurator.PauseScreenSendButtonName, null, null, _window);
			SendButton.ButtonDepressed = graphicFactory.Create(globalMediaContainer.MediaSet, _configurator.PauseScreenSendButtonName, SendButton);
			SendButton.ButtonDepressed.Resize(0.9);
			SendButton.ButtonDepressed.Visible = false;
			SendButton.ButtonDepressed.Location = new Point(11, 1.5);
			SendButton.Location = new Point(180, 420);
			SendButton.Pressed += SendButtonPressed;
			SendButton.Visible = false;

			_window.SetLayer(SpriteConstants.UILayer);
		}

		private void SendButtonPressed(object sender, PressEventArgs pressEventArgs)
		{
			// Disabling and graying stop repeated sends from the same showing; ShowWindow reverses
			// both.
			SendButton.Disable();
			SendButton.Gray();
			// Sends the text captured when the window was last shown, not a newly read copy.
			SendInfoToEngine(Common.Extensions.HtmlParse.RgxBoldTag.Replace(_troubleshootingText.GetText(), string.Empty));
		}

		private void OnStateManagerCaughtException(object sender, EventArgs args)
		{
			// Reads the info anew instead of using the on-screen text, so it works even if
			// ShowWindow was never called.
			SendInfoToEngine(Common.Extensions.HtmlParse.RgxBoldTag.Replace(GetTroubleshootingInformation(), string.Empty));
		}

		private void SendInfoToEngine(string text)
		{
			// Logged at Error level with a header line to make the block stand out;
			// ForceLogToEngine is used for both the manual and the automatic send.
			_logger.ForceLogToEngine(LogLevel.Error, "\n\n****** Troubleshooting info ******\n" + text);
		}

		public void ShowWindow()
		{
			// Refreshed on every show, so the window reflects the info at the moment it is opened.
			_troubleshootingText.SetText(GetTroubleshootingInformation());
			_window.Visible = true;
			ExitButton.Visible = true;
			ExitButton.Enable();
			SendButton.Visible = true;
			SendButton.Ungray();
			SendButton.Enable();
		}

		private string GetTroubleshootingInformation()
		{
			return _troubleshootingInfo.Info;
		}

		public void HideWindow(object sender, PressEventArgs pressEventArgs)
		{
			_window.Visible = false;
			ExitButton.Visible = false;
			ExitButton.Disable();
			SendButton.Visible = false;
			SendButton.Disable();
		}

		public void Dispose()
		{
			// Each step is guarded, so disposing twice neither unsubscribes twice nor disposes a
			// button twice.
			if (_stateManager != null)
			{
				_stateManager.ExceptionCaught -= OnStateManagerCaughtException;
			}
			if (ExitButton != null)
			{
				ExitButton.Pressed -= HideWindow;
				ExitButton.Dispose();
				ExitButton = null;
			}

			if (SendButton != null)
			{
				SendButton.Pressed -= SendButtonPressed;
				SendButton.Dispose();
				SendButton = null;
			}
		}
	}
}
