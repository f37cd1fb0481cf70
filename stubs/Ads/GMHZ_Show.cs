// Stand-in for the ad SDK's interstitial caller: no network; it records and prints each
// interstitial that the game asks to show.
using System;

public class GMHZ_Show
{
    public static readonly GMHZ_Show Instance = new GMHZ_Show();

    public int interstitialsShown;

    public void ShowNow()
    {
        interstitialsShown++;
        Console.WriteLine("[ad] interstitial shown");
    }
}
