/*
 * Drives the game through Host's text commands and checks the screen dumps it returns. The areas
 * covered are daily missions, achievement tiers, tutorials, settings, language and scene music.
 * Each test starts Host on a new prefs path from TempPrefs, so it begins as a player's first
 * start. Quitting and starting again on the same path continues that save, which is how the
 * restart tests check what persists. Run joins the output of several commands, and Row cuts one
 * list row out of a dump. StartOnWorldMap and StandNextTo put the player where a test needs them.
 */
using System.IO;
using Xunit;

// Missions, achievements, tutorials, settings, language and music, driven through the host's typed commands.
public class MetaTests
{
    /// <summary>
    /// Runs the commands in order and returns their output concatenated, so a trailing "screen"
    /// command leaves its dump at the end of the string; with no commands the result is empty.
    /// </summary>
    static string Run(params string[] commands)
    {
        string output = string.Empty;
        foreach (string c in commands)
            output += Host.Run(c);
        return output;
    }

    /// <summary>The screen text from the row showing that description up to the next row.</summary>
    static string Row(string screen, string desc)
    {
        // The cut runs from this row's Desc label to the next "Row(Clone)" marker after it, or to
        // the end of the dump for the last row, so a row's asserts cannot match text from a
        // neighbouring row.
        int at = screen.IndexOf("Desc \"" + desc + "\"");
        Assert.True(at >= 0, desc + " not on screen");
        int next = screen.IndexOf("Row(Clone)", at);
        return next < 0 ? screen.Substring(at) : screen.Substring(at, next - at);
    }

    /// <summary>A second start, which goes to the world map (its HUD holds the settings button).</summary>
    static string StartOnWorldMap()
    {
        string prefs = TempPrefs.New();
        Host.Start(prefs);
        Host.Run("quit");
        // The first start on a new prefs file lands at home; quit saves, and this second start on
        // the same file opens on the world map.
        Host.Start(prefs);
        return prefs;
    }

    /// <summary>Setup: the player put beside the first land object of that kind.</summary>
    static void StandNextTo(CydaFen.ObjID id, float dx)
    {
        // Takes the first object of that kind in the land list and places the player dx along x
        // from it; if none exists, the player stays where it was.
        foreach (LandObj lo in LandView.Ins.GetListLandObj())
            if (lo.baseSave.objID == id)
            {
                LandCrl.Ins.mainCharTF.position = lo.landObjCrl.transform.position + new UnityEngine.Vector3(dx, 0f, 0f);
                return;
            }
    }

    static void DrinkTenWaters()
    {
        // Ten bottles go in, the cell at itemContainer/#1 is selected, and btnUse is tapped once
        // per bottle.
        InventoryCrl.Ins.AddToInventory(GameUtil.Ins.CreateEmptyBS(CydaFen.ObjID.WaterBottle), 10);
        Run("tap btnInventory", "tap itemContainer/#1");
        for (int i = 0; i < 10; i++)
            Host.Run("tap btnUse");
        Run("tap BasicView/btnClose");
    }

    [Fact]
    public void DrinkingTenWatersCompletesTheDailyMissionWhoseClaimGivesItsItems()
    {
        Host.Start(TempPrefs.New());
        DrinkTenWaters();
        string screen = Run("tap btnAchievement", "tap Missions", "screen");
        // Once the ten drinks are counted, the achievement view carries its notification marker.
        Assert.Contains("Notification <Notification>", screen);
        string row = Row(screen, "Drinking water");
        // Progress is written as rich text, with the current count before the grey "/target" part.
        Assert.Contains(">10</color><color=#767676FF>/10</color>", row);
        Assert.Contains("btnClaim [button]", row);

        // The claim button is addressed through the row named by the mission's description inside
        // MissionPage's ItemContainer.
        Run("tap MissionPage/ItemContainer/\"Drinking water\"/btnClaim");
        row = Row(Host.Run("screen"), "Drinking water");
        Assert.Contains("Complete <Complete>", row);
        Assert.DoesNotContain("btnClaim", row);
        screen = Run("tap AchievementView/btnClose", "tap btnInventory", "screen");
        // The claimed reward is five pine logs and five limestone, read from the inventory dump
        // where each icon is followed by its amount.
        Assert.Contains("Icon <PineLog>\n          Amount \"5\"", screen);
        Assert.Contains("Icon <LimeStone>\n          Amount \"5\"", screen);
    }

