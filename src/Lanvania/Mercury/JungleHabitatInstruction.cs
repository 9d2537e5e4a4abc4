/*
 * Plays sequences of dialog clips one after another, either paired with on-screen messages or
 * alone. Each public call clears its queue, loads the non-null entries and starts a chain: play
 * the next clip, duck other audio, then schedule a timer. That timer calls back into the queue
 * check, which either plays the next item or runs the stored callback once the queue is empty.
 * Both chains share the one dialog AudioSource and the _pauseable flag.
 */
using Lanvania.Interface.Framework;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Lanvania.Mercury
{
    public class JungleHabitatInstruction: IInstruction
    {
        private IAudioSourceManager _audioSourceManager;
        private IMessageBox _messageBox;
        private ITimerFactory _timerFactory;
        private Lanvania.Interface.Framework.ILogger _logger;
        private Queue<InstructionData> _instructionQueue = new Queue<InstructionData>();
        private Queue<AudioClip> _tutorialAudioClipsQueue = new Queue<AudioClip>();
        private AudioSource _dialogAudioSource;
        private Action _instructionCallback;
        private Action _tutorialAudioCallback;
        /// <summary>
        /// This flag is set only by PlayInstruction but is also read by the tutorial chain, so
        /// tutorial clips play in whichever mode the latest PlayInstruction call chose, or the
        /// default true if none was made.
        /// </summary>
        private bool _pauseable = true;

        public JungleHabitatInstruction(IAudioSourceManager audioSourceManager, IMessageBox messageBox,
            ITimerFactory timerFactory, Lanvania.Interface.Framework.ILogger logger, AudioSource dialogAudioSource)
        {
            _audioSourceManager = audioSourceManager;
            _messageBox = messageBox;
            _timerFactory = timerFactory;
            _logger = logger;
            _dialogAudioSource = dialogAudioSource;
        }

        /// <summary>
        /// The callback is stored before any check, so a call rejected for mismatched lengths still
        /// replaces the callback that an already running chain will invoke when its queue empties.
        /// </summary>
        public void PlayInstruction(AudioClip[] clips, string[] messages, bool pauseable = true, Action callback = null)
        {

            _pauseable = pauseable;
            _instructionCallback = callback;

            if (clips.Length != messages.Length)
            {
                _logger.Error("Number of audio clips doesn't match number of messages for PlayInstruction!");
                return;
            }
            
            // Empty input is logged but not returned from; the queue is emptied, nothing plays and
            // the callback is invoked at once.
            if (clips.Length == 0 && messages.Length == 0)
            {
                _logger.Error("No audio clip or message provided to PlayInstruction");
            }

            _instructionQueue.Clear();
            for (int i = 0; i < clips.Length; i++)
            {
                // A pair is dropped if either side is null: clips a, null, c with messages x, y, z
                // play a with x, then c with z.
                if (clips[i] != null && messages[i] != null)
                {
                    _instructionQueue.Enqueue(new InstructionData(clips[i], messages[i]));
                }
            }

            // With nothing queued, this invokes the callback at once.
            InstructionQueueCallback();
        }

        public void PlayTutorialAudio(AudioClip[] clips, Action callback = null)
        {
            _tutorialAudioCallback = callback;

            if (clips.Length == 0)
            {
                _logger.Error("No audio clips provided to PlayTutorialAudio");
                return;
            }

            _tutorialAudioClipsQueue.Clear();
            for (int i = 0; i < clips.Length; i++)
            {
                // Null clips are skipped, as PlayInstruction skips them.
                if (clips[i] != null)
                {
                    _tutorialAudioClipsQueue.Enqueue(clips[i]);
                }
            }

            TutorialAudioQueueCallback();
        }

        public void DisableTutorialMessage()
        {
             _messageBox.ShowTutorial(false);
        }

        private void PlayInstructionQueue()
        {
            if (_instructionQueue.Count > 0)
            {
                var instructionData = _instructionQueue.Dequeue();
                if (_pauseable)
                {
                    _dialogAudioSource.clip = instructionData.Clip;
                    _dialogAudioSource.Play ();
                }
                else
                {
                    _dialogAudioSource.PlayOneShot(instructionData.Clip);
                }

                _audioSourceManager.DuckingOn();
                _messageBox.ShowMessage(instructionData.Message, instructionData.Clip.length, 1f);

                // The next entry starts one second after the clip ends; a 3.2 second clip
                // schedules the callback 4.2 seconds after it starts.
                _timerFactory.Create(InstructionQueueCallback, instructionData.Clip.length + 1f, false, _pauseable);
            }
        }

        private void InstructionQueueCallback()
        {
            if (_instructionQueue.Count > 0)
            {
                PlayInstructionQueue();
            }
            else if (_instructionCallback != null)
            {
                _instructionCallback();
            }
        }

        private void PlayTutorialAudioQueue()
        {
            // There is no count check here: the only caller runs this after seeing Count above
            // zero, and Dequeue on an empty queue throws.
            var clip = _tutorialAudioClipsQueue.Dequeue();
            if (_pauseable)
            {
                _dialogAudioSource.clip = clip;
                _dialogAudioSource.Play();
            }
            else
            {
                _dialogAudioSource.PlayOneShot(clip);
            }
            _audioSourceManager.DuckingOn();

            // Tutorial clips follow back to back with no extra second, and this timer always gets
            // true where the instruction timer passes _pauseable.
            _timerFactory.Create(TutorialAudioQueueCallback, clip.length, false, true);
        }

        private void TutorialAudioQueueCallback()
        {
            if (_tutorialAudioClipsQueue.Count > 0)
            {
                PlayTutorialAudioQueue();
            }
            else if (_tutorialAudioCallback != null)
            {
                _tutorialAudioCallback();
            }
        }
    }
}
