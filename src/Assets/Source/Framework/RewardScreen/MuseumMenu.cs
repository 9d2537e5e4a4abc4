/*
 * Builds a menu of five reward buttons on one background and unlocks each one when the student's
 * level reaches that reward's level requirement from the reward interceptor. InitializeAudio and
 * InitializeGraphics create the media and wait on each download through the state manager. Show
 * must come after them, because it reads the background and the two narration clips without null
 * checks. Show refreshes locks and labels and restarts the timeout count. It then plays either the
 * new-exhibit narration, with the button unlocked at exactly this level flashing, or the
 * choose-your-reward instruction. Pressing an unlocked button sends two analytics events and
 * raises SelectionMade with its reward.
 */
using System;
using Lanvania.Common;
using Lanvania.Common.Extensions;
using Lanvania.Interface.Event;
using Lanvania.Interface.Factory;
using Lanvania.Interface.Framework;
using Lanvania.Interface.Manager;
using Lanvania.Interface.Media;
using Lanvania.Interface.Sprites;
using Lanvania.Mercury;
using Lanvania.Activities;

namespace Assets.Source.Framework.RewardScreen
{
    /// <summary>
    /// Carries the reward picked on the menu; MuseumMenu creates one for each button press.
    /// </summary>
    public class RewardSelectionEventArgs : EventArgs
    {
        public RewardSelectionEventArgs(RewardSelection selection)
        {
            Selection = selection;
        }

        public RewardSelection Selection {get; private set;}
    }

    public class MuseumMenu
    {
        /// <summary>
        /// Key in each button's Vars that holds its current label, so ConfigureText can dispose the
        /// old label before adding a new one.
        /// </summary>
        private const string TEXT_KEY = "text";

        private IGraphicFactory _graphicFactory;
        private ITextFactory _textFactory;
        private IAudioFactory _audioFactory;
        private IAudioManager _audioManager;
        private IStudentData _studentData;
        /// <summary>
        /// Gives the level requirement for each RewardSelection, which LockButtons and
        /// NewExhibitUnlocked compare with the student's level.
        /// </summary>
        private IRewardInterceptor _rewardInterceptor;
        private IMediaSet _mediaSet;
        /// <summary>
        /// Every download and narration in this class is handed to WaitFor.
        /// </summary>
        private IStateManager _stateManager;
        private IAnalytics _analytics;
        private ITimeOutManager _timeOutManager;
        private ILogger _logger;

        /// <summary>
        /// Root sprite of the menu, null until InitializeGraphics runs; buttons are created as its
        /// children, icons under the buttons and locks under the icons.
        /// </summary>
        private IGraphic _background;

        // Buttons
        private IGraphic _avatarButton;
        private IGraphic _monkeyButton;
        private IGraphic _mazelMineButton;

        // Locks
        private IGraphic _avatarLock;
        private IGraphic _monkeyLock;
        private IGraphic _mazelMineLock;
        /// <summary>
        /// Narration clips from InitializeAudio; each unlocked button subscribes to their Started
        /// and Stopped events so it flashes while either clip plays.
        /// </summary>
        private IAudio _chooseYourReward;
        private IAudio _newExhibitUnlocked;
        /// <summary>
        /// Counts TimedOut events since the last Show, and ButtonClicked reports the count.
        /// </summary>
        private int _timedOutCount;
        /// <summary>
        /// Holds a comma list of unlocked exhibits for the analytics message; it is rebuilt from
        /// the Avatar entry on each Show and starts with a comma when Avatar is locked.
        /// </summary>
        private string _unlockedExhibits;

        // New Buttons
        private IGraphic _smoothieOperatorButton;
        private IGraphic _mazelCannonButton;

        // New Locks
        private IGraphic _smoothieOperatorLock;
        private IGraphic _mazelCannonLock;

        /// <summary>
        /// Stores the dependencies and keeps only the container's MediaSet; no media is created
        /// until the Initialize methods run.
        /// </summary>
        public MuseumMenu(IGraphicFactory graphicFactory, ITextFactory textFactory, IAudioFactory audioFactory, IAudioManager audioManager, IStudentData studentData, IRewardInterceptor rewardInterceptor, GlobalMediaContainer media, IStateManager stateManager, IAnalytics analytics, ITimeOutManager timeOutManager, ILogger logger)
        {
            _graphicFactory = graphicFactory;
            _textFactory = textFactory;
            _audioManager = audioManager;
            _studentData = studentData;
            _rewardInterceptor = rewardInterceptor;
            _mediaSet = media.MediaSet;
            _audioFactory = audioFactory;
            _stateManager = stateManager;
            _analytics = analytics;
            _timeOutManager = timeOutManager;
            _logger = logger;
        }