    [Fact]
    public void AClaimedMissionIsOfferedAgainOnANewDay()
    {
        string prefs = TempPrefs.New();
        Host.Start(prefs);
        DrinkTenWaters();
        Run("tap btnAchievement", "tap Missions", "tap MissionPage/ItemContainer/\"Drinking water\"/btnClaim");
        // The mission was taken yesterday: the next boot retakes it.
        MissionSave save = PlayerSave.Ins.GetPlayerMission(CydaFen.MissionID.DrinkingWater);
        // Moving the stored take day back by one makes the save look as if the mission was taken
        // yesterday, so the next boot treats it as a new day.
        save.takeDay.Set(save.GetTakeDay() - 1);
        Run("quit");

        Host.Start(prefs);
        // This second start opens the world map, so btnEnter and six seconds of loading bring the
        // player home before the missions are read.
        string row = Row(Run("tap btnEnter", "wait 6", "tap btnAchievement", "tap Missions", "screen"), "Drinking water");
        Assert.Contains(">0</color><color=#767676FF>/10</color>", row);
        Assert.DoesNotContain("Complete", row);
        // On the new day, progress is back at 0/10 and the claim button is shown but disabled.
        Assert.Contains("btnClaim [button off]", row);
    }

    [Fact]
    public void AReachedAchievementTierIsClaimedForCoinsAndAStar()
    {
        Host.Start(TempPrefs.New());
        // The achievement's count is raised directly in the save, reaching the first tier's target
        // of 10 without playing.
        PlayerSave.Ins.GetPlayerAchievement(CydaFen.AchievementID.UseAnyFood).IncreaseCount(10);
        string screen = Run("tap btnAchievement", "screen");
        string row = Row(screen, "Consume any food");
        Assert.Contains(">10</color><color=#767676FF>/10</color>", row);
        // The row's Amount is the coin reward of the tier being shown.
        Assert.Contains("Amount \"10\"", row);
        Assert.Contains("btnClaim [button]", row);

        Run("tap AchievementPage/ItemContainer/\"Consume any food\"/btnClaim");
        row = Row(Host.Run("screen"), "Consume any food");
        // The next tier: 10 of 50 for 50 coins, one star lit.
        Assert.Contains(">10</color><color=#767676FF>/50</color>", row);
        Assert.Contains("Amount \"50\"", row);
        Assert.Contains("btnClaim [button off]", row);
        // Exactly one lit star marks one claimed tier.
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(row, "On <On>"));
        // The result is 19 coins: the 9 a first start holds plus the 10 just claimed.
        Assert.Contains("coinAmount \"19\"", Run("tap AchievementView/btnClose", "tap btnInventory", "screen"));
    }

    [Fact]
    public void ClaimingEveryTierLeavesTheAchievementComplete()
    {
        Host.Start(TempPrefs.New());
        // A count of 100 reaches every tier at once, so each of the three claims below succeeds in
        // turn.
        PlayerSave.Ins.GetPlayerAchievement(CydaFen.AchievementID.UseAnyFood).IncreaseCount(100);
        Run("tap btnAchievement");
        for (int i = 0; i < 3; i++)
            Run("tap AchievementPage/ItemContainer/\"Consume any food\"/btnClaim");
        string row = Row(Host.Run("screen"), "Consume any food");
        Assert.Contains(">100</color><color=#767676FF>/100</color>", row);
        Assert.Contains("Complete <Complete>", row);
        Assert.DoesNotContain("btnClaim", row);
        Assert.DoesNotContain("Amount", row);
        // After the final tier, all three stars are lit and the reward amount is gone from the
        // row.
        Assert.Equal(3, System.Text.RegularExpressions.Regex.Matches(row, "On <On>").Count);
        // The result is 169 coins: 9 at the start plus 10 and 50 for the first two tiers, which
        // leaves 100 for the last.
        Assert.Contains("coinAmount \"169\"", Run("tap AchievementView/btnClose", "tap btnInventory", "screen"));
    }

    [Fact]
    public void ANewPlayerSeesTheFirstTutorialNearARockAndNotAgainAfterClosingIt()
    {
        string prefs = TempPrefs.New();
        Host.Start(prefs);
        // Standing one unit from a rock triggers the first tutorial for a new player.
        StandNextTo(CydaFen.ObjID.Rock, 1f);
        string screen = Run("wait 1", "screen");
        Assert.Contains("tutName \"Harvesting Resource\"", screen);
        // The dialog's close button starts disabled and is enabled after the further five-second
        // wait.
        Assert.Contains("btnClose [button off]", screen);
        Assert.Contains("btnClose [button]", Run("wait 5", "screen"));
        Run("tap DialogTutorial(Clone)/btnClose");
        // After three more seconds, the closed dialog is no longer on screen.
        Assert.DoesNotContain("DialogTutorial", Run("wait 3", "screen"));
        Run("quit");

        Host.Start(prefs);
        Run("tap btnEnter", "wait 6");
        // After the restart, the player stands by a rock again, and the dialog must not reappear
        // because the save remembers it was closed.
        StandNextTo(CydaFen.ObjID.Rock, 1f);
        Assert.DoesNotContain("DialogTutorial", Run("wait 3", "screen"));
    }

    [Fact]
    public void SettingsSurviveARestartAndMuteTheSound()
    {
        string prefs = StartOnWorldMap();
        Assert.Contains("sound music: worldMapAmbient\n", Host.StartOutput);
        // The three toggles are switched off and sensitivity is set to 2 before OK saves
        // everything; quit then writes the save.
        Run("tap btnSettings", "tap soundToggle", "tap musicToggle", "tap graphicToggle", "set sliderSensitive 2", "tap btnOK", "quit");

        Host.Start(prefs);
        // The saved mute already applies to the music started by the next boot, as the start
        // output shows.
        Assert.Contains("sound music: worldMapAmbient (muted)", Host.StartOutput);
        string output = Run("tap btnSettings", "screen");
        Assert.Contains("sound sound: clickSound (muted)", output);
        Assert.Contains("soundToggle [ ]", output);
        Assert.Contains("musicToggle [ ]", output);
        Assert.Contains("graphicToggle [ ]", output);
        // The sensitivity label shows the slider value with an "x", so 2 reads "2x".
        Assert.Contains("sensitvePerc \"2x\"", output);
    }

    [Fact]
    public void CancelKeepsTheOldSettingsAndConnectNeedsASignedInPlayer()
    {
        StartOnWorldMap();
        Run("tap btnSettings", "tap soundToggle", "tap btnCancel");
        // Cancel discards the toggled sound setting, so the save still reports sound as not muted.
        Assert.False(PlayerSave.Ins.GetIsMuteSound());
        string output = Run("tap btnSettings", "tap btnSaveData", "screen");
        // Without a signed-in player, tapping connect shows the notice, and the button stays
        // enabled with the text "connect".
        Assert.Contains("txtNotice \"Can not connect to Google Play Games\"", output);
        Assert.Contains("btnSaveData [button]\n        Text \"connect\"", output);

        // The signed-in flag is set only for this block, and the finally block clears it again
        // whether or not the assert passes.
        Gley.GameServices.GameServicesSignIn.SetSignedInForTest(true);
        try
        {
            Assert.Contains("btnSaveData [button off]\n        Text \"connected\"", Run("tap btnSaveData", "screen"));
        }
        finally { Gley.GameServices.GameServicesSignIn.SetSignedInForTest(false); }
    }

    [Fact]
    public void ALanguageSwitchChangesTheScreensTexts()
    {
        StartOnWorldMap();
        Assert.Contains("Location \"Home\"", Host.Run("screen"));
        // The language is picked in the dropdown and applied with OK; the one-second wait lets the
        // screen texts update before they are read.
        Run("tap btnSettings", "set languageDropDown Vietnamese", "tap btnOK", "wait 1");
        Assert.Contains("Location \"Nh\u00e0\"", Host.Run("screen"));
        // Tapping a location opens its info view, whose prop name is translated as well.
        Assert.Contains("propName \"G\u1ed7\"", Run("tap CountrySide", "screen"));
        Run("tap MapInfoView(Clone)/btnClose");
        // Switching back to English restores the original location name.
        Run("tap btnSettings", "set languageDropDown English", "tap btnOK", "wait 1");
        Assert.Contains("Location \"Home\"", Host.Run("screen"));
    }

    [Fact]
    public void TheMusicFollowsTheSceneAndTheShop()
    {
        Host.Start(TempPrefs.New());
        // A first start at home plays the windy ambience.
        Assert.Contains("sound music: windyAmbient", Host.StartOutput);
        Assert.Contains("sound music: worldMapAmbient", Run("tap btnWorldMap", "wait 6"));
        // Entering home again from the world map returns to the windy ambience once the world
        // map's tutorial is closed.
        Assert.Contains("sound music: windyAmbient", Run("tap DialogTutorial(Clone)/btnClose", "tap btnEnter", "wait 6"));
        // Opening the shop switches to the shop music, and closing it returns to the scene's
        // music.
        Assert.Contains("sound music: shopAmbient", Run("tap btnShop", "wait 3"));
        Assert.Contains("sound music: windyAmbient", Run("tap StoreView/btnClose", "wait 3"));
    }

    [Fact]
    public void TheMeleeTutorialShowsNearAZombieInALocation()
    {
        StartOnWorldMap();
        // Running to CountrySide is given 200 seconds to arrive before btnEnter loads the
        // location.
        Run("tap CountrySide", "tap btnRun", "wait 200", "tap btnEnter", "wait 3");
        Assert.Equal("CountrySide", Host.Run("scene").Trim());
        // A distance of 1.5 units from the zombie is close enough to show the melee tutorial,
        // which can be closed at once.
        StandNextTo(CydaFen.ObjID.Walker, 1.5f);
        string screen = Run("wait 1", "screen");
        Assert.Contains("tutName \"Melee Combat\"", screen);
        Assert.Contains("btnClose [button]", screen);
    }
}
