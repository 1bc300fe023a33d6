/*
 * Starts the game host on a prefs path and checks where it boots: home with the starting inventory
 * first, the world map with the same save on a restart, and the retry dialog when the network or
 * time request fails. Host.Offline, the default HTTP proxy and BootTimeout are static, so tests
 * that change them restore them in finally.
 */
using System.IO;
using Xunit;

public class BootTests
{
    [Fact]
    public void FirstStartReachesHomeAndSecondStartTheWorldMapWithTheSameSave()
    {
        string prefs = TempPrefs.New();
        Host.Offline = false;
        Host.Start(prefs);
        Assert.Equal("PlayerHome", Host.Run("scene").Trim());
        Host.Run("tap btnInventory");
        string screen = Host.Run("screen");
        Assert.Contains("coinAmount \"9\"", screen);
        Assert.Contains("hungerValue \"100\"", screen);
        Assert.Contains("Icon <SurvivorGiftBox>", screen);
        string save = Host.Run("save");
        Assert.Contains("\"version\": 2", save);
        Host.Run("quit");

        // Same prefs path as the first start, so the saved game is loaded and the boot goes to
        // WorldMap instead of home.
        Host.Start(prefs);
        Assert.Equal("WorldMap", Host.Run("scene").Trim());
        Assert.Contains("SurvivorGiftBox", Host.Run("save"));
    }

    [Fact]
    public void OfflineStartShowsTheRetryDialog()
    {
        Host.Offline = true;
        try
        {
            Host.Start(TempPrefs.New());
            string screen = Host.Run("screen");
            Assert.Contains("DialogConfirm", screen);
            Assert.Equal("StartUp", Host.Run("scene").Trim());
        }
        finally { Host.Offline = false; }
    }

    [Fact]
    public void FailedTimeRequestShowsTheRetryDialogAndRetryBoots()
    {
        string proxy = UnityEngine.LocalServices.Start();
        float timeout = Host.BootTimeout;
        // Routes requests through a proxy at loopback port 1 so they fail; the proxy returned by
        // LocalServices.Start is restored before btnYes retries.
        System.Net.Http.HttpClient.DefaultProxy = new System.Net.WebProxy("http://127.0.0.1:1/");
        Host.BootTimeout = 5;
        try
        {
            Host.Start(TempPrefs.New());
            Assert.Contains("DialogConfirm", Host.Run("screen"));
        }
        finally
        {
            System.Net.Http.HttpClient.DefaultProxy = new System.Net.WebProxy(proxy);
            Host.BootTimeout = timeout;
        }
        Host.Run("tap btnYes");
        Host.Run("wait 10");
        Assert.Equal("PlayerHome", Host.Run("scene").Trim());
    }
}
