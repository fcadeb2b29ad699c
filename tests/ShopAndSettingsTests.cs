/*
 * Drives the shop and settings panels through HostRun: each test seeds prefs with Profile, plays a
 * list of commands, then checks the returned output text and the saved prefs. PlayAndPause and Buy
 * build command sequences that tests concatenate. Saved checks one key in the prefs text. A
 * HostRun can be played again, and a later run sees the prefs the earlier one wrote.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    public class ShopAndSettingsTests
    {
        /// <summary>
        /// Enters the game from the start menu and presses Escape, leaving the pause menu open for
        /// the commands appended after it.
        /// </summary>
        static readonly string[] PlayAndPause = { "wait 1", "click MenuItemScript.ButtonClicked Play Game", "wait 1", "click CarouselUIScript.SelectButtonClicked", "wait 1", "key Escape" };

        /// <summary>
        /// One purchase that succeeds: pick the pack, press purchase, confirm, then dismiss the
        /// success dialog. A refused purchase needs other dialog clicks, so it is written out
        /// inline.
        /// </summary>
        static string[] Buy(string pack) => new[] { "click ShopItemScript.ItemButtonClicked " + pack, "click ShopScript.PurchaseButtonClicked",
            "click DialogScript.OkButtonClicked Confirm Purchase", "click DialogScript.OkButtonClicked Congratulations" };

        /// <summary>
        /// Matches "key": value followed by a comma or whitespace, so a CoinCount of 4999 does not
        /// pass on 49990. Invariant formatting writes 0.4 with a dot, and Regex.Escape keeps that
        /// dot literal.
        /// </summary>
        static void Saved(HostRun run, string key, object value) => Assert.Matches($"\"{key}\": {Regex.Escape(Convert.ToString(value, CultureInfo.InvariantCulture))}[,\\s]", run.Prefs);

        [Fact]
        public void TheShopFromThePauseMenuSellsTwoPacksRefusesOneTooDearAndCloses()
        {
            using var run = new HostRun();
            // Starting from 10999 coins, Turn X3 leaves 7999 and Boost X3 leaves 4999, so each
            // costs 3000. The refusal text "another 1 coins" then implies a price of 5000 for the
            // helicopter pack.
            run.Profile(("HasPlayedBefore", 1), ("CoinCount", 10999), ("PlayerLevel", 5f));
            var output = run.Play(PlayAndPause.Concat(new[] { "click PauseMenuScript.ShowShop", "wait 1" }).Concat(Buy("Turn X3")).Concat(Buy("Boost X3"))
                .Concat(new[] { "click ShopItemScript.ItemButtonClicked Helicopter Ticket X3", "click ShopScript.PurchaseButtonClicked",
                    "click DialogScript.OkButtonClicked Not Enough Coins", "click ShopScript.CloseShopWindow" }).ToArray());

            Assert.Contains("+ [ShopScript] 7999", output);
            Assert.Contains("+ [DialogScript] Start directing the cars the way you want with your new turns", output);
            Assert.Contains("+ [MenuItemScript] 6", output);
            Assert.Contains("+ [ShopScript] 4999", output);
            Assert.Contains("+ [DialogScript] You need another 1 coins to purchase this item. Complete missions to earn more coins", output);
            // Only the text after the close click is searched, so the "-" balance line has to come
            // from closing the shop and not from an earlier step.
            Assert.Contains("- [ShopScript] 4999", output.Split("> click ShopScript.CloseShopWindow")[1]);
            Assert.DoesNotContain("Exception", output);
            Saved(run, "CoinCount", 4999);
            Saved(run, "NumberOfPurchasedTurns", 3);
            Saved(run, "NumberOfPurcasedBoosts", 3);
            Saved(run, "NumberOfPurchasedHelicopterTickets", 0);
        }

        [Fact]
        public void EachPackCostsItsOwnPriceAndAddsItsOwnStockDownToAnExactBalance()
        {
            using var run = new HostRun();
            run.Profile(("HasPlayedBefore", 1), ("CoinCount", 26000));
            // Seven packs at 3000 and the helicopter pack at 5000 spend exactly the 26000 held.
            // That gives the balances below, ending at 0.
            var packs = new[] { "Boost X3", "U Turn X3", "Cross Road X3", "Turn X3", "Overtake X3", "Extend Time X3", "Train Ticket X3", "Helicopter Ticket X3" };
            var output = run.Play(new[] { "wait 1", "click ScrollingMenuPanelScript.ShowStore", "wait 1", "click ShopScript.SwitchToCoinMode", "wait 1",
                "click ShopScript.SwitchToGoldPowerUpMode", "wait 1", "click ShopScript.SwitchToPowerUpMode", "wait 1" }.Concat(packs.SelectMany(Buy)).ToArray());

            // The output echoes each command after "> ". Splitting on the tab clicks puts the text
            // after the coin, gold power-up and power-up tabs in tabs[1] to tabs[3]: Boost X3
            // goes, no item lines appear, then it returns.
            var tabs = output.Split("> click ShopScript.Switch");
            Assert.Contains("- [ShopItemScript] Boost X3", tabs[1]);
            Assert.DoesNotContain("[ShopItemScript]", tabs[2]);
            Assert.Contains("+ [ShopItemScript] Boost X3", tabs[3]);
            var balances = new[] { 23000, 20000, 17000, 14000, 11000, 8000, 5000, 0 };
            // Skip(1) drops the text before the first item click. bought[i] then runs from the
            // i-th pack's click to the next one and must hold that pack's balance.
            var bought = output.Split("> click ShopItemScript.ItemButtonClicked ").Skip(1).ToArray();
            for (int i = 0; i < packs.Length; i++)
                Assert.Contains($"+ [ShopScript] {balances[i]}", bought[i]);
            Assert.DoesNotContain("Exception", output);
            Saved(run, "CoinCount", 0);
            foreach (var stock in new[] { "PurcasedBoosts", "PurchasedTurnArounds", "PurchasedRoadCrosses", "PurchasedTurns", "PurchasedOvertakes", "PurchasedRetrys", "PurchasedTrainTickets", "PurchasedHelicopterTickets" })
                Saved(run, "NumberOf" + stock, 3);
        }

        [Fact]
        public void SettingsAreSavedAndInForceOnTheNextRunAndTheSideOfTheRoadOnlyChangesAtTheStartMenu()
        {
            using var run = new HostRun();
            // Side of road starts at 0 and is set to 1 at the start menu. The later change back to
            // 0 from the pause menu is expected to fail, so 1 must be saved.
            run.Profile(("HasPlayedBefore", 1), ("SideOfRoad", 0), ("QualityLevel", 2), ("GameVolume", 1f));
            var first = run.Play(new[] { "wait 1", "click ScrollingMenuPanelScript.ShowSettings", "set SettingPanelScript.VolumeChanged 0.4",
                "set SettingPanelScript.SetQualityLevel 1", "set SettingPanelScript.SideOfRoadSet 1", "set SettingPanelScript.EndEdit Bob*by",
                "click SettingPanelScript.OkButtonClicked" }.Concat(PlayAndPause).Concat(new[] { "click PauseMenuScript.ShowSettings",
                "set SettingPanelScript.SideOfRoadSet 0", "click SettingPanelScript.OkButtonClicked" }).ToArray());

            Assert.Contains("error: PlayerNameInput cannot be changed now", first);
            Assert.Contains("error: SideOfRoadSlider cannot be changed now", first);
            Assert.DoesNotContain("Exception", first);
            // Checked after both runs, so the values saved by the first run must still hold after
            // a run that only opens and confirms settings.
            void Kept() { Saved(run, "GameVolume", 0.4); Saved(run, "QualityLevel", 1); Saved(run, "SideOfRoad", 1); }
            Kept();
            Assert.DoesNotContain("Bob", run.Prefs);

            var second = run.Play(PlayAndPause.Concat(new[] { "click PauseMenuScript.ShowSettings", "click SettingPanelScript.OkButtonClicked" }).ToArray());
            // The trailing newline rules out longer values such as 0.45.
            Assert.Contains("+ [SettingPanelScript] VolumeSlider: 0.4\n", second);
            Kept();
        }

        [Fact]
        public void MusicOffLocksTheVolumeAndKeepsItsLevelForWhenSoundIsOnAgain()
        {
            using var run = new HostRun();
            run.Profile(("HasPlayedBefore", 1), ("GameVolume", 0.5f));
            var output = run.Play("wait 1", "click ScrollingMenuPanelScript.ShowSettings", "set SettingPanelScript.MusicToggled off",
                "set SettingPanelScript.VolumeChanged 0.8", "click SettingPanelScript.OkButtonClicked");

            Assert.Contains("error: VolumeSlider cannot be changed now", output);
            Saved(run, "GameVolume", 0.5);
            // A new run starts with sound on, at the level kept.
            var next = run.Play("wait 1", "click ScrollingMenuPanelScript.ShowSettings");
            Assert.Contains("+ [SettingPanelScript] MusicToggle: on\n", next);
            Assert.Contains("+ [SettingPanelScript] VolumeSlider: 0.5\n", next);
        }
    }
}
