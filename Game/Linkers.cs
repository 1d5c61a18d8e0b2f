/*
 * Turns a mouse release on this object's collider into one UI action, chosen by serialized flags
 * set per button in the Inspector. OnMouseUp runs two independent if-else chains. The first
 * handles the social page, replay, return to Menu2 and rating; the second handles reward video,
 * pause, respawn, quit, website, cash purchase, the race and run starters, and the sponsor and
 * promo links. Within a chain only the first true flag acts, so their order decides which one wins
 * if several are set, while one flag from each chain can both act on the same click.
 */
using UnityEngine;

public class Linkers : MonoBehaviour
{
    //Dev
    [SerializeField] private bool fb;
    //Ad
    [SerializeField] private bool repeat;
    [SerializeField] private bool ok;
    [SerializeField] private bool games;
    [SerializeField] private bool rate;
    [SerializeField] private bool quit;
    [SerializeField] private bool website;
    [SerializeField] private bool quitAd;
    [SerializeField] private bool resumepause;
    [SerializeField] private bool respawn;
    //Unused
    [SerializeField] private bool hs;
    //ButtonHandler
    [SerializeField] private bool rewardVideo;
    [SerializeField] private bool bonusVideo;
    [SerializeField] private bool buy;
    //Starters
    [SerializeField] private bool raceStarter;
    [SerializeField] private bool runStarter;
    //Sponsor
    [SerializeField] private bool moreGamesSpon;
    [SerializeField] private bool menuLogoSpon;
    [SerializeField] private bool preloader;
    [SerializeField] private bool inGameLogSpon;
    [SerializeField] private bool androidPromo;
    [SerializeField] private bool gpgs;

	//Is called when the mouse button is released, at the position of a UI, button or whatever.
	void OnMouseUp()
	{
        //Current Dev
        if (fb)
        {
            // If the app package is installed, the page opens through that app's own URL scheme;
            // otherwise the web address is used.
            if (InstallChecker.Instance.Check("com.facebook.katana"))
            {
                Application.OpenURL("fb://page/000000000000000");
            }
            else
            {
                Application.OpenURL("https://www.facebook.com/examplestudio");
            }
        }
        else if (repeat)
        {
            // Time scale and listener volume are global and are not reset by loading a scene, so
            // they are restored to normal before the reload.
            Time.timeScale = 1f;
            AudioListener.volume = 1f;
            // Reloads whichever scene is currently loaded, by its name.
            Application.LoadLevel(Application.loadedLevelName);
		}
		else if (ok)
		{
			Time.timeScale = 1f;
			AudioListener.volume = 1f;
			// Menu2 is loaded by name, so it must be in the build's scene list.
			Application.LoadLevel("Menu2");
		}
		else if (rate)
        {
            // This uses the same installed-app check as the social page, here with the store app's
            // package deciding between the store scheme and the web store page.
            if (InstallChecker.Instance.Check("com.android.vending"))
            {
                Application.OpenURL("market://details?id=com.examplestudio.speedstreettokyo");
            }
            else
            {
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.examplestudio.speedstreettokyo");
            }
        }

        ////////////////////////
        ///////ButtonHandler
        if (rewardVideo)
        {
            Manager.Instance.RewardVideo();
        }
        else if (resumepause)
        {
            Organiser.Instance.TogglePause();
        }
        else if (respawn)
        {
            // Finds the first object tagged Player and sends it RespawnNow by name, which reaches
            // every script on that object that has a method with that name.
            GameObject.FindWithTag("Player").SendMessage("RespawnNow");
        }
        else if (quit)
        {
            Application.Quit();
        }
        else if (website)
        {
            Application.OpenURL("http://bit.ly/websitesst");
        }
        else if (buy)
        {
            Debug.Log("buy");
            Manager.Instance.BuyCash();
        }

        /////////////////////////////////
        ///////StarterButton
        else if (raceStarter)
        {
            // The mode is set before GoToRace is called, so it is already in place when the race
            // is entered.
            Manager.Instance.SetGameMode(2);
            Manager.Instance.GoToRace();
        }
        else if (runStarter)
        {
            Manager.Instance.GoToRun();
        }

        /////////////////////////////////
        ///////Sponsor
        else if (moreGamesSpon)
        {
            // Each sponsor link passes its own numeric id to Analytics before opening its tracked
            // URL, so clicks from different buttons can be told apart.
            Analytics.Instance.SponsorClicked(1);
            Application.OpenURL("http://www.sponsor-games.example/?utm_source=cargames&utm_medium=games&utm_content=more_games_btn&utm_campaign=escape");

        }
        else if (menuLogoSpon)
        {
            Analytics.Instance.SponsorClicked(0);
            Application.OpenURL("http://www.sponsor-games.example/?utm_source=cargames&utm_medium=games&utm_content=menu_logo&utm_campaign=escape");
            
        }
        else if (inGameLogSpon)
        {
            Analytics.Instance.SponsorClicked(3);
            Application.OpenURL("http://www.sponsor-games.example/?utm_source=cargames&utm_medium=games&utm_content=ingame_logo&utm_campaign=escape");
        }
        ///////Android
        else if (androidPromo)
        {
            Analytics.Instance.AndroidClicked();
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.examplestudio.speedstreettokyo");
        }
    }
}
