using Lanvania.Common;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Lanvania.Mercury
{
    /// <summary>
    /// A store button for one item: its click buys or equips. The item is level locked below its level and bits
    /// locked while the student has fewer booster bits than its price; the locks are read as they are now.
    /// </summary>
    [RequireComponent(typeof(Button))]
    public abstract class uStoreButton : MonoBehaviour
    {
        [Inject] protected IStudentData _studentData;
        [Inject] protected IColors _colors;

        protected int _price;
        protected int _levelReq;
        protected bool _soldOut;

        protected bool _levelLocked
        {
            get { return _studentData.Level < _levelReq; }
        }

        protected bool _boosterBitsLocked
        {
            get { return _studentData.BoosterBits < _price; }
        }

        public virtual bool Purchasable
        {
            get { return !_levelLocked && !_boosterBitsLocked && !_soldOut; }
        }

        public bool SoldOut
        {
            get { return _soldOut; }
        }

        public virtual void Initialize()
        {
            GetComponent<Button>().onClick.AddListener(OnClick);
            _studentData.OnBoosterBitsChanged += UpdateButton;
        }

        public abstract void OnClick();

        protected abstract void UpdateButton();
    }
}
