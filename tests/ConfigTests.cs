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
            Host.Start(prefs);
            Host.Run("tap \"Tree\"");
            Host.Run("tap \"HPConfig\"");
            Host.Run("type input 250");
            Host.Run("tap btnAdd");
            Assert.Contains("\"maxHP\": 250", PlayerPrefs.GetString("ZC2_Config"));

            Host.Start(prefs);
            Host.Run("tap \"Tree\"");
            Host.Run("tap \"HPConfig\"");
            string screen = Host.Run("screen");
            Assert.Contains("input \"250\"", screen);
            Assert.Contains("btnUpdate [button]", screen);

            Host.Run("tap btnReturnToGame");
            Host.Run("wait 8");
            Assert.Equal("PlayerHome", Host.Run("scene").Trim());
        }
        finally { Host.FirstScene = "StartUp"; }
    }

    [Fact]
    public void CheatPanelStaysHiddenWhileCheatsAreOffInTheCode()
    {
        Host.Start(TempPrefs.New());
        Host.Run("tap btnCheat");
        string screen = Host.Run("screen");
        Assert.Contains("btnCheat [button off]", screen);
        Assert.DoesNotContain("btnAdd1Lv", screen);
    }
}
