/*
 * Drives the Mazel Cannon scene through the host. MazelTests.Load resets prefs and loads a scene
 * with a seeded XP and level, and Do plays scripted clicks. Assertions read Upgrade components and
 * the BoosterBits of the resolved IStudentData.
 */
using System;
using System.Linq;
using Host;
using Lanvania.Interface.Framework;
using Lanvania.Mercury.MazelCannon;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Game.Tests.MazelTests;

namespace Game.Tests
{
    /// <summary>The Mazel Cannon scene as its installer composes it, its upgrades bought through the host.</summary>
    public class MazelCannonTests
    {
        /// <summary>
        /// Looked up on every read, so after a reload it returns the new scene's Upgrade.
        /// </summary>
        private static Upgrade Power
        {
            get { return GameObject.Find("Upgrades/Power").GetComponent<Upgrade>(); }
        }

        [Fact]
        public void TheCannonRewardLoadsItsSceneWithAnUpgradePerValue()
        {
            Load("Effects");
            Frames.InjectionRootBindings().Resolve<IActivityLoader>().GetNextActivity("Game1");
            PlayerLoop.Step();
            Assert.Equal("MazelCannon", SceneManager.GetActiveScene().name);
            // Each MazelCannonUpgrade member must have an Upgrade under Upgrades/ named after it,
            // and that Upgrade must report the same member, in declaration order.
            Assert.Equal(Enum.GetValues(typeof(MazelCannonUpgrade)).Cast<MazelCannonUpgrade>(),
                         Enum.GetNames(typeof(MazelCannonUpgrade)).Select(n => GameObject.Find("Upgrades/" + n).GetComponent<Upgrade>().Name));
            // The next activity is static and outlives the test, so it is put back to Initial.
            Lanvania.Interface.Static.Persistent.NextActivity = "Initial";
        }

        [Fact]
        public void APressBuysTheNextRankAndIsRefusedWithTooFewBitsBelowTheLevelOrAtMaxranks()
        {
            // The XP seeds the bits. 250 minus the 100 left means Power ranks 1 and 2 cost 150
            // together, and the third Power click and the Aim click are refused.
            Load("MazelCannon", "250", "4");
            var studentData = Zenject.CompositionRoot.Container.Resolve<IStudentData>();
            Do("click Upgrades/Power", "click Upgrades/Power", "click Upgrades/Power", "click Upgrades/Aim");
            Assert.Equal(2, Power.Rank);
            Assert.Equal(100, studentData.BoosterBits);
            Assert.Equal(0, GameObject.Find("Upgrades/Aim").GetComponent<Upgrade>().Rank);

            // With 1000 bits the next rank costs 200 and the second click is refused, which leaves
            // rank 3.
            studentData.OverwriteBoosterBitsAndXP(1000, 1000);
            Do("click Upgrades/Power", "click Upgrades/Power");
            Assert.Equal(3, Power.Rank);
            Assert.Equal(800, studentData.BoosterBits);
        }

        [Fact]
        public void RanksBoughtComeBackAfterARestartAndAreNotChargedAgain()
        {
            Load("MazelCannon", "250", "4");
            // Rank 1 costs 50 (250 to 200). After quitting and reloading without Load, the rank is
            // restored while the bits stay at 200.
            Do("click Upgrades/Power");
            Scenes.Quit();
            SceneManager.LoadScene("MazelCannon");
            PlayerLoop.Step();
            Assert.Equal(1, Power.Rank);
            Assert.Equal(200, Zenject.CompositionRoot.Container.Resolve<IStudentData>().BoosterBits);
        }
    }
}
