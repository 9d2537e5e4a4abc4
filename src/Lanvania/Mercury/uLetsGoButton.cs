using System;
using Lanvania.Common.Extensions;
using Zenject;

namespace Lanvania.Mercury
{
    /// <summary>
    /// The nav button that ends the customization: its click raises OnLetsGo and plays the booster's "Let's go!".
    /// When the reward time is nearly up it blinks and the booster says it is time to go.
    /// </summary>
    public class uLetsGoButton : uNavMenuButton, ILetsGoButton
    {
        [Inject] private BoosterMessages _boosterMessages;
        [Inject] private IRewardGameTimer _timer;

        public event Action OnLetsGo;

        public override void Start()
        {
            base.Start();
            _button.onClick.AddListener(LetsGo);
            _timer.Warning += TimeWarning;
        }

        private void LetsGo()
        {
            _boosterMessages.ClickLetsGo();
            OnLetsGo.RaiseAction();
        }

        private void TimeWarning()
        {
            Blink();
            _boosterMessages.TimeToGo();
        }
    }
}
