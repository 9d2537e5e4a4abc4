using UnityEngine;

namespace Lanvania.Mercury
{
    /// <summary>
    /// A spoken clip and the message shown with it.
    /// </summary>
    public class InstructionData
    {
        public InstructionData(AudioClip clip, string message)
        {
            Clip = clip;
            Message = message;
        }

        public AudioClip Clip { get; private set; }

        public string Message { get; private set; }
    }
}