        /// <summary>
        /// Raised by ButtonClicked with a null sender.
        /// </summary>
        public event EventHandler<RewardSelectionEventArgs> SelectionMade;

        public IGraphic Background
        {
            get { return _background; }
        }

        /// <summary>
        /// Does nothing before InitializeGraphics has created the background.
        /// </summary>
        public void Hide()
        {
            if (_background != null)
            {
                _background.HideOrShowChildWithParent(false);
            }
        }

        public void Show()
        {
            // Unlike Hide, this uses the background without a null check.
            _background.HideOrShowChildWithParent(true);
            // Stops any audio still playing before this menu's own narration starts.
            _audioManager.InterruptAllAudio();
            // LockButtons adds a button's Pressed and flash handlers once, when its lock comes off.
            LockButtons();
            // The count starts again with each Show, and its handler is added only once.
            _timedOutCount = 0;
            // Removing a delegate that was never added does nothing, so the first Show needs no
            // special case.
            _timeOutManager.TimedOut -= CountTimeOut;
            _timeOutManager.TimedOut += CountTimeOut;
            // When a newly unlocked exhibit plays its own narration, the choose-your-reward
            // instruction is skipped, so the two never both play from one Show.
            if (!NewExhibitUnlocked())
            {
                _stateManager.WaitFor(_audioManager.PlayInstruction(_chooseYourReward, false));
            }
        }

        /// <summary>
        /// Handler for the timeout manager's TimedOut event.
        /// </summary>
        private void CountTimeOut(object sender, EventArgs e)
        {
            _timedOutCount++;
        }

        /// <summary>
        /// Reads and writes the background's layer order; InitializeGraphics starts it at 1000.
        /// </summary>
        public int ZIndex
        {
            get { return _background.ZIndex; }
            set { _background.ZIndex = value; }
        }

        public ISprite Parent
        {
            get { return _background.ParentSprite; }
            // The setter does nothing until InitializeGraphics has run, while the getter reads the
            // background directly.
            set
            {
                if (_background != null)
                {
                    _background.ChangeParentTo(value, false);
                }
            }
        }

        /// <summary>
        /// Creates both narration clips from the media set and waits on each download in turn.
        /// </summary>
        public void InitializeAudio()
        {
            _chooseYourReward = _audioFactory.Create(_mediaSet, "ChooseYourReward");
            _stateManager.WaitFor(_chooseYourReward.Download());

            _newExhibitUnlocked = _audioFactory.Create(_mediaSet, "NewExhibitUnlocked");
            _stateManager.WaitFor(_newExhibitUnlocked.Download());
        }

