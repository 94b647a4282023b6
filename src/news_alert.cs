/*
 * Asks a web endpoint at Start whether there is a news item and shows an alert button when one
 * applies. The request carries keyc and the device identifier. A reply of "no" does nothing, and a
 * network error retries after two seconds. Any other reply is split into fields, and its id is
 * compared with the "nmnewsalert" value last saved by open_panel_news to decide whether to show
 * the unread badge. The remaining methods open external pages, the Android ones through an
 * ACTION_VIEW intent bound to one app package.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class news_alert : MonoBehaviour
{
    public GameObject btn_alert_news;
    public GameObject panel_news;
    public GameObject btn_link;
    public Text txt;
    public Text txt_nm_alert;
    public int nmalert;
    /// <summary>
    /// Sent as the sckey query parameter; its value is set outside this class.
    /// </summary>
    public string keyc;
    /// <summary>
    /// Opened by open_url. It is replaced only by a reply field that is_web_link accepts.
    /// </summary>
    public string link = "http://www.gamehub.example";
    void Start()
    {
        chk_msg();
    }
    public void chk_msg()
    {
        StartCoroutine(havemsg());
    }
    IEnumerator havemsg()
    {
        string system = SystemInfo.deviceUniqueIdentifier;
        string url = "http://gamehub.example/news.php?stuff=havenews&sckey=" + keyc + "&system=" + system;
        UnityWebRequest www = new UnityWebRequest(url);
        www.downloadHandler = new DownloadHandlerBuffer();
        // Yielding here suspends the coroutine until the response or an error arrives.
        yield return www.SendWebRequest();

        if (www.error == null)
        {
            if (www.downloadHandler.text == "no")
            {
                //no message
            }
            else
            {
                //have message
                // The reply is split on '*' as id*text*link*app id. Fewer than four fields throws
                // an index error.
                string[] fields = www.downloadHandler.text.Split("*"[0]);
                int id;
                if (int.TryParse(fields[0], out id))
                {
                    // An item whose fourth field equals this app's identifier is skipped entirely.
                    if(fields[3] != Application.identifier)
                    {
                        // An id newer than the saved one shows the badge "1". For example, with 4
                        // saved, a reply id of 5 shows the badge until open_panel_news saves 5.
                        if (id > PlayerPrefs.GetInt("nmnewsalert"))
                        {
                            nmalert = id;
                            txt_nm_alert.text = "1";
                            btn_alert_news.SetActive(true);
                            txt.text = fields[1];
                            if (fields[2] != "nolink" && is_web_link(fields[2]))
                            {
                                link = fields[2];
                                btn_link.SetActive(true);
                            }


                        }
                        else if (id == PlayerPrefs.GetInt("nmnewsalert"))
                        {
                            nmalert = id;
                            txt_nm_alert.text = "";
                            btn_alert_news.SetActive(true);
                            txt.text = fields[1];
                            if (fields[2] != "nolink" && is_web_link(fields[2]))
                            {
                                link = fields[2];
                                btn_link.SetActive(true);
                            }

                        }
                    }

                }
            }


        }
        else
        {
            // Each retry starts a fresh coroutine through chk_msg, so failed requests repeat every
            // two seconds with no limit.
            yield return new WaitForSeconds(2f);
            chk_msg();

        }

    }
    public void open_url()
    {
        Application.OpenURL(link);
    }

    private static bool is_web_link(string value)
    {
        System.Uri uri;
        // Only absolute URIs with an http or https scheme pass. Anything else leaves link and
        // btn_link unchanged.
        return System.Uri.TryCreate(value, System.UriKind.Absolute, out uri)
            && (uri.Scheme == System.Uri.UriSchemeHttp || uri.Scheme == System.Uri.UriSchemeHttps);
    }


    public void open_panel_news()
    {
        // Works as a toggle. Only the opening branch clears the badge and saves nmalert, which
        // marks the current item as seen.
        if (panel_news.activeInHierarchy)
        {
            panel_news.SetActive(false);
        }
        else
        {
            panel_news.SetActive(true);
            txt_nm_alert.text = string.Empty;
            PlayerPrefs.SetInt("nmnewsalert", nmalert);
            PlayerPrefs.Save();
        }

    }
    public void opentelegram()
    {
        // Relies on Android Java interop and the current Unity activity. setPackage limits the
        // intent to the one named app.
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_VIEW"));
        intentObject.Call<AndroidJavaObject>("setData", uriClass.CallStatic<AndroidJavaObject>("parse", "https://telegram.me/example_channel"));
        intentObject.Call<AndroidJavaObject>("setPackage", "org.telegram.messenger");
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("startActivity", intentObject);

    }
    public void openinstagram()
    {
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_VIEW"));
        intentObject.Call<AndroidJavaObject>("setData", uriClass.CallStatic<AndroidJavaObject>("parse", "https://www.instagram.com/example_page"));
        intentObject.Call<AndroidJavaObject>("setPackage", "com.instagram.android");
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("startActivity", intentObject);

    }

    public void open_website()
    {
        Application.OpenURL("http://www.gamehub.example");
    }
}
