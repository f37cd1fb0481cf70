/*
 * Opens store pages from the app's bundle identifier: a publisher search for the other-games
 * button, and the app's own page for rating.
 */
using UnityEngine;
using System.Collections.Generic;

public class URLButton : MonoBehaviour {

    string bundle;
    string companyName;

    static Dictionary<string, int> br;


    void Awake() 
    {
        bundle = Application.bundleIdentifier;
    }

    void SetCompanyName()
    {
        // Reads the first 15 characters, so the identifier must be at least that long. A prefix
        // with no matching case leaves companyName as it was, which is null before the first
        // match.
        string bundlePrefix = bundle.Substring(0, 15);

        switch (bundlePrefix)
        {
            case "com.alphaworkco":
                companyName = "Alpha+Works";
                break;
            case "com.bravoworkco":
                companyName = "Bravo+Works";
                break;
            case "com.deltaworkco":
                companyName = "Delta+Works";
                break;
            case "com.gammaworkco":
                companyName = "Gamma+Works";
                break;
            case "com.sigmaworkco":
                companyName = "Sigma+Works";
                break;

        }
    }

	public void FreeGamesBtn() 
    {
        SetCompanyName();
        if (Debug.isDebugBuild)
            Debug.Log(companyName);
        // Looks the company name up again on every click before building the search query.
        Application.OpenURL("market://search?q=pub:" + companyName);
	}

    public void RateUs()
    {
        if (Debug.isDebugBuild)
            Debug.Log(bundle);
        Application.OpenURL("market://details?id=" + bundle);
    }
}