        /// <summary>
        /// Creates a three-level tree for each of five buttons: a shared MuseumMenuButton graphic
        /// under the background, that button's own icon under it, and a lock under the icon, so
        /// hiding a lock leaves the icon showing. Each download is waited on before the next
        /// graphic is created.
        /// </summary>
        public void InitializeGraphics()
        {
            _background = _graphicFactory.Create(_mediaSet, "MuseumMenuBackground");
            _stateManager.WaitFor(_background.Download());
            _background.Location = Point.Origin;
            // Starts the menu high in the layer order; the ZIndex property can change it later.
            _background.ZIndex = 1000;

            // All five buttons use the same button asset and differ only by their icon.
            _avatarButton = _graphicFactory.Create(_mediaSet, "MuseumMenuButton", _background);
            _stateManager.WaitFor(_avatarButton.Download());

            _monkeyButton = _graphicFactory.Create(_mediaSet, "MuseumMenuButton", _background);
            _stateManager.WaitFor(_monkeyButton.Download());

            _smoothieOperatorButton = _graphicFactory.Create(_mediaSet, "MuseumMenuButton", _background);
            _stateManager.WaitFor(_smoothieOperatorButton.Download());

            _mazelCannonButton = _graphicFactory.Create(_mediaSet, "MuseumMenuButton", _background);
            _stateManager.WaitFor(_mazelCannonButton.Download());

            _mazelMineButton = _graphicFactory.Create(_mediaSet, "MuseumMenuButton", _background);
            _stateManager.WaitFor(_mazelMineButton.Download());

            IGraphic avatarIcon = _graphicFactory.Create(_mediaSet, "MuseumMenuAvatarIcon", _avatarButton);
            _stateManager.WaitFor(avatarIcon.Download());

            IGraphic monkeyIcon = _graphicFactory.Create(_mediaSet, "MuseumMenuMonkeyIcon", _monkeyButton);
            _stateManager.WaitFor(monkeyIcon.Download());

            IGraphic smoothieOperatorIcon = _graphicFactory.Create(_mediaSet, "MuseumMenuSmoothieOperatorIcon", _smoothieOperatorButton);
            _stateManager.WaitFor(smoothieOperatorIcon.Download());

            IGraphic mazelCannonIcon = _graphicFactory.Create(_mediaSet, "MuseumMenuMazelCannonIcon", _mazelCannonButton);
            _stateManager.WaitFor(mazelCannonIcon.Download());

            IGraphic mazelIcon = _graphicFactory.Create(_mediaSet, "MuseumMenuMazelIcon", _mazelMineButton);
            _stateManager.WaitFor(mazelIcon.Download());

            _avatarLock = _graphicFactory.Create(_mediaSet, "MuseumMenuLock", avatarIcon);
            _stateManager.WaitFor(_avatarLock.Download());

            _monkeyLock = _graphicFactory.Create(_mediaSet, "MuseumMenuLock", monkeyIcon);
            _stateManager.WaitFor(_monkeyLock.Download());

            _smoothieOperatorLock = _graphicFactory.Create(_mediaSet, "MuseumMenuLock", smoothieOperatorIcon);
            _stateManager.WaitFor(_smoothieOperatorLock.Download());

            _mazelCannonLock = _graphicFactory.Create(_mediaSet, "MuseumMenuLock", mazelCannonIcon);
            _stateManager.WaitFor(_mazelCannonLock.Download());

            _mazelMineLock = _graphicFactory.Create(_mediaSet, "MuseumMenuLock", mazelIcon);
            _stateManager.WaitFor(_mazelMineLock.Download());

            // Avatar 
            _avatarButton.Location = new Point(55, 50);
            // Monkey --
            _monkeyButton.Location = new Point(552, 50);
            // Smoothie Operator ^^
            _smoothieOperatorButton.Location = new Point(300, 50);
            // Mazel Cannon <<
            _mazelCannonButton.Location = new Point(175, 300);
            // Mazel Mine >>
            _mazelMineButton.Location = new Point(425, 300);

            // Each button is scaled to 0.8 after its location is set.
            _avatarButton.Resize(0.8, true);
            _monkeyButton.Resize(0.8, true);
            _smoothieOperatorButton.Resize(0.8, true);
            _mazelCannonButton.Resize(0.8, true);
            _mazelMineButton.Resize(0.8, true);

            // All five icons get the same offset, and all five locks below get the same offset.
            Point iconLocation = new Point(11, 16);
            avatarIcon.Location = iconLocation;
            monkeyIcon.Location = iconLocation;
            smoothieOperatorIcon.Location = iconLocation;
            mazelCannonIcon.Location = iconLocation;
            mazelIcon.Location = iconLocation;

            Point lockLocation = new Point(42, 12);
            _avatarLock.Location = lockLocation;
            _monkeyLock.Location = lockLocation;
            _smoothieOperatorLock.Location = lockLocation;
            _mazelCannonLock.Location = lockLocation;
            _mazelMineLock.Location = lockLocation;
        }

