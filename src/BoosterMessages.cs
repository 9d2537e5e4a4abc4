/*
 * Shows booster messages in the injected message box and plays a matching clip on one injected
 * audio source, ducking other audio for the clip's length. On Start the component registers with
 * the pause manager, so pausing the game also pauses and resumes its clip. TimeToGo and
 * ClickLetsGo use fixed text and timings. DisplayMessageAndPlayAudio lets subclasses pass their
 * own text and clip.
 */
using UnityEngine;
using Lanvania.Mercury;
using Zenject;
using Lanvania.Interface;
using Lanvania.Interface.Framework;

public class BoosterMessages : MonoBehaviour, IPauseable
{
	private const string TIME_WARNING_MESSAGE = "Sizzling circuits! It's time to go!";
	private const string LETS_GO_MESSAGE = "Let's go!";

	private const int FILL_TIME = 3;
	private const int DISPLAY_TIME = 5;

	public AudioClip TimeToGoWarning;
	public AudioClip LetsGo;

	[Inject] private IPauseableManager _pauseableManager;
	[Inject] private IMessageBox _messageBox; 
	[Inject("BoosterMessages")]
	private AudioSource _audioSource;

	[Inject] private IDuckingManager _duckingManager;

	public void Start()
	{
		_pauseableManager.Register(this);
	}

	public void TimeToGo()
	{
		_messageBox.ShowMessage(TIME_WARNING_MESSAGE, FILL_TIME, DISPLAY_TIME);
		PlayAudio(TimeToGoWarning);
	}

	public void ClickLetsGo()
	{
		_messageBox.ShowMessage(LETS_GO_MESSAGE, 1, DISPLAY_TIME);
		PlayAudio(LetsGo);
	}

	protected void DisplayMessageAndPlayAudio(string message, AudioClip audioClip)
	{
		// Display time defaults to DISPLAY_TIME seconds but follows the clip when there is one, so
		// a 3.2-second clip keeps the text up for 3.2 seconds.
		float displayTime = DISPLAY_TIME;

		if(audioClip != null)
		{
			displayTime = audioClip.length;
		}
		if(message != null)
		{
			_messageBox.ShowMessage(message, FILL_TIME, displayTime);
		}

		PlayAudio(audioClip);
	}

	protected void PlayAudio(AudioClip clip)
	{
		// A missing clip or source makes this do nothing, so the message still shows without
		// sound.
		if(clip == null || _audioSource == null) return;

		// Stopping before swapping the clip ends whatever was playing, so only the newest message
		// is heard.
		_audioSource.Stop();
		_audioSource.clip = clip;
		_audioSource.Play();
		_duckingManager.DuckingOn(_audioSource, clip.length);
	}

	public void Pause ()
	{
		if(_audioSource != null)
		{
			_audioSource.Pause();
		}
	}

	public void Unpause ()
	{
		if(_audioSource != null)
		{
			_audioSource.UnPause();
		}
	}
}
