/*
 * Plays the mouse tutorial through the host with the Load and Do helpers imported from MazelTests,
 * checking the launch node's load state, the instruction's replay and the fruit count. Each test
 * loads the scene afresh and reads the live components with FindObjectOfType.
 */
using Lanvania.Activities.MouseTutorial;
using UnityEngine;
using Xunit;
using static Game.Tests.MazelTests;

namespace Game.Tests
{
    /// <summary>The mouse tutorial played through the host: the reload button, its re-prompt, the pomegranate's dive.</summary>
    public class MouseTutorialTests
    {
        [Fact]
        public void ReloadButtonClickRefillsTheEmptiedBowl()
        {
            Load("MouseTutorial");
            // Three bowl-and-launch rounds empty the bowl, so the fourth bowl click leaves the
            // node unloaded until the reload button is clicked.
            Do("click FruitBowl", "click LaunchNode", "click FruitBowl", "click LaunchNode", "click FruitBowl", "click LaunchNode", "click FruitBowl");
            Assert.False(Object.FindObjectOfType<LaunchNode>().IsLoaded);
            Do("click ReloadButton", "click FruitBowl");
            Assert.True(Object.FindObjectOfType<LaunchNode>().IsLoaded);
            Assert.Equal(2, Object.FindObjectOfType<ClickToLoad>().Count);
        }

        [Fact]
        public void RepromptReplaysTheInstructionUntilTheWin()
        {
            Load("MouseTutorial");
            var game = Object.FindObjectOfType<MouseTutorialGame>();
            // With four fruits needed, three launches don't win, so after a 10.1 second wait the
            // instruction replays; six launches win and it stays silent.
            game.FruitsRequiredToWin = 4;
            Do("click FruitBowl", "click LaunchNode", "click FruitBowl", "click LaunchNode", "click FruitBowl", "click LaunchNode", "wait 10.1");
            Assert.True(game.Instruction.isPlaying);
            Do("click ReloadButton", "click FruitBowl", "click LaunchNode", "click FruitBowl", "click LaunchNode", "click FruitBowl", "click LaunchNode", "wait 10.1");
            Assert.Equal(6, game.TotalFruitCollected);
            Assert.False(game.Instruction.isPlaying);
        }

        [Fact]
        public void DivedPomegranateOverTheBlenderIsCollectedAndOneThatMissesIsRemoved()
        {
            Load("MouseTutorial");
            var game = Object.FindObjectOfType<MouseTutorialGame>();
            // Clicked 1.35 seconds after launch the pomegranate is collected; clicked after only
            // 0.5 seconds it is gone by the end of 13 seconds and the count stays 1.
            Do("click FruitBowl", "click LaunchNode", "wait 1.35", "click Pomegranate(Clone)", "wait 5");
            Assert.Equal(1, game.TotalFruitCollected);
            Do("click FruitBowl", "click LaunchNode", "wait 0.5", "click Pomegranate(Clone)", "wait 13");
            Assert.Null(GameObject.Find("Pomegranate(Clone)"));
            Assert.Equal(1, game.TotalFruitCollected);
        }
    }
}
