// The MazelCannon scene: its installer (MazelCannonModule) and one Upgrade object per MazelCannonUpgrade value under
// "Upgrades", each with its button, whose click buys the next rank. The prices, maximum ranks and level requirements
// are the scene's data, as an inspector would hold them.
using Lanvania.Mercury.MazelCannon;
using UnityEngine;
using UnityEngine.UI;
using static Host.Scenes;

namespace Host
{
    public static class MazelCannonScene
    {
        public static void Build()
        {
            new GameObject("SceneContext").AddComponent<MazelCannonModule>();
            var upgrades = Ui("Upgrades", null);
            Upgrade(upgrades, MazelCannonUpgrade.Power, new[] { 50, 100, 200 }, 3, 4);
            Upgrade(upgrades, MazelCannonUpgrade.Aim, new[] { 80, 160 }, 2, 6);
        }

        private static void Upgrade(Transform parent, MazelCannonUpgrade name, int[] prices, int maxranks, int level)
        {
            var upgrade = Ui(name.ToString(), parent, typeof(Image), typeof(Button)).gameObject.AddComponent<Upgrade>();
            upgrade.Name = name;
            upgrade.Prices = prices;
            upgrade.Maxranks = maxranks;
            upgrade.LevelRequirement = level;
            upgrade.GetComponent<Button>().onClick.AddListener(() => upgrade.Buy());
        }
    }
}
