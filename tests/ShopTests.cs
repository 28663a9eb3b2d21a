/*
 * Drives the shop, ad and link buttons through typed commands and checks saved values and printed
 * output. The first test buys items with and without Unibiller approval and restarts to see which
 * purchases were saved. The second sends the game's web requests to a local house-ad server and
 * reads the captured console to see which ads and pages opened.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests : Play
{
    [Fact]
    public void APurchaseAnsweredUnpaidCreditsNothingAndApprovedOnesLand()
    {
        // Unapproved, the purchase credits nothing; each item bought below gets its own approval
        // first.
        Run("click Shop", "click Buy Gold1500");
        Assert.Equal(0, Money);
        Unibiller.ApproveNextPurchase();
        Run("click Buy Gold1500");
        Assert.Equal(1500, Money);
        Run("click Buy NO_ADS");
        Assert.False(Singleton<SaveScore>.Instance.DisableAds);
        Unibiller.ApproveNextPurchase();
        Run("click Buy NO_ADS");
        Unibiller.ApproveNextPurchase();
        Run("click Buy BUY_ALL_BUSSES");

        // Restart keeps the same saved values file, so the 1500 gold, ads off and every bus
        // unlocked must all come back from storage.
        Restart();
        Assert.Equal(1500, Money);
        Assert.True(Singleton<SaveScore>.Instance.DisableAds);
        Assert.All(Singleton<BusTaxiSwitcher>.Instance.CarDataBus, bus => Assert.True(bus.Unlocked));
    }

    [Fact]
    public void AdsAndLinksOpenTheInterstitialTheVideoTheHouseAdAndTheStorePages()
    {
        // Binding port 0 and stopping yields a free port for the house-ad server, and the proxy
        // variable then sends web requests there instead of port 9.
        TcpListener free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        int port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        HttpListener server = HouseAdServer.Program.Start(port);
        Environment.SetEnvironmentVariable("UNITY_WWW_PROXY", "http://127.0.0.1:" + port);
        TextWriter console = Console.Out;
        StringWriter printed = new StringWriter();
        Console.SetOut(printed);
        try
        {
            Run("wait 0.2", "click Show Ad", "click More Games", "click Facebook Page");
            Assert.Contains("AdMob: interstitial shown", printed.ToString());
            Assert.Contains("OpenURL: market://search?q=pub:WelbeVel", printed.ToString());
            Assert.Contains("OpenURL: https://www.facebook.com/WelbeVel", printed.ToString());

            PlayFirstLevel();
            int before = Money;
            // The shown total is 1900 while the saved money rises by 950.
            Assert.Contains("Total Gold: 1900", Run("click Watch Video", "show"));
            Assert.Equal(before + 950, Money);

            RawImage banner = GameObject.Find("House Ad").GetComponent<RawImage>();
            // Polls at most 100 times, 0.02 s apart, until the banner's downloaded texture
            // arrives.
            for (int i = 0; i < 100 && (banner == null || banner.texture == null); i++)
            {
                Run("wait 0.02");
                banner = GameObject.Find("House Ad").GetComponent<RawImage>();
            }
            Assert.NotNull(banner.texture);
            Run("click House Ad", "wait 0.1");
            Assert.Contains("OpenURL: market://details?id=com.example.housead1", printed.ToString());

            // Ads bought off: no interstitial is loaded nor shown at the next start.
            Singleton<SaveScore>.Instance.DisableAds = true;
            Restart();
            // Cleared so ad lines printed before the restart cannot match.
            printed.GetStringBuilder().Clear();
            Run("wait 0.2", "click Show Ad");
            Assert.DoesNotContain("AdMob", printed.ToString());

            // The garage asks for a rating from the second start on.
            Run("click Garage", "click Rate");
            Assert.Contains("OpenURL: market://details?id=com.example.ratedgame", printed.ToString());
        }
        finally
        {
            // Restored even when an assertion fails, so later tests print to the real console and
            // send no requests to the stopped server.
            Console.SetOut(console);
            Environment.SetEnvironmentVariable("UNITY_WWW_PROXY", null);
            server.Stop();
        }
    }
}
