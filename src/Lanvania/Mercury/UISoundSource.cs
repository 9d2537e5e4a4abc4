/*
 * Plays a UI click from the required AudioSource. The clip is assigned after injection, so
 * PlaySound relies on ManualInjection having run.
 */
using UnityEngine;
using Zenject;

namespace Lanvania.Mercury
{
	[RequireComponent(typeof(AudioSource))]
	public class UISoundSource : MonoBehaviour, IUISoundSource
	{
		public AudioClip UIClick;

		private AudioSource _audioSource;

		[PostInject]
		public void ManualInjection()
		{
			_audioSource = GetComponent<AudioSource>();
			_audioSource.clip = UIClick;
		}

		public void PlaySound()
		{
			_audioSource.Play();
		}
	}
}