        /// <summary>
        /// Refreshes all five buttons on each Show. A reward unlocks when the student's level is at
        /// or above its requirement. At level 4 with a requirement of 4, the button is enabled, its
        /// lock is hidden and its label becomes Play. At level 3 it gets the label Level 4 instead.
        /// The locked branch only changes the label and leaves the button's enabled state and lock
        /// as they were.
        /// </summary>
        private void LockButtons()
        {
            Color unlockTextColor = new Color(246, 199, 17);
            Point unlockTextLocation = new Point(55, 147);
            
            // Locked labels use their own color and start further left, at x 28 instead of 55.
            Color lockTextColor = new Color(94, 198, 205);
            Point lockTextLocation = new Point(28, 147);
            int fontSize = 37;


            // Avatar
            if (_studentData.Level >= _rewardInterceptor.LevelRequirement(RewardSelection.Avatar))
            {
                // The handlers are added once, while the lock is still on. Unlocked buttons flash
                // whenever either narration plays, so InitializeAudio must run before Show or
                // these handlers fail on null audio.
                if (_avatarLock.Visible)
                {
                    _avatarButton.Pressed += (s, e) => ButtonClicked(RewardSelection.Avatar);
                    FlashOnInstruction(_avatarButton);
                }
                _avatarButton.Enable();
                _avatarLock.Visible = false;
                // This assignment resets the list, so later unlocks append to it.
                _unlockedExhibits = "Avatar";
                ConfigureText("Play", _avatarButton, unlockTextColor, fontSize, unlockTextLocation);
            }
            else
            {
                // ButtonClicked trims the leading comma and space that later entries leave on this
                // empty start.
                _unlockedExhibits = string.Empty;
                // A requirement of 5 gives Level 5, seven characters, which stays in place; Level
                // 10 has eight characters, so ConfigureText moves it 8 to the left.
                ConfigureText("Level " + _rewardInterceptor.LevelRequirement(RewardSelection.Avatar), _avatarButton, lockTextColor, fontSize, lockTextLocation);
            }

            // Monkey
            if (_studentData.Level >= _rewardInterceptor.LevelRequirement(RewardSelection.Game3))
            {
                if (_monkeyLock.Visible)
                {
                    _monkeyButton.Pressed += (s, e) => ButtonClicked(RewardSelection.Game3);
                    FlashOnInstruction(_monkeyButton);
                }
                _monkeyButton.Enable();
                _monkeyLock.Visible = false;
                _unlockedExhibits += ", Jungle";
                ConfigureText("Play", _monkeyButton, unlockTextColor, fontSize, unlockTextLocation);
            }
            else
            {
                ConfigureText("Level " + _rewardInterceptor.LevelRequirement(RewardSelection.Game3), _monkeyButton, lockTextColor, fontSize, lockTextLocation);
            }

            // Booster
            if (_studentData.Level >= _rewardInterceptor.LevelRequirement(RewardSelection.Booster))
            {
                if (_smoothieOperatorLock.Visible)
                {
                    _smoothieOperatorButton.Pressed += (s, e) => ButtonClicked(RewardSelection.Booster);
                    FlashOnInstruction(_smoothieOperatorButton);
                }
                _smoothieOperatorButton.Enable();
                _smoothieOperatorLock.Visible = false;
                _unlockedExhibits += ", smoothieOperator";
                ConfigureText("Play", _smoothieOperatorButton, unlockTextColor, fontSize, unlockTextLocation);
            }
            else
            {
                ConfigureText("Level " + _rewardInterceptor.LevelRequirement(RewardSelection.Booster), _smoothieOperatorButton, lockTextColor, fontSize, lockTextLocation);
            }

            // Game 1
            if (_studentData.Level >= _rewardInterceptor.LevelRequirement(RewardSelection.Game1))
            {
                if (_mazelCannonLock.Visible)
                {
                    _mazelCannonButton.Pressed += (s, e) => ButtonClicked(RewardSelection.Game1);
                    FlashOnInstruction(_mazelCannonButton);
                }
                _mazelCannonButton.Enable();
                _mazelCannonLock.Visible = false;
                _unlockedExhibits += ", mazelCannon";
                ConfigureText("Play", _mazelCannonButton, unlockTextColor, fontSize, unlockTextLocation);
            }
            else
            {
                ConfigureText("Level " + _rewardInterceptor.LevelRequirement(RewardSelection.Game1), _mazelCannonButton, lockTextColor, fontSize, lockTextLocation);
            }

            // Game 2
            if (_studentData.Level >= _rewardInterceptor.LevelRequirement(RewardSelection.Game2))
            {
                if (_mazelMineLock.Visible)
                {
                    _mazelMineButton.Pressed += (s, e) => ButtonClicked(RewardSelection.Game2);
                    FlashOnInstruction(_mazelMineButton);
                }
                _mazelMineButton.Enable();
                _mazelMineLock.Visible = false;
                _unlockedExhibits += ", Coaster";
                ConfigureText("Play", _mazelMineButton, unlockTextColor, fontSize, unlockTextLocation);
            }
            else
            {
                ConfigureText("Level " + _rewardInterceptor.LevelRequirement(RewardSelection.Game2), _mazelMineButton, lockTextColor, fontSize, lockTextLocation);
            }
        }

        /// <summary>
        /// Adds four handlers to the two narration clips and never removes them, so from then on
        /// the graphic flashes while either clip plays. LockButtons calls it once per button, when
        /// that button first unlocks.
        /// </summary>
        private void FlashOnInstruction(IGraphic graphic)
        {
            _chooseYourReward.Started += (s, e) => { graphic.StartFlashing(); };
            _chooseYourReward.Stopped += (s, e) => { graphic.StopFlashing(); };
            
            _newExhibitUnlocked.Started += (s, e) => { graphic.StartFlashing(); };
            _newExhibitUnlocked.Stopped += (s, e) => { graphic.StopFlashing(); };
        }

