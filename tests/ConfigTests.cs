/*
 * Drives the config editor scene through Host text commands and checks the JSON saved under the
 * "ZC2_Config" PlayerPrefs key, covering a plain value, list entries, nested lists, dictionary
 * rows and leaving the editor for the game. Each editor test sets the static Host.FirstScene
 * before Host.Start and puts "StartUp" back in a finally block, so the setting cannot carry into
 * later tests. The last test starts normally and checks the cheat button.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class ConfigTests
{
    [Fact]
    public void EditedConfigIsSavedComesBackAndFinishGoesOnIntoTheGame()
    {
        string prefs = TempPrefs.New();
        Host.FirstScene = "ConfigScene";
        try
        {
            // On the first run, typing 250 and tapping btnAdd must write the new maxHP straight
            // into the saved JSON.
            Host.Start(prefs);
            Host.Run("tap \"Tree\"");
            Host.Run("tap \"HPConfig\"");
            Host.Run("type input 250");
            Host.Run("tap btnAdd");
            Assert.Contains("\"maxHP\": 250", PlayerPrefs.GetString("ZC2_Config"));

            // Restarting on the same prefs file proves the value was persisted: the field reads
            // back "250", and the add button has become btnUpdate once the entry exists.
            Host.Start(prefs);
            Host.Run("tap \"Tree\"");
            Host.Run("tap \"HPConfig\"");
            string screen = Host.Run("screen");
            Assert.Contains("input \"250\"", screen);
            Assert.Contains("btnUpdate [button]", screen);

            Host.Run("tap btnReturnToGame");
            // The 8 second wait gives the scene change time to finish before the current scene is
            // read.
            Host.Run("wait 8");
            Assert.Equal("PlayerHome", Host.Run("scene").Trim());
        }
        finally { Host.FirstScene = "StartUp"; }
    }

    [Fact]
    public void EntriesOfAConfigListAreSavedWithTheirFields()
    {
        Host.FirstScene = "ConfigScene";
        try
        {
            Host.Start(TempPrefs.New());
            Host.Run("tap \"Tree\"");
            // Entries are added and edited inside the list, but the JSON is only checked after the
            // outer NodeContainer(Clone) btnAdd is tapped.
            Host.Run("tap configPropContainer/\"LimitBuildCfg\"");
            Host.Run("tap \"listLimit\"/btnAdd");
            Host.Run("tap \"listLimit\"/container/#0/btnEdit");
            Host.Run("type \"limitCount\"/input 4");
            Host.Run("tap \"limitCount\"/btnOK");
            Host.Run("tap NodeContainer(Clone)/btnAdd");
            Assert.Contains("\"limitCount\": 4", PlayerPrefs.GetString("ZC2_Config"));

            Host.Run("tap configPropContainer/\"SpawnCfg\"");
            Host.Run("tap \"listSpawnInfo\"/btnAdd");
            Host.Run("tap \"listSpawnInfo\"/container/#0/btnEdit");
            // The spawn entry's editor must also list its dictionary field "dicPercent".
            Assert.Contains("fieldName \"dicPercent\"", Host.Run("screen"));
            Host.Run("type \"totalAmount\"/input 5");
            Host.Run("tap \"totalAmount\"/btnOK");
            Host.Run("tap NodeContainer(Clone)/btnAdd");
            Assert.Contains("\"totalAmount\": 5", PlayerPrefs.GetString("ZC2_Config"));

            Host.Run("tap configPropContainer/\"TutorialCfg\"");
            Host.Run("tap \"listTut\"/btnAdd");
            Host.Run("tap \"listTut\"/container/#0/btnEdit");
            Host.Run("type \"tutID\"/input Harvest");
            // Steps are a list nested inside a tutorial entry, so the inner "String" editor is
            // confirmed before the outer "tutID" one, and then the whole config is saved.
            Host.Run("tap \"tutDescSteps\"/btnAdd");
            Host.Run("tap \"tutDescSteps\"/container/#0/btnEdit");
            Host.Run("type \"String\"/input Chop");
            Host.Run("tap \"String\"/btnOK");
            Host.Run("tap \"tutID\"/btnOK");
            Host.Run("tap NodeContainer(Clone)/btnAdd");
            string json = PlayerPrefs.GetString("ZC2_Config");
            Assert.Contains("\"tutID\": \"Harvest\"", json);
            Assert.Contains("\"Chop\"", json);
        }
        finally { Host.FirstScene = "StartUp"; }
    }

    [Fact]
    public void DictionaryRowsTakeStringKeysAndStayInStepAfterARemove()
    {
        Host.FirstScene = "ConfigScene";
        try
        {
            Host.Start(TempPrefs.New());
            Host.Run("tap \"Tree\"");
            Host.Run("tap configPropContainer/\"MapCfg\"");
            // "many" is not a number, and the assert below expects totalMineCount to stay at 10 in
            // the saved JSON.
            Host.Run("type \"totalMineCount\"/input many");
            Host.Run("tap \"mapProperties\"/btnAdd");
            Host.Run("tap \"mapProperties\"/btnAdd");
            // Two rows are added and row 0 is removed, so the remaining row moves up to #0; its
            // key button must still edit that row, which gives key "radius" with the value 0.0.
            Host.Run("tap \"mapProperties\"/container/#0/btnRemove");
            Host.Run("tap \"mapProperties\"/container/#0/btnKey");
            Host.Run("type \"String\"/input radius");
            Host.Run("tap \"String\"/btnOK");
            Host.Run("tap NodeContainer(Clone)/btnAdd");
            string json = PlayerPrefs.GetString("ZC2_Config");
            Assert.Contains("\"totalMineCount\": 10", json);
            Assert.Contains("\"radius\": 0.0", json);
        }
        finally { Host.FirstScene = "StartUp"; }
    }

    [Fact]
    public void CheatPanelStaysHiddenWhileCheatsAreOffInTheCode()
    {
        Host.Start(TempPrefs.New());
        // With btnCheat shown as off, the tap must not open the panel that holds btnAdd1Lv.
        Host.Run("tap btnCheat");
        string screen = Host.Run("screen");
        Assert.Contains("btnCheat [button off]", screen);
        Assert.DoesNotContain("btnAdd1Lv", screen);
    }
}
