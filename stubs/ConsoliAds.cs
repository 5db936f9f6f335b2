// Stand-in for the ConsoliAds ads service: it records what was asked for, shows nothing and grants nothing.
using System.Collections.Generic;

namespace ConsoliSchema { }

public class ConsoliAds
{
    public static ConsoliAds Instance = new ConsoliAds();
    public readonly List<int> interstitialsAsked = new List<int>();
    public bool bannerHidden;

    public void ShowInterstitial(int scene)
    {
        interstitialsAsked.Add(scene);
    }

    public void HideBanner()
    {
        bannerHidden = true;
    }
}
