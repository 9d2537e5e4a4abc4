using UnityEngine;
using UnityEngine.UI;

namespace Lanvania.Mercury
{
    /// <summary>
    /// A box whose Text child writes a message out letter by letter, then keeps it up a while; the box is hidden when
    /// the message is gone.
    /// </summary>
    public class uMessageBox : MonoBehaviour, IMessageBox
    {
        private Text _text;
        private string _message;
        private float _fillTime;
        private float _displayTime;
        private float _elapsed;

        public void ShowMessage(string message, float fillTime, float displayTime)
        {
            _text = GetComponentInChildren<Text>(true);
            _text.gameObject.SetActive(true);
            _message = message;
            _fillTime = fillTime;
            _displayTime = displayTime;
            _elapsed = 0f;
            _text.text = "";
        }

        public void ShowTutorial(bool show)
        {
            _text = GetComponentInChildren<Text>(true);
            _text.gameObject.SetActive(show);
            if (!show) _message = null;
        }

        public void Update()
        {
            if (_message == null) return;
            _elapsed += Time.deltaTime;
            if (_elapsed >= _fillTime + _displayTime)
            {
                _message = null;
                _text.gameObject.SetActive(false);
                return;
            }
            int letters = _fillTime > 0f ? Mathf.Min(_message.Length, (int)(_message.Length * _elapsed / _fillTime)) : _message.Length;
            _text.text = _message.Substring(0, letters);
        }
    }
}
