/*
 * Runs network-dependent features through the Tapsell ad SDK and a message server. A connectivity
 * probe runs every 4 seconds, and each failure shows internetnotfound. The first success while
 * inter is false starts an update check, a message check and an interstitial preload. A rewarded
 * ad is requested on demand and shown as soon as it loads, with btn_addtikwithvideo disabled while
 * pending. The interstitial is shown by addview once ready and the count allows, then reloaded
 * when it finishes. Message checks chain coroutines that query the server with the device
 * identifier.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TapsellSDK;
using UnityEngine.UI;

public class tapseelwork : MonoBehaviour {
    public GameObject internetnotfound;
    public GameObject updateavaibl_panel;
    public bool inter;
    public GameObject msgpanel;
    public GameObject msgallpanel;
    public bool pmsg;
    /// <summary>
    /// The ad handles are static, so every instance shares them and they outlive a scene load.
    /// </summary>
    public static TapsellSDK.TapsellAd ad;
    public Button btn_addtikwithvideo;

    public static TapsellSDK.TapsellAd ad2;
    public bool adready;
    public int nmview;
    public static bool available = false;
    public static TapsellSDK.TapsellNativeBannerAd nativeAd;
    // Use this for initialization
    void Start () {

        // This is a global screen setting and stays in effect after this object is gone.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // Calls chkingnet immediately and then every 4 seconds.
        InvokeRepeating("chkingnet", 0, 4);
        Tapsell.initialize("YOUR_TAPSELL_APP_KEY");
        Tapsell.setPermissionHandlerConfig(1);


    }

    public void starttapsel()
    {
        
    }
   

    public void chkingnet()
    {
        // Each tick starts a new request whether or not the previous one has finished.
        StartCoroutine("internetdare");

    }

   
    IEnumerator internetdare()
    {

        string url = "http://www.google.com";

        WWW www = new WWW(url);
        yield return www;
        // inter makes this setup run once per offline-to-online change; a failure clears it, so
        // the next success repeats the update check, message check and preload.
        if (www.error == null && inter == false)
        {
            starttapsel();
            chkupdateavaible();
            chknetforvideo2();
            inter = true;
            internetnotfound.SetActive(false);
        }
        if (www.error != null)
        {
            inter = false;
            internetnotfound.SetActive(true);

        }



    }

    public void chknetforvideo()
    {
        StartCoroutine("netvideo");
        // The button stays disabled until an ad callback or a failed probe enables it again.
        btn_addtikwithvideo.interactable = false ;
    }
    IEnumerator netvideo()
    {
        msgpanel.SetActive(true);
        string url = "http://www.google.com";

        WWW www = new WWW(url);
        btn_addtikwithvideo.interactable = false;
        yield return www;
        if (www.error == null)
        {
            loadad();
        }
        else
        {
            btn_addtikwithvideo.interactable = true;
        }



    }
    public void loadad()
    {
        requestAd("YOUR_TAPSELL_REWARDED_ZONE_ID", false);
        btn_addtikwithvideo.interactable = false;

        
    }

    void requestAd(string zone, bool cached)
    {
        // The callbacks are passed in order: ad available, no ad, error, then two more unlabeled
        // ones. All but the first enable the button again, and the last, which receives an ad,
        // requests that ad's zone again.
        Tapsell.requestAd(zone, cached,
             (TapsellSDK.TapsellAd result) => { // onAdAvailable
                 btn_addtikwithvideo.interactable = false;
                 ad = result;
                // The rewarded ad is shown as soon as it loads, with no further tap.
                showingad();
            

            }, (string zoneId) => { // onNoAdAvailable
                btn_addtikwithvideo.interactable = true;
            }, (TapsellSDK.TapsellError error) => { // onError
                btn_addtikwithvideo.interactable = true;
            }, (string zoneId) => {
                btn_addtikwithvideo.interactable = true;
            }, (TapsellSDK.TapsellAd result) => {
                requestAd(result.zoneId, false);
                btn_addtikwithvideo.interactable = true;

            });
    }
    public void showingad()
    {
        msgpanel.SetActive(true);
        TapsellSDK.TapsellShowOptions option = new TapsellSDK.TapsellShowOptions();
        option.backDisabled = false;
        option.immersiveMode = false;
        option.rotationMode = TapsellSDK.TapsellShowOptions.ROTATION_UNLOCKED;
        option.showDialog = true;

        Tapsell.showAd(ad, option);
        // Both branches enable the button again, whether or not the ad was completed and rewarded;
        // only the else branch also shows msgpanel.
        Tapsell.setRewardListener((TapsellSDK.TapsellAdFinishedResult result) => {
            if (result.completed && result.rewarded)
            {
                btn_addtikwithvideo.interactable = true;
                
            }
            else
            {
                msgpanel.SetActive(true);
                btn_addtikwithvideo.interactable = true;
            }
        });
    }

    public void chkupdateavaible()
    {
        StartCoroutine("uptavaible");
        StartCoroutine("havemsg");
    }
    IEnumerator uptavaible()
    {

        string url = "http://updates.example/puzzle2.php?stuff=uptavaible";

        WWW www = new WWW(url);
        yield return www;
        // Both strings are compared as versions, part by part; a response like "1.10" against
        // version "1.9" shows the panel, while text that is not a version throws inside the
        // coroutine.
        if (www.error == null && version_of(www.text) > version_of(Application.version))
        {
           
            updateavaibl_panel.SetActive(true);
            
        }



    }

    // Missing parts read as 0, so "2", "2.0" and "2.0.0" are the same version.
    static System.Version version_of(string s)
    {
        // System.Version needs at least major and minor, so a bare "3" becomes "3.0". Missing
        // Build and Revision parse as -1, which the Max calls lift to 0; for example "1.2" comes
        // out as 1.2.0.0.
        System.Version v = new System.Version(s.Contains(".") ? s : s + ".0");
        return new System.Version(v.Major, v.Minor, System.Math.Max(v.Build, 0), System.Math.Max(v.Revision, 0));
    }

    public void chknetforvideo2()
    {
        StartCoroutine("netvideo2");
    }

    IEnumerator netvideo2()
    {
        
        string url = "http://www.google.com";

        WWW www = new WWW(url);
        yield return www;
        if (www.error == null)
        {
            loadad2();
        }
        else
        {
            // A failed probe waits 5 seconds and ends without retrying. The interstitial then
            // loads again only on the next offline-to-online change or after an interstitial
            // finishes.
            yield return new WaitForSeconds(5);
        }



    }
    public void loadad2()
    {
        requestAd2("YOUR_TAPSELL_INTERSTITIAL_ZONE_ID", false);


    }

    void requestAd2(string zone, bool cached)
    {
        Tapsell.requestAd(zone, cached,
             (TapsellSDK.TapsellAd result) => { // onAdAvailable
                 // addview checks only adready; the no-ad and error callbacks leave it as it was.
                 adready = true;
                 ad2 = result;

             }, (string zoneId) => { // onNoAdAvailable
                 
            }, (TapsellSDK.TapsellError error) => { // onError
             
            }, (string zoneId) => {
              
            }, (TapsellSDK.TapsellAd result) => {
                
               

            });
    }
    public void showingad2()
    {
       
        TapsellSDK.TapsellShowOptions option = new TapsellSDK.TapsellShowOptions();
        // Unlike the rewarded ad, back is disabled while the interstitial shows.
        option.backDisabled = true;
        option.immersiveMode = false;
        option.rotationMode = TapsellSDK.TapsellShowOptions.ROTATION_UNLOCKED;
        option.showDialog = true;

        Tapsell.showAd(ad2, option);
        Tapsell.setRewardListener((TapsellSDK.TapsellAdFinishedResult result) => {
            // Any finish, completed or not, starts loading the next interstitial.
            chknetforvideo2();
            if (result.completed && result.rewarded)
            {
                
            }
            else
            {
                
            }
        });
    }

    public void addview()
    {
        // Showing consumes the ad; adready is set again when the reload brings a new one.
        if(adready == true  && nmview >= 3)
        {
            nmview = 0;
            adready = false;
            showingad2();
        }
        else
        {
            // Example: from 0 with an ad ready, calls one to three raise nmview to 3 and the
            // fourth shows the ad and resets it to 0. With no ad ready the count keeps rising, and
            // the first call after one loads shows it.
            nmview += 1;
        }

    }
    IEnumerator havemsg()
    {
        // Every message request identifies the device with SystemInfo.deviceUniqueIdentifier.
        string system = SystemInfo.deviceUniqueIdentifier;

        string url = "http://updates.example/msg2.php?stuff=havemsg&sckey=&system=" + system;

        WWW www = new WWW(url);
        yield return www;
        if (www.error == null)
        {
            // Only an exact "yes" or "no" reply does anything. "yes" shows msgallpanel and fetches
            // the message, and "no" goes on to chkhaveallmsg.
            if (www.text == "yes")
            {
                msgallpanel.SetActive(true);
                StartCoroutine("wtmsg");
            }
            if (www.text == "no")
            {
                StartCoroutine("chkhaveallmsg");
            }
          
        }



    }

    IEnumerator wtmsg()
    {
        string system = SystemInfo.deviceUniqueIdentifier;

        string url = "http://updates.example/msg2.php?stuff=wtmsg&sckey=&system=" + system;

        WWW www = new WWW(url);
        yield return www;
        if (www.error == null)
        {
            // pmsg records that the message was fetched, which isee needs before it reports it as
            // seen.
            pmsg = true;
        }
        else
        {
            // A network error restarts wtmsg at once, repeating until a request succeeds.
            StartCoroutine("wtmsg");
        }
        
    }

    public void isee()
    {
        msgallpanel.SetActive(false);
        // The panel is hidden either way; the seen report goes out only after wtmsg succeeded.
        if (pmsg == true)
        {
            StartCoroutine("iseemsg");

        }
    }

    IEnumerator iseemsg()
    {
        string system = SystemInfo.deviceUniqueIdentifier;

        string url = "http://updates.example/msg2.php?stuff=isee&sckey=&system=" + system;

        WWW www = new WWW(url);
        yield return www;
        if (www.error == null)
        {
           
            
        }



    }

    IEnumerator chkhaveallmsg()
    {
        string system = SystemInfo.deviceUniqueIdentifier;

        string url = "http://updates.example/msg2.php?stuff=haveallmsg&sckey=&system=" + system;

        WWW www = new WWW(url);
        yield return www;
        if (www.error == null)
        {
            if (www.text == "yes")
            {
                StartCoroutine("wtcodemsg");
            }
            if (www.text == "no")
            {
              
            }
          
        }



    }

    IEnumerator wtcodemsg()
    {
        string system = SystemInfo.deviceUniqueIdentifier;

        // mylastcodemsg holds the id of the last message shown, 0 if never stored; the reply is an
        // id or "no".
        string url = "http://updates.example/msg2.php?stuff=codemsg&sckey=&system=" + system + "&uid=" + PlayerPrefs.GetInt("mylastcodemsg");

        WWW www = new WWW(url);
        yield return www;
        if (www.error == null)
        {

            // Example: with id 5 stored, a reply of "7" fetches message 7, while "5" or "no" does
            // nothing.
            if (www.text != "no" && int.Parse(www.text) > PlayerPrefs.GetInt("mylastcodemsg"))
            {
                StartCoroutine(wtallmsg(www.text));

            }


        }



    }
    IEnumerator wtallmsg(string code)
    {
        string system = SystemInfo.deviceUniqueIdentifier;

        string url = "http://updates.example/msg2.php?stuff=wtallmsg&uid=" + code + "&sckey=&system=" + system;

        WWW www = new WWW(url);
        yield return www;
        if (www.error == null)
        {
            msgallpanel.SetActive(true);
            // The id is stored only after the fetch succeeds, so a failed fetch is tried again on
            // a later check.
            PlayerPrefs.SetInt("mylastcodemsg", int.Parse(code));
        }



    }


}
