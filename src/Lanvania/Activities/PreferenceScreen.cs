/*
 * A window listing a fixed set of preference keys with their current values. The list is rebuilt
 * into one text block on every Show, so changes made while the window was hidden appear.
 */
using System.Linq;
using Lanvania.Common;
using Lanvania.Interface.Factory;
using Lanvania.Interface.Framework;
using Lanvania.Interface.UI;

namespace Lanvania.Activities
{
    /// <summary>
    /// Lists the given preferences with their values, read each time it is shown; its exit button hides it.
    /// </summary>
    public class PreferenceScreen : ScreenWindow, IPreferenceScreen
    {
        /// <summary>
        /// The order here is the order of the lines on screen, one "key: value" line each.
        /// </summary>
        public static readonly string[] Shown = { "EngineAddress", "CloudSiteCode", "EnableHttps", "CachingMode", "DebugLogging" };
        private readonly IPreferences _preferences;
        private readonly Interface.Sprites.IText _text;

        public PreferenceScreen(IPreferences preferences, IRectangleFactory rectangleFactory, ITextFactory textFactory, IButtonFactory buttonFactory,
                                GlobalMediaContainer globalMediaContainer)
            : base(rectangleFactory, "PreferenceScreen", new Rect(105, 75, 580, 470), Colors.White, 1907)
        {
            _preferences = preferences;
            _text = textFactory.Create(string.Empty, Window);
            _text.Location = new Point(50, 25);
            var exit = buttonFactory.Create(globalMediaContainer.MediaSet, "PauseScreen_exit_icon", null, null, Window);
            exit.Location = new Point(540, 0);
            // The exit button only hides the window; nothing is saved or reloaded.
            exit.Pressed += (sender, e) => Hide();
        }

        public override void Show()
        {
            // The text is refreshed before the base Show displays the window.
            _text.SetText(string.Join("\n", Shown.Select(key => key + ": " + _preferences.GetString(key))));
            base.Show();
        }
    }
}