        private void ConfigureText(string text, ISprite parent, Color color, int fontSize, Point location)
        {
            // Text longer than seven characters moves 8 to the left: Level 12 at (28, 147) lands
            // at (20, 147), while Play and Level 9 stay where they are.
            if (text.Length > 7)
            {
                location -= new Point(8, 0);
            }
            // A later Show replaces the label the button got before.
            if (parent.Vars.ContainsKey(TEXT_KEY))
            {
                ((IText) parent.Vars[TEXT_KEY]).Dispose();
            }
            // The new label is a child of the button and is recorded in Vars before it is styled.
            IText gameText = _textFactory.Create(text, parent);
            parent.Vars[TEXT_KEY] = gameText;
            gameText.SetColor(color);
            gameText.FontSize = fontSize;
            gameText.Location = location;
            gameText.SetLayer(SpriteConstants.UILayer);
        }

        /// <summary>
        /// Sends the timeout count to analytics, then the selection with the unlocked list, then
        /// raises SelectionMade. With only Game3 and Game2 unlocked, the list ", Jungle, Coaster"
        /// is trimmed to "Jungle, Coaster" and the second message reads Selected Game3 from Jungle,
        /// Coaster.
        /// </summary>
        private void ButtonClicked(RewardSelection selection)
        {
            // For example, two timeouts since Show give Made selection after 2 timeouts.
            string msg = "Made selection after " + _timedOutCount + " timeouts";
            _analytics.Event(MuseumRewardsAnalyticsEventCategory.MuseumMenu.ToString(), MuseumRewardsAnalyticsEventAction.MuseumMenuTimer.ToString(), msg);
            _analytics.Event(MuseumRewardsAnalyticsEventCategory.MuseumMenu.ToString(), MuseumRewardsAnalyticsEventAction.MuseumMenuButtonPressed.ToString(), "Selected " + selection + " from " + _unlockedExhibits.TrimStart(',', ' '));
            SelectionMade.RaiseEvent(null, new RewardSelectionEventArgs(selection));
        }

        /// <summary>
        /// Finds the button whose requirement equals the level just reached, then plays the
        /// new-exhibit narration with that button flashing. It returns true when the narration
        /// played, so Show skips the other instruction. The test is equality, not at-or-above, so
        /// only an exhibit unlocked at exactly this level is chosen. With a Game1 requirement of 6,
        /// gaining level 6 flashes the cannon button, while gaining level 7 flashes none unless
        /// another requirement is 7.
        /// </summary>
        private bool NewExhibitUnlocked()
        {
            IGraphic button = null;
            // Without a level gained, no button is chosen and the method returns false.
            if (_studentData.StudentGainedLevel)
            {
                if (_studentData.Level == _rewardInterceptor.LevelRequirement(RewardSelection.Avatar))
                {
                    button = _avatarButton;
                }

                if (_studentData.Level == _rewardInterceptor.LevelRequirement(RewardSelection.Game3))
                {
                    button = _monkeyButton;
                }

                if (_studentData.Level == _rewardInterceptor.LevelRequirement(RewardSelection.Booster))
                {
                    button = _smoothieOperatorButton;
                }

                if (_studentData.Level == _rewardInterceptor.LevelRequirement(RewardSelection.Game1))
                {
                    button = _mazelCannonButton;
                }

                // Later checks overwrite earlier ones, so when requirements coincide the last
                // matching button flashes.
                if (_studentData.Level == _rewardInterceptor.LevelRequirement(RewardSelection.Game2))
                {
                    button = _mazelMineButton;
                }
            }

            if (button != null)
            {
                // Show runs LockButtons first, so this button is already unlocked and its
                // FlashOnInstruction handlers are attached as well.
                button.StartFlashing();
                // This handler stops the button once, in addition to the handlers from
                // FlashOnInstruction, and then removes itself.
                AudioEventHandler stop = null;
                // The variable is declared null first so the lambda can refer to itself when
                // removing itself.
                stop = (sender,args) => { button.StopFlashing(); _newExhibitUnlocked.Stopped -= stop; };
                _newExhibitUnlocked.Stopped += stop;
                _stateManager.WaitFor(_audioManager.PlayInstruction(_newExhibitUnlocked, false));
                return true;
            }

            return false;
        }

    }
}
