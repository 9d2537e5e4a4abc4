/*
 * Builds one JungleHabitatInstruction in its constructor, giving it the dialog audio source, and
 * returns that same instance on every call.
 */
using Lanvania.Interface.Framework;

namespace Lanvania.Mercury
{
    /// <summary>
    /// Gives the habitat's instruction player, speaking on the scene's dialog source.
    /// </summary>
    public class JungleHabitatInstructionFactory : IInstructionFactory
    {
        private readonly IInstruction _instruction;

        public JungleHabitatInstructionFactory(IAudioSourceManager audioSourceManager, IMessageBox messageBox,
            ITimerFactory timerFactory, ILogger logger, IAudioSourceFactory audioSourceFactory)
        {
            _instruction = new JungleHabitatInstruction(audioSourceManager, messageBox, timerFactory, logger,
                audioSourceFactory.Get2DAudioSource(AudioSourceType.Dialog));
        }

        /// <summary>
        /// Every caller gets the same instruction object, so any state it keeps is shared between
        /// them.
        /// </summary>
        public IInstruction GetInstructionPlayer()
        {
            return _instruction;
        }
    }
}
