/*
 * Runs the main menu of a Unity game: it starts play, resumes saved progress, applies graphics
 * options, plays unlocked videos and syncs progress with a web backend. Nearly all state lives in
 * PlayerPrefs integer keys. Start applies saved or first-run graphics, sets the start button
 * label, sends progress to the server and unlocks video buttons from the same keys. Starting or
 * continuing ends in check_loading, which maps the saved chapter key and its sub-keys to a scene
 * build index and loads it in a coroutine that reports percent progress. Each graphics toggle
 * handler switches a camera effect and saves its key, and check_advance_setting_item replays all
 * of them from the saved values.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using BeautifyEffect;
using UnityEngine.PostProcessing;
using UnityEngine.Video;
public class menu : MonoBehaviour
{
    public GameObject ui_menu;
    public GameObject ui_cinematic;
    public GameObject cam;
    public GameObject cinematic_player;
    /// <summary>
    /// Muted by delay_first_cinematic while the first cinematic plays.
    /// </summary>
    public AudioSource snd_mngr;
    public Text btn_start;
    /// <summary>
    /// Its "play" bool is set before any scene load that starts from the menu, in cinematic_view
    /// and select_mission.
    /// </summary>
    public Animator player_anim;
    /// <summary>
    /// Seconds delay_first_cinematic waits before it loads build index 1.
    /// </summary>
    public float timer_cinematic_first;

    //advance geraphic setting
    public GameObject setting_panel;
    /// <summary>
    /// Shown or hidden with post_manully_on_off and saved as "post_manully".
    /// </summary>
    public GameObject post_manull;
    public GameObject base_toogle_post_manully_img;
    public RawImage post_img;
    /// <summary>
    /// Indexed by nmimg, so change_post_img needs at least two textures here.
    /// </summary>
    public Texture[] imgs_post;
    /// <summary>
    /// Mirrors toggle_post_manully_img: 1 when on, 0 when off, and used as the imgs_post index.
    /// </summary>
    public int nmimg;
    /// <summary>
    /// Indexed by quality level, so it needs one button per level that getgraphic and
    /// changegraphicsetting can select.
    /// </summary>
    public Button[] btn_geraphic_lvl;
    public Color color_btn_selected;
    public Color color_btn_defult;
    public Toggle toggle_post_manully;
    public Toggle toggle_post_manully_img;
    public Toggle toggle_post;
    public Toggle toggle_super_post;
    public Toggle toggle_beutify;
    public Toggle toggle_bloom;
    public Toggle toggle_superfast_light;
    public Toggle toggle_superfast_texture;
    /// <summary>
    /// Filled by on_off_super_fast_light when it turns lights off, so the off branch can turn those
    /// same objects back on.
    /// </summary>
    public Light[] pointlights;
    public GameObject base_light;
    public GameObject panel_about;
    public GameObject support_panel;
    public InputField inpt_system;
    public Button btn_get_data;
    public Text txt_msg_support;
    /// <summary>
    /// Sent as the sckey parameter on every backend request.
    /// </summary>
    public string keyc;
    /// <summary>
    /// Raw text of the last get_data reply; uptval holds that text split on '*'.
    /// </summary>
    public string upt;
    public string[] uptval;
    public PostProcessingProfile profile_post1;
    public PostProcessingProfile profile_post2;
    public VideoClip[] all_vid;
    public VideoPlayer vid_player;
    public GameObject panel_video;
    public GameObject panel_show_vid;
    public AudioSource snd_main;
    /// <summary>
    /// Music volume saved by show_video before muting and restored by stop_show_video.
    /// </summary>
    public float vol_snd_main;
    public GameObject base_model;
    public GameObject btn_show_vid;
    public GameObject[] btn_vids_all;
    public GameObject[] btn_vids_all_lock;
    public GameObject panel_select_mission;
    public GameObject btn_slect_level;
    public GameObject panel_help;
    public GameObject[] helps;
    /// <summary>
    /// Index of the help page now visible; show_help_panel sets it back to 0 when it closes.
    /// </summary>
    public int nm_panel_help;
    public Text txtloadingpercent;

    // Start is called before the first frame update
    void Start()
    {
        // Keeps the device screen on while the menu is open.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // timeScale is global and stays the same across scene loads, so it is reset to normal
        // speed here.
        Time.timeScale = 1;
        initilize_setting();
        // A missing "lvl_loading" key reads as 0, so a fresh install gets the first label and any
        // saved chapter gets the second.
        if (PlayerPrefs.GetInt("lvl_loading") == 0)
        {
            btn_start.text = "داستان";
        }
        else
        {
            btn_start.text = "ادامه...";
        }
        // Progress is sent to the server every time the menu starts. chkuser keeps retrying on its
        // own if the network fails.
        chkuser();
        // Runs after initilize_setting, so video buttons are unlocked from the same saved keys.
        check_video_lock();
    }

    /// <summary>
    /// On the first run this writes the default graphics and camera values and opens the help
    /// panel. On later runs it replays the saved toggles through check_advance_setting_item.
    /// </summary>
    public void initilize_setting()
    {

        // Falls back to the main camera when no camera was assigned, because every effect handler
        // reads its components from cam.
        if (!cam)
        {
            cam = Camera.main.gameObject;
        }
        // "first_setting_geraphic" is written as 1 only in the else branch, so the defaults below
        // are written once per install.
        if (PlayerPrefs.GetInt("first_setting_geraphic") == 1)
        {
            check_advance_setting_item();
        }
        else
        {
            // First-run defaults: bloom and both post-processing profiles off, Beautify and the
            // manual post overlay on with image 1, camera switch 0, and camera speeds 4, 4 and 3.
            PlayerPrefs.SetInt("bloom", 0);
            PlayerPrefs.SetInt("post", 0);
            PlayerPrefs.SetInt("super_post", 0);
            PlayerPrefs.SetInt("beutify", 1);
            PlayerPrefs.SetInt("post_manully", 1);
            PlayerPrefs.SetInt("change_post_img", 1);
            PlayerPrefs.SetInt("nmswitchcam", 0);
            PlayerPrefs.SetFloat("speedcam1", 4);
            PlayerPrefs.SetFloat("speedcam2", 4);
            PlayerPrefs.SetFloat("speedcam3", 3);
            // Only the toggles are set here. The saved values match them, so the next run's
            // check_advance_setting_item applies the effects.
            toggle_beutify.isOn = true;
            toggle_post_manully.isOn = true;
            toggle_post_manully_img.isOn = true;
            PlayerPrefs.SetInt("first_setting_geraphic", 1);
            PlayerPrefs.Save();
            // Opens the help panel on the first run only, because this branch is taken once.
            show_help_panel();
        }
    }

    /// <summary>
    /// Enables or disables the FastMobileBloom component on cam to match its toggle and saves
    /// "bloom" as 1 or 0. cam must have that component.
    /// </summary>
    public void on_off_bloom()
    {
        if (toggle_bloom.isOn)
        {
            cam.GetComponent<FastMobileBloom>().enabled = true;
            PlayerPrefs.SetInt("bloom", 1);
            PlayerPrefs.Save();
        }
        else
        {
            cam.GetComponent<FastMobileBloom>().enabled = false;
            PlayerPrefs.SetInt("bloom", 0);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// The two post-processing toggles share one PostProcessingBehaviour and differ only by
    /// profile. Turning this one on switches super post off first, so at most one of them is saved
    /// as 1.
    /// </summary>
    public void on_off_post()
    {

        if (toggle_post.isOn)
        {
            // Clearing the other toggle and its key keeps the saved state consistent: "post" and
            // "super_post" are never both 1 after this runs.
            if (toggle_super_post.isOn)
            {
                toggle_super_post.isOn = false;
                PlayerPrefs.SetInt("super_post", 0);
                PlayerPrefs.Save();

            }
            cam.GetComponent<PostProcessingBehaviour>().enabled = true;
            // Selects the plain profile. on_off_super_post puts profile_post2 on the same
            // component.
            cam.GetComponent<PostProcessingBehaviour>().profile = profile_post1;
            PlayerPrefs.SetInt("post", 1);
            PlayerPrefs.Save();
        }
        else
        {
            // Turning off disables the shared component whichever profile it holds, so this also
            // stops a super-post effect that is still active.
            cam.GetComponent<PostProcessingBehaviour>().enabled = false;
            PlayerPrefs.SetInt("post", 0);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Mirror of on_off_post for profile_post2. Turning it on clears the plain post toggle and its
    /// saved key.
    /// </summary>
    public void on_off_super_post()
    {
        if (toggle_super_post.isOn)
        {
            if (toggle_post.isOn)
            {
                toggle_post.isOn = false;
                PlayerPrefs.SetInt("post", 0);
                PlayerPrefs.Save();
            }
            cam.GetComponent<PostProcessingBehaviour>().enabled = true;
            cam.GetComponent<PostProcessingBehaviour>().profile = profile_post2;
            PlayerPrefs.SetInt("super_post", 1);
            PlayerPrefs.Save();
        }
        else
        {
            // Disables the shared PostProcessingBehaviour, so calling this while plain post is
            // active would also switch that effect off.
            cam.GetComponent<PostProcessingBehaviour>().enabled = false;
            PlayerPrefs.SetInt("super_post", 0);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Enables or disables the Beautify component on cam and saves "beutify" as 1 or 0.
    /// </summary>
    public void on_off_beutify()
    {
        if (toggle_beutify.isOn)
        {
            cam.GetComponent<Beautify>().enabled = true;
            PlayerPrefs.SetInt("beutify", 1);
            PlayerPrefs.Save();
        }
        else
        {
            cam.GetComponent<Beautify>().enabled = false;
            PlayerPrefs.SetInt("beutify", 0);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Swaps shaders on every renderer found in the scene. When on, opaque Standard materials
    /// without emission move to the mobile bumped diffuse shader; when off, every material on that
    /// mobile shader goes back to Standard.
    /// </summary>
    public void on_off_super_fast_texture()
    {
        if (toggle_superfast_texture.isOn)
        {
            Shader bumpedDiffuse = Shader.Find("Mobile/Bumped Diffuse");
            // FindObjectsOfType returns only active objects, so renderers that are inactive now
            // keep their shaders.
            SkinnedMeshRenderer[] characters = FindObjectsOfType(typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer[];
            MeshRenderer[] meshrendrs = FindObjectsOfType(typeof(MeshRenderer)) as MeshRenderer[];
            
            for (int i = 0; i < characters.Length; i++)
            {
                for (int j = 0; j < characters[i].materials.Length; j++)
                {
                    // A material qualifies only if it uses Standard, has _Mode 0 (opaque in the
                    // Standard shader) and has no _EMISSION keyword. Transparent, cutout and
                    // glowing materials keep Standard.
                    if (characters[i].materials[j].shader.name == "Standard" && characters[i].materials[j].GetFloat("_Mode") == 0f && characters[i].materials[j].IsKeywordEnabled("_EMISSION") == false)
                    {
                        // Renderer.materials returns per-renderer instances, so only this scene's
                        // copies change and the material assets stay the same.
                        characters[i].materials[j].shader = bumpedDiffuse;
                    }
                }
            }

            for (int i = 0; i < meshrendrs.Length; i++)
            {
                for (int j = 0; j < meshrendrs[i].materials.Length; j++)
                {
                    if (meshrendrs[i].materials[j].shader.name == "Standard" && meshrendrs[i].materials[j].GetFloat("_Mode") == 0f && meshrendrs[i].materials[j].IsKeywordEnabled("_EMISSION") == false)
                    {
                        meshrendrs[i].materials[j].shader = bumpedDiffuse;

                    }
                }
            }
            PlayerPrefs.SetInt("superfast_txt", 1);
            PlayerPrefs.Save();
        }
        else
        {
            Shader standard = Shader.Find("Standard");
            SkinnedMeshRenderer[] characters = FindObjectsOfType(typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer[];
            MeshRenderer[] meshrendrs = FindObjectsOfType(typeof(MeshRenderer)) as MeshRenderer[];
            for (int i = 0; i < characters.Length; i++)
            {

                for (int j = 0; j < characters[i].materials.Length; j++)
                {
                    
                    // The way back uses only the shader name. Any material that used the mobile
                    // shader from the start is also turned into Standard.
                    if (characters[i].materials[j].shader.name == "Mobile/Bumped Diffuse")
                    {
                        characters[i].materials[j].shader = standard;
                    }
                }
            }

            for (int i = 0; i < meshrendrs.Length; i++)
            {

                for (int j = 0; j < meshrendrs[i].materials.Length; j++)
                {
                    
                    if (meshrendrs[i].materials[j].shader.name == "Mobile/Bumped Diffuse")
                    {
                        meshrendrs[i].materials[j].shader = standard;
                    }
                }
            }
            // Only the flag is saved. The swap itself is not stored, so it has to be run again in
            // every scene that needs it.
            PlayerPrefs.SetInt("superfast_txt", 0);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Super-fast lighting turns off every active light's GameObject and turns base_light on.
    /// Turning it off reactivates the objects cached in pointlights and hides base_light again.
    /// </summary>
    public void on_off_super_fast_light()
    {
        if (toggle_superfast_light.isOn)
        {
            // The cache is needed because deactivated lights can no longer be found with
            // FindObjectsOfType. The off branch depends on this array from the last on call.
            pointlights = FindObjectsOfType<Light>();
            for (int i = 0; i < pointlights.Length; i++)
            {
                pointlights[i].gameObject.SetActive(false);
            }
            // Runs after the loop, so base_light ends up active even if it holds one of the lights
            // the loop just turned off.
            base_light.SetActive(true);
            PlayerPrefs.SetInt("superfast_light", 1);
            PlayerPrefs.Save();
        }
        else
        {
            // If the on branch has not run since this component was loaded, pointlights holds
            // whatever was set before and only those objects are turned back on.
            for (int i = 0; i < pointlights.Length; i++)
            {
                pointlights[i].gameObject.SetActive(true);
            }
            base_light.SetActive(false);
            PlayerPrefs.SetInt("superfast_light", 0);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Shows or hides the manual post overlay together with the toggle that picks its image, and
    /// saves "post_manully".
    /// </summary>
    public void post_manully_on_off()
    {
        if (toggle_post_manully.isOn)
        {
            post_manull.SetActive(true);
            base_toogle_post_manully_img.SetActive(true);
            PlayerPrefs.SetInt("post_manully", 1);
            PlayerPrefs.Save();
        }
        else
        {
            post_manull.SetActive(false);
            PlayerPrefs.SetInt("post_manully", 0);
            PlayerPrefs.Save();
            base_toogle_post_manully_img.SetActive(false);

        }
    }

    /// <summary>
    /// The toggle picks imgs_post[1] when on and imgs_post[0] when off. nmimg tracks the same
    /// index, and "change_post_img" saves it.
    /// </summary>
    public void change_post_img()
    {
        if (toggle_post_manully_img.isOn)
        {
            nmimg = 1;
            post_img.texture = imgs_post[1];
            PlayerPrefs.SetInt("change_post_img", 1);
            PlayerPrefs.Save();
        }
        else
        {
            nmimg = 0;
            post_img.texture = imgs_post[0];
            PlayerPrefs.SetInt("change_post_img", 0);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Toggles between the settings panel and the main menu. Opening it also reapplies and
    /// highlights the saved quality level and resyncs the advanced toggles through getgraphic.
    /// </summary>
    public void setting()
    {
        if (setting_panel.activeInHierarchy)
        {
            setting_panel.SetActive(false);
            ui_menu.SetActive(true);
        }
        else
        {
            setting_panel.SetActive(true);
            ui_menu.SetActive(false);
            getgraphic();
        }
    }

    /// <summary>
    /// Reapplies the saved quality level and highlights its button. The stored "quality" must be a
    /// valid index into btn_geraphic_lvl (a missing key keeps the current level).
    /// </summary>
    public void getgraphic()
    {
        QualitySettings.SetQualityLevel(PlayerPrefs.GetInt("quality", QualitySettings.GetQualityLevel()));
        for (int i = 0; i < btn_geraphic_lvl.Length; i++)
        {
            btn_geraphic_lvl[i].image.color = color_btn_defult;
        }
        btn_geraphic_lvl[PlayerPrefs.GetInt("quality", QualitySettings.GetQualityLevel())].image.color = color_btn_selected;
        check_advance_setting_item();
    }

    /// <summary>
    /// Copies each saved key into its toggle; a missing key reads as 0, so the toggle goes off. It
    /// then replays the handlers so the camera matches. The toggles must all be set before any
    /// handler runs, because the handlers read toggle states.
    /// </summary>
    public void check_advance_setting_item()
    {
        if (PlayerPrefs.GetInt("bloom") == 1)
        {
            toggle_bloom.isOn = true;
        }
        else
        {
            toggle_bloom.isOn = false;
        }
        if (PlayerPrefs.GetInt("post") == 1)
        {
            toggle_post.isOn = true;
        }
        else
        {
            toggle_post.isOn = false;
        }
        if (PlayerPrefs.GetInt("super_post") == 1)
        {
            toggle_super_post.isOn = true;
        }
        else
        {
            toggle_super_post.isOn = false;
        }
        if (PlayerPrefs.GetInt("beutify") == 1)
        {
            toggle_beutify.isOn = true;
        }
        else
        {
            toggle_beutify.isOn = false;
        }
        if (PlayerPrefs.GetInt("post_manully") == 1)
        {
            toggle_post_manully.isOn = true;
        }
        else
        {
            toggle_post_manully.isOn = false;
        }
        if (PlayerPrefs.GetInt("change_post_img") == 1)
        {
            toggle_post_manully_img.isOn = true;
        }
        else
        {
            toggle_post_manully_img.isOn = false;
        }
        // The super-fast texture and light toggles are only set here. Their handlers are not
        // called in this method.
        if (PlayerPrefs.GetInt("superfast_txt") == 1)
        {
            toggle_superfast_texture.isOn = true;
        }
        else
        {
            toggle_superfast_texture.isOn = false;
        }
        if (PlayerPrefs.GetInt("superfast_light") == 1)
        {
            toggle_superfast_light.isOn = true;
        }
        else
        {
            toggle_superfast_light.isOn = false;
        }
        on_off_bloom();
        // on_off_post clears super post if both were saved as 1. For example, post=1 and
        // super_post=1 ends with profile_post1 active and "super_post" saved as 0.
        on_off_post();
        // Super post is replayed only when plain post is off. Its off branch would otherwise
        // disable the PostProcessingBehaviour that on_off_post just enabled.
        if (!toggle_post.isOn)
        {
            on_off_super_post();
        }
        post_manully_on_off();
        change_post_img();
        on_off_beutify();
    }

    /// <summary>
    /// nm is both the button index and the quality level, so it must be valid for btn_geraphic_lvl
    /// and QualitySettings. The second argument applies the expensive changes, such as
    /// anti-aliasing, at once.
    /// </summary>
    public void changegraphicsetting(int nm)
    {
        for (int i = 0; i < btn_geraphic_lvl.Length; i++)
        {
            btn_geraphic_lvl[i].image.color = color_btn_defult;
        }
        btn_geraphic_lvl[nm].image.color = color_btn_selected;
        QualitySettings.SetQualityLevel(nm, true);
        // Saves the level read back from QualitySettings, not nm, so the stored "quality" is the
        // level that was actually applied.
        PlayerPrefs.SetInt("quality", QualitySettings.GetQualityLevel());
        PlayerPrefs.Save();
    }

    public void start_new_game()
    {
        StartCoroutine(cinematic_view());
    }

    /// <summary>
    /// Hides the menu, starts the player's "play" animation and waits one second before
    /// check_loading picks and loads the scene.
    /// </summary>
    IEnumerator cinematic_view()
    {
        ui_menu.SetActive(false);
        player_anim.SetBool("play", true);
        yield return new WaitForSeconds(1);
        check_loading();
    }

    /// <summary>
    /// nm is a scene build index, and check_loading and delay_first_cinematic pass fixed ones.
    /// </summary>
    public void continue_game(int nm)
    {
        StartCoroutine(loadingprp(nm));
    }

    /// <summary>
    /// Loads the scene asynchronously and updates the loading text each frame until it finishes.
    /// The coroutine stops when the scene replaces this one.
    /// </summary>
    IEnumerator loadingprp(int numlvl)
    {
        AsyncOperation operation = SceneManager.LoadSceneAsync(numlvl);
        while (!operation.isDone)
        {
            // progress is 0 to 1, shown as a whole percent. For example, 0.456 gives "46%" after
            // the label prefix.
            txtloadingpercent.text = "در حال بارگذاری... " + (operation.progress * 100).ToString("F0") + "%";
            yield return null;
        }

    }

    /// <summary>
    /// Toggles the support panel in place of the main menu. Opening it sends progress to the server
    /// again and fills the input with the device's unique identifier, which is the id the backend
    /// requests use.
    /// </summary>
    public void open_support()
    {
        if (support_panel.activeInHierarchy)
        {
            support_panel.SetActive(false);
            ui_menu.SetActive(true);
        }
        else
        {
            chkuser();
            inpt_system.text = SystemInfo.deviceUniqueIdentifier;
            support_panel.SetActive(true);
            ui_menu.SetActive(false);
        }
    }

    public void chkuser()
    {
        StartCoroutine(chkuserhast());
    }

    /// <summary>
    /// Sends the device id, model and memory, the serialized progress from crt_string, the saved
    /// chapter and "all_mission" to the backend. A "load_data" reply starts updating. The other
    /// replies take no action.
    /// </summary>
    IEnumerator chkuserhast()
    {
        string system = SystemInfo.deviceUniqueIdentifier;
        // Only this value is URL-escaped. The other parameters are placed in the query as they
        // are.
        string phone = SystemInfo.deviceModel + "-" + SystemInfo.systemMemorySize;
        string data = crt_string();
        string lastlvl = PlayerPrefs.GetInt("lvl_loading").ToString();

        string url = "https://game-backend.example/zombikosh.php?stuff=chkuser" + "&sckey=" + keyc + "&system=" + system + "&phone_model=" + UnityWebRequest.EscapeURL(phone) + "&data=" + data + "&lastlvl=" + lastlvl + "&bio=" + PlayerPrefs.GetInt("all_mission").ToString();
        UnityWebRequest www = new UnityWebRequest(url);
        www.downloadHandler = new DownloadHandlerBuffer();
        yield return www.SendWebRequest();

        // On a network or HTTP error it waits one second and calls chkuser, which starts a new
        // coroutine. Requests repeat until one succeeds.
        if (www.isNetworkError || www.isHttpError)
        {
            yield return new WaitForSeconds(1f);
            chkuser();
        }
        else
        {
            // The reply is compared as exact text, so any other body, including extra whitespace,
            // matches none of these branches.
            if (www.downloadHandler.text == "load_data")
            {
                StartCoroutine(updating());
            }
            if (www.downloadHandler.text == "user_created")
            {
            }
            if (www.downloadHandler.text == "cantupdate")
            {
            }
        }
    }

    /// <summary>
    /// Same parameters as chkuserhast but with stuff=update_data. A failure here restarts from
    /// chkuser, not from this request, so the check runs again before any update is sent again.
    /// </summary>
    IEnumerator updating()
    {
        string system = SystemInfo.deviceUniqueIdentifier;
        string phone = SystemInfo.deviceModel + "-" + SystemInfo.systemMemorySize;
        string data = crt_string();
        string lastlvl = PlayerPrefs.GetInt("lvl_loading").ToString();

        string url = "https://game-backend.example/zombikosh.php?stuff=update_data" + "&sckey=" + keyc + "&system=" + system + "&phone_model=" + UnityWebRequest.EscapeURL(phone) + "&data=" + data + "&lastlvl=" + lastlvl + "&bio=" + PlayerPrefs.GetInt("all_mission").ToString();
        UnityWebRequest www = new UnityWebRequest(url);
        www.downloadHandler = new DownloadHandlerBuffer();
        yield return www.SendWebRequest();
        if (www.isNetworkError || www.isHttpError)
        {
            yield return new WaitForSeconds(1f);
            chkuser();
        }
        else
        {
            if (www.downloadHandler.text == "update")
            {

            }
            if (www.downloadHandler.text == "cant update")
            {

            }
        }
    }

    public void get_data_func()
    {
        StartCoroutine(get_data());
    }

    /// <summary>
    /// Downloads saved progress for this device id and writes it into PlayerPrefs. The button stays
    /// disabled while the request runs, so repeated taps do not start parallel downloads.
    /// </summary>
    IEnumerator get_data()
    {
        btn_get_data.interactable = false;
        txt_msg_support.text = "در حال اتصال به سرور";
        string system = SystemInfo.deviceUniqueIdentifier;
        string url = "https://game-backend.example/zombikosh.php?stuff=get_data" + "&sckey=" + keyc + "&system=" + system;

        UnityWebRequest www = new UnityWebRequest(url);
        www.downloadHandler = new DownloadHandlerBuffer();
        yield return www.SendWebRequest();
        if (www.isNetworkError || www.isHttpError)
        {
            // On a network error the message is shown and the button is turned back on only after
            // one second.
            txt_msg_support.text = "خطا در برقرای اتصال به سرور";
            yield return new WaitForSeconds(1f);
            btn_get_data.interactable = true;
        }
        else
        {
            // "no save" is the only reply treated as "nothing stored". Any other successful body
            // is parsed as progress.
            if (www.downloadHandler.text == "no save")
            {
                txt_msg_support.text = "اطلاعاتی برای شما وجود ندارد";
                btn_get_data.interactable = true;
            }
            else
            {
                txt_msg_support.text = "اطلاعات دریافت شد";
                upt = www.downloadHandler.text;
                // "*"[0] is the char '*'. The reply is read as alternating key and value. For
                // example, "lvl_loading*3*lvl_last3*1" sets lvl_loading=3 and lvl_last3=1.
                uptval = upt.Split("*"[0]);
                for (int i = 0; i < uptval.Length; i += 2)
                {
                    // Every value must parse as an int, and the split must give an even number of
                    // parts, so each key has a value at i + 1.
                    PlayerPrefs.SetInt(uptval[i], int.Parse(uptval[i + 1]));
                    PlayerPrefs.Save();
                }
                btn_get_data.interactable = true;
            }
        }
    }

    /// <summary>
    /// Builds an Android ACTION_VIEW intent for a profile page, limits it to the messaging app's
    /// package with setPackage and starts it from Unity's current activity. It runs only in the
    /// Android player.
    /// </summary>
    public void opentelegram()
    {
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_VIEW"));
        intentObject.Call<AndroidJavaObject>("setData", uriClass.CallStatic<AndroidJavaObject>("parse", "https://telegram.me/support_contact"));
        intentObject.Call<AndroidJavaObject>("setPackage", "org.telegram.messenger");
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("startActivity", intentObject);
    }

    /// <summary>
    /// Same Android intent pattern as opentelegram, aimed at a photo-sharing profile page and its
    /// app package.
    /// </summary>
    public void openinstagram()
    {
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_VIEW"));
        intentObject.Call<AndroidJavaObject>("setData", uriClass.CallStatic<AndroidJavaObject>("parse", "https://www.instagram.com/studio_page"));
        intentObject.Call<AndroidJavaObject>("setPackage", "com.instagram.android");
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("startActivity", intentObject);
    }

    /// <summary>
    /// Serializes saved progress as the values of a fixed list of PlayerPrefs keys joined with '*',
    /// with no key names, so the order is the format. Missing keys give 0. For example,
    /// all_camera=3 and lvl_loading=2 start the string "3*2*".
    /// </summary>
    public string crt_string()
    {
        string finstr = string.Empty;
        finstr = PlayerPrefs.GetInt("all_camera").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl_loading").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl_1_start").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl_1_report").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl_2_start").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl_2_magazine").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl_3_1_start").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl_3_sandogh").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl3_kifpool").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl_last3").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl_3_1_paper").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl_3_1_maftoolbor").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl_3_1_start").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl_3_1_fuse").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl_4_1_circle").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl_4_door_herasat").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl_4_door202_key").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl_4_safebox").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl4_daftarche").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl_4_1_start").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl_last4").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl_5_start").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl_5_mobile").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl_6_start").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl_last6").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl_6_2_giji").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl_6_1_start").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl6_1_parvandeye1").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl6_1_parvandeye2").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl_6_2_start").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl_6_2_giji").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl_6_2_giji_boss_fight").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl_6_2_rooh").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl_7_start").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl_7_3_circle1").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("keshabilvl7_chekced").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl7_circle_door_puted").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl_7_1_start").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl_7_1_paper").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl_last7").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("first_boz").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl_7_2_start").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl_7_2_pc1").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl_7_2_pc2").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl_7_2_pc3").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl_7_2_pc4").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl_7_2_paper").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl_7_3_start").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl_7_3_kit1").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl_7_3_kit2").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl_7_3_kit3").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl_7_3_circle1").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl_7_3_info1").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl_7_3_info2").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl_7_4_start").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl_7_4_kart1").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl_7_5_start").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl_7_5_kart1").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl_7_5_info1").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl_8_start").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl_9_start").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl_10_start").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl_11_start").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl_last11").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl11_sarbaz_alive").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl11_sarbaz_dead").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl11_loh_ihave").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl11_loh_puted").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl11_cart_go_to_12").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl_11_1_start").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl_11_2_start").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl11_2_key_herasat").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl11_info_saat1").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl_11_2_saats_solved").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl_11_2_herasat_start").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl11_card_door_11_1").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl11_card_door_11_1_1").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl11_info_saat2").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl_11_2_herasat_ghofl_taki").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl11_2_herasat_boos_idcard").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl11_2_key_anbari").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl_11_2_herasat_pc").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl_11_2_herasat_ghofl_taki_kilid").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl11_2_farman_muse_boos_card").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl11_1_1_kilide_11_2_herasat_door_boos").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl11_2_herasat_boos_idcard_put").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl11_2_farman_muse_boos_card_put").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl11_info_saat3").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl11_1_1_circle").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl11_1_1_tabar").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("tabar_show").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl_11_2_farman_start").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl11_2_farman_safebox_cricle_put").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl11_2_farman_safebox_cricle").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl11_2_farman_safbox_solved").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("kiomarth_end").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl11_info_saat4").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("pelak_mar").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl_last13").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl_13_2_1_dialuge_start").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl13_hard_get").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl13_hard_put").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl13_hard_end").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl13_flash1").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl13_flash2").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl13_flash3").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl13_flash4").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl13_flash5").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl13_flash6").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl13_flash1_end").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl13_flash2_end").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl13_flash3_end").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl13_flash4_end").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl13_flash5_end").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl13_flash6_end").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl_14_start").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl_last13").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl13_hard_get").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl13_hard_put").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl13_hard_end").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("door14_1").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl_14_1_paper_hard").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl_15_start").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl_last15").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl_17_start").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl_last17").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl17_ahrom").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl17_ahrom_puted").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl17_ahrom_solved").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl_17_1_start").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl_18_start").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl_18last").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("poisen_pump1").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("poisen_pump2").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("poisen_pump3").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("poisen_pump4").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("poisen_pump5").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("poisen_pump6").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl_18_1_start").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl18_door_felezi").ToString();
        finstr += "*"; finstr += PlayerPrefs.GetInt("lvl_19_start").ToString();
        return finstr;
    }
    /// <summary>
    /// Public entry for the first-run story cinematic; the coroutine below does the work.
    /// </summary>
    public void first_cinematic()
    {
        StartCoroutine(delay_first_cinematic());
    }
    /// <summary>
    /// Mutes the sound manager and shows the cinematic UI and player. After timer_cinematic_first
    /// seconds it loads build index 1 through the loading coroutine.
    /// </summary>
    IEnumerator delay_first_cinematic()
    {
        snd_mngr.volume = 0;
        ui_cinematic.SetActive(true);
        cinematic_player.SetActive(true);
        yield return new WaitForSeconds(timer_cinematic_first);
        continue_game(1);
    }
    /// <summary>
    /// Maps the saved chapter "lvl_loading" to a scene build index. Some chapters also read a
    /// sub-key that says which part of the chapter to resume. If the sub-key value is not listed,
    /// or the chapter has no case (such as 14), no scene is loaded.
    /// </summary>
    public void check_loading()
    {
        switch (PlayerPrefs.GetInt("lvl_loading"))
        {
            // A missing save and chapter 1 both load build index 1.
            case 0:
                continue_game(1);
                break;
            case 1:
                continue_game(1);
                break;
            case 2:
                continue_game(2);
                break;
            // Chapter 3 uses lvl_last3 as an offset: 0 loads build index 3 and 1 loads 4. Chapters
            // 4, 6 and 7 work the same way from their own bases.
            case 3:
                if (PlayerPrefs.GetInt("lvl_last3") == 0)
                {
                    continue_game(3);
                }
                if (PlayerPrefs.GetInt("lvl_last3") == 1)
                {
                    continue_game(4);
                }
                break;
            case 4:
                if (PlayerPrefs.GetInt("lvl_last4") == 0)
                {
                    continue_game(5);
                }
                if (PlayerPrefs.GetInt("lvl_last4") == 1)
                {
                    continue_game(6);
                }
                break;
            case 5:
                continue_game(7);
                break;
            case 6:
                if (PlayerPrefs.GetInt("lvl_last6") == 0)
                {
                    continue_game(8);
                }
                if (PlayerPrefs.GetInt("lvl_last6") == 1)
                {
                    continue_game(9);
                }
                if (PlayerPrefs.GetInt("lvl_last6") == 2)
                {
                    continue_game(10);
                }
                break;
            // lvl_last7 runs from 0 to 5 and maps to build indices 11 to 16. For example,
            // lvl_last7=3 loads 14.
            case 7:
                if (PlayerPrefs.GetInt("lvl_last7") == 0)
                {
                    continue_game(11);
                }
                if (PlayerPrefs.GetInt("lvl_last7") == 1)
                {
                    continue_game(12);
                }
                if (PlayerPrefs.GetInt("lvl_last7") == 2)
                {
                    continue_game(13);
                }
                if (PlayerPrefs.GetInt("lvl_last7") == 3)
                {
                    continue_game(14);
                }
                if (PlayerPrefs.GetInt("lvl_last7") == 4)
                {
                    continue_game(15);
                }
                if (PlayerPrefs.GetInt("lvl_last7") == 5)
                {
                    continue_game(16);
                }
                break;
            case 8:
                continue_game(17);
                break;
            case 9:
                continue_game(18);
                break;
            case 10:
                continue_game(19);
                break;
            // For chapter 11, 0 loads build index 20. Other values of lvl_last11 are the build
            // index itself (21 to 27 or 46 to 48), so each is loaded as it is.
            case 11:
                if (PlayerPrefs.GetInt("lvl_last11") == 0)
                {
                    continue_game(20);
                }
                if (PlayerPrefs.GetInt("lvl_last11") == 21)
                {
                    continue_game(21);
                }
                if (PlayerPrefs.GetInt("lvl_last11") == 22)
                {
                    continue_game(22);
                }
                if (PlayerPrefs.GetInt("lvl_last11") == 23)
                {
                    continue_game(23);
                }
                if (PlayerPrefs.GetInt("lvl_last11") == 24)
                {
                    continue_game(24);
                }
                if (PlayerPrefs.GetInt("lvl_last11") == 25)
                {
                    continue_game(25);
                }
                if (PlayerPrefs.GetInt("lvl_last11") == 26)
                {
                    continue_game(26);
                }
                if (PlayerPrefs.GetInt("lvl_last11") == 27)
                {
                    continue_game(27);
                }
                if (PlayerPrefs.GetInt("lvl_last11") == 46)
                {
                    continue_game(46);
                }
                if (PlayerPrefs.GetInt("lvl_last11") == 47)
                {
                    continue_game(47);
                }
                if (PlayerPrefs.GetInt("lvl_last11") == 48)
                {
                    continue_game(48);
                }
                break;
            case 12:
                continue_game(28);
                break;
            // Chapter 13 uses the same scheme: 0 loads build index 29, and 30 to 34 are loaded as
            // they are.
            case 13:
                if (PlayerPrefs.GetInt("lvl_last13") == 0)
                {
                    continue_game(29);
                }
                if (PlayerPrefs.GetInt("lvl_last13") == 30)
                {
                    continue_game(30);
                }
                if (PlayerPrefs.GetInt("lvl_last13") == 31)
                {
                    continue_game(31);
                }
                if (PlayerPrefs.GetInt("lvl_last13") == 32)
                {
                    continue_game(32);
                }
                if (PlayerPrefs.GetInt("lvl_last13") == 33)
                {
                    continue_game(33);
                }
                if (PlayerPrefs.GetInt("lvl_last13") == 34)
                {
                    continue_game(34);
                }
                break;
            // Chapter 15: 0 loads build index 35, and 42 to 45 are loaded as they are. The
            // sub-keys of chapters 17 and 18 work the same way.
            case 15:
                if (PlayerPrefs.GetInt("lvl_last15") == 0)
                {
                    continue_game(35);
                }
                if (PlayerPrefs.GetInt("lvl_last15") == 42)
                {
                    continue_game(42);
                }
                if (PlayerPrefs.GetInt("lvl_last15") == 43)
                {
                    continue_game(43);
                }
                if (PlayerPrefs.GetInt("lvl_last15") == 44)
                {
                    continue_game(44);
                }
                if (PlayerPrefs.GetInt("lvl_last15") == 45)
                {
                    continue_game(45);
                }
                break;
            case 16:
                continue_game(36);
                break;
            case 17:
                if (PlayerPrefs.GetInt("lvl_last17") == 0)
                {
                    continue_game(37);
                }
                if (PlayerPrefs.GetInt("lvl_last17") == 38)
                {
                    continue_game(38);
                }
                break;
            case 18:
                if (PlayerPrefs.GetInt("lvl_18last") == 0)
                {
                    continue_game(39);
                }
                if (PlayerPrefs.GetInt("lvl_18last") == 40)
                {
                    continue_game(40);
                }
                break;
            case 19:
                continue_game(41);
                break;
        }
    }

    /// <summary>
    /// Swaps the about panel and the main menu. Each call flips which of the two is visible.
    /// </summary>
    public void open_panel_about()
    {
        if (panel_about.activeInHierarchy)
        {
            panel_about.SetActive(false);
            ui_menu.SetActive(true);
        }
        else
        {
            panel_about.SetActive(true);
            ui_menu.SetActive(false);
        }
    }

    /// <summary>
    /// Does nothing unless the video panel is open. It stops playback, shows the 3D model again and
    /// restores the music volume saved by show_video.
    /// </summary>
    public void stop_show_video()
    {
        if (panel_show_vid.activeInHierarchy)
        {
            base_model.SetActive(true);
            vid_player.Stop();
            panel_show_vid.SetActive(false);
            snd_main.volume = vol_snd_main;
        }
    }

    /// <summary>
    /// Hides the model and mutes the music while the clip plays. The current volume is saved first,
    /// so stop_show_video can restore it. nm must be a valid index into all_vid.
    /// </summary>
    public void show_video(int nm)
    {
        base_model.SetActive(false);
        panel_show_vid.SetActive(true);
        vol_snd_main = snd_main.volume;
        snd_main.volume = 0;
        vid_player.clip = all_vid[nm];
        vid_player.Play();
    }

    /// <summary>
    /// Toggles the video list panel. The model is hidden while the list is shown.
    /// </summary>
    public void open_video_panel()
    {
        if (panel_video.activeInHierarchy)
        {
            panel_video.SetActive(false);
            base_model.SetActive(true);
        }
        else
        {
            panel_video.SetActive(true);
            base_model.SetActive(false);
        }
    }

    /// <summary>
    /// Each block unlocks one video button from progress: it activates the button, makes it
    /// clickable and hides its lock overlay. Index 0 is never touched here. btn_vids_all and
    /// btn_vids_all_lock must line up by index and reach index 12.
    /// </summary>
    public void check_video_lock()
    {
        // Any saved chapter above 0 shows the video menu button and unlocks video 1.
        if (PlayerPrefs.GetInt("lvl_loading") > 0)
        {
            btn_show_vid.SetActive(true);
            btn_vids_all[1].SetActive(true);
            btn_vids_all[1].GetComponent<Button>().interactable = true;
            btn_vids_all_lock[1].SetActive(false);
        }
        if (PlayerPrefs.GetInt("lvl_loading") >= 4)
        {
            btn_vids_all[2].SetActive(true);
            btn_vids_all[2].GetComponent<Button>().interactable = true;
            btn_vids_all_lock[2].SetActive(false);
        }
        if (PlayerPrefs.GetInt("lvl_6_2_rooh") == 1)
        {
            btn_vids_all[3].SetActive(true);
            btn_vids_all[3].GetComponent<Button>().interactable = true;
            btn_vids_all_lock[3].SetActive(false);
        }
        if (PlayerPrefs.GetInt("lvl_loading") > 8)
        {
            btn_vids_all[4].SetActive(true);
            btn_vids_all[4].GetComponent<Button>().interactable = true;
            btn_vids_all_lock[4].SetActive(false);
        }
        if (PlayerPrefs.GetInt("lvl_loading") > 8)
        {
            btn_vids_all[5].SetActive(true);
            btn_vids_all[5].GetComponent<Button>().interactable = true;
            btn_vids_all_lock[5].SetActive(false);
        }
        if (PlayerPrefs.GetInt("lvl11_2_farman_safbox_solved") == 1)
        {
            btn_vids_all[6].SetActive(true);
            btn_vids_all[6].GetComponent<Button>().interactable = true;
            btn_vids_all_lock[6].SetActive(false);
        }
        if (PlayerPrefs.GetInt("door14_1") == 1)
        {
            btn_vids_all[7].SetActive(true);
            btn_vids_all[7].GetComponent<Button>().interactable = true;
            btn_vids_all_lock[7].SetActive(false);
        }
        if (PlayerPrefs.GetInt("swat_started") == 1)
        {
            btn_vids_all[8].SetActive(true);
            btn_vids_all[8].GetComponent<Button>().interactable = true;
            btn_vids_all_lock[8].SetActive(false);
        }
        if (PlayerPrefs.GetInt("swat_started") == 1)
        {
            btn_vids_all[9].SetActive(true);
            btn_vids_all[9].GetComponent<Button>().interactable = true;
            btn_vids_all_lock[9].SetActive(false);
        }
        if (PlayerPrefs.GetInt("swat_end") == 1)
        {
            btn_vids_all[10].SetActive(true);
            btn_vids_all[10].GetComponent<Button>().interactable = true;
            btn_vids_all_lock[10].SetActive(false);
        }
        if (PlayerPrefs.GetInt("lvl_loading") >= 19)
        {
            btn_vids_all[11].SetActive(true);
            btn_vids_all[11].GetComponent<Button>().interactable = true;
            btn_vids_all_lock[11].SetActive(false);
        }
        if (PlayerPrefs.GetInt("lvl_loading") >= 19)
        {
            btn_vids_all[12].SetActive(true);
            btn_vids_all[12].GetComponent<Button>().interactable = true;
            btn_vids_all_lock[12].SetActive(false);
        }

        // A finished game unlocks all video buttons from index 1 on and shows the level-select
        // button. btn_vids_all_lock must be at least as long as btn_vids_all for this loop.
        if (PlayerPrefs.GetInt("game_ended") == 1)
        {
            btn_show_vid.SetActive(true);
            btn_slect_level.SetActive(true);
            for (int i = 1; i < btn_vids_all.Length; i++)
            {
                btn_vids_all[i].SetActive(true);
                btn_vids_all[i].GetComponent<Button>().interactable = true;
                btn_vids_all_lock[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Low-end preset. It turns off bloom and both post-processing profiles through their handlers,
    /// checks the two super-fast toggles and applies quality level 3, which btn_geraphic_lvl must
    /// have.
    /// </summary>
    public void auto_detect()
    {
        toggle_bloom.isOn = false;
        on_off_bloom();
        toggle_post.isOn = false;
        on_off_post();
        toggle_super_post.isOn = false;
        on_off_super_post();
        toggle_superfast_texture.isOn = true;
        toggle_superfast_light.isOn = true;
        changegraphicsetting(3);
    }

    /// <summary>
    /// Flips the mission-select panel. select_mission calls it too, so it closes a panel that is
    /// open.
    /// </summary>
    public void open_panel_select_mission()
    {
        if (panel_select_mission.activeInHierarchy)
        {
            panel_select_mission.SetActive(false);
        }
        else
        {
            panel_select_mission.SetActive(true);
        }
    }

    /// <summary>
    /// Loads build index nm directly, without check_loading and without the progress text that
    /// loadingprp shows.
    /// </summary>
    public void select_mission(int nm)
    {
        open_panel_select_mission();
        ui_menu.SetActive(false);
        player_anim.SetBool("play", true);
        SceneManager.LoadSceneAsync(nm);
    }

    /// <summary>
    /// Resets story progress to a fresh start, clears camera_0 to camera_99, then starts build
    /// index 1. Graphics keys and game_ended are not
    /// touched, so unlocked videos and level select stay available.
    /// </summary>
    public void start_clear_mission()
    {
        // Resets one hundred camera slots. A later loop would have to change with this count.
        for (int i = 0; i < 100; i++)
        {
            PlayerPrefs.SetInt("camera_" + i, 0);
        }
        PlayerPrefs.SetInt("all_camera", 0);
        PlayerPrefs.SetInt("lvl_loading", 0);
        PlayerPrefs.SetInt("lvl_1_start", 0); 
        PlayerPrefs.SetInt("lvl_1_report", 0);
        PlayerPrefs.SetInt("first_help", 0);
        PlayerPrefs.SetInt("lvl_2_start", 0);
        PlayerPrefs.SetInt("lvl_2_magazine", 0);
        PlayerPrefs.SetInt("lvl_3_1_start", 0);
        PlayerPrefs.SetInt("lvl_3_sandogh", 0);
        PlayerPrefs.SetInt("lvl3_kifpool", 0);
        PlayerPrefs.SetInt("lvl_last3", 0);
        PlayerPrefs.SetInt("lvl_3_1_paper", 0);
        PlayerPrefs.SetInt("lvl_3_1_maftoolbor", 0);
        PlayerPrefs.SetInt("lvl_3_1_start", 0);
        PlayerPrefs.SetInt("lvl_3_1_maftoolbor", 0);
        PlayerPrefs.SetInt("lvl_3_1_fuse", 0);
        PlayerPrefs.SetInt("lvl_4_1_circle", 0);
        PlayerPrefs.SetInt("lvl_4_door_herasat", 0);
        PlayerPrefs.SetInt("lvl_4_door202_key", 0);
        PlayerPrefs.SetInt("lvl_4_safebox", 0);
        PlayerPrefs.SetInt("lvl4_daftarche", 0);
        PlayerPrefs.SetInt("lvl_4_1_start", 0);
        PlayerPrefs.SetInt("lvl_last4", 0);
        PlayerPrefs.SetInt("lvl_5_start", 0);
        PlayerPrefs.SetInt("lvl_5_mobile", 0);
        PlayerPrefs.SetInt("lvl_6_start", 0);
        PlayerPrefs.SetInt("lvl_last6", 0);
        PlayerPrefs.SetInt("lvl_6_2_giji", 0);
        PlayerPrefs.SetInt("lvl_6_1_start", 0);
        PlayerPrefs.SetInt("lvl6_1_parvandeye1", 0);
        PlayerPrefs.SetInt("lvl6_1_parvandeye2", 0);
        PlayerPrefs.SetInt("lvl_6_2_start", 0);
        PlayerPrefs.SetInt("lvl_6_2_giji", 0);
        PlayerPrefs.SetInt("lvl_6_2_giji_boss_fight", 0);
        PlayerPrefs.SetInt("lvl_6_2_rooh", 0);
        PlayerPrefs.SetInt("lvl_7_start", 0);
        PlayerPrefs.SetInt("lvl_7_3_circle1", 0);
        PlayerPrefs.SetInt("keshabilvl7_chekced", 0);
        PlayerPrefs.SetInt("lvl7_circle_door_puted", 0);
        PlayerPrefs.SetInt("lvl_7_1_start", 0);
        PlayerPrefs.SetInt("lvl_7_1_paper", 0);
        PlayerPrefs.SetInt("lvl_last7", 0);
        PlayerPrefs.SetInt("first_boz", 0);
        PlayerPrefs.SetInt("lvl_7_2_start", 0);
        PlayerPrefs.SetInt("lvl_7_2_pc1", 0);
        PlayerPrefs.SetInt("lvl_7_2_pc2", 0);
        PlayerPrefs.SetInt("lvl_7_2_pc3", 0);
        PlayerPrefs.SetInt("lvl_7_2_pc4", 0);
        PlayerPrefs.SetInt("lvl_7_2_paper", 0);
        PlayerPrefs.SetInt("lvl_7_3_start", 0);
        PlayerPrefs.SetInt("lvl_7_3_kit1", 0);
        PlayerPrefs.SetInt("lvl_7_3_kit2", 0);
        PlayerPrefs.SetInt("lvl_7_3_kit3", 0);
        PlayerPrefs.SetInt("lvl_7_3_circle1", 0);
        PlayerPrefs.SetInt("lvl_7_3_info1", 0);
        PlayerPrefs.SetInt("lvl_7_3_info2", 0);
        PlayerPrefs.SetInt("lvl_7_4_start", 0);
        PlayerPrefs.SetInt("lvl_7_4_kart1", 0);
        PlayerPrefs.SetInt("lvl_7_5_start", 0);
        PlayerPrefs.SetInt("lvl_7_5_kart1", 0);
        PlayerPrefs.SetInt("lvl_7_5_info1", 0);
        PlayerPrefs.SetInt("lvl_8_start", 0);
        PlayerPrefs.SetInt("lvl_9_start", 0);
        PlayerPrefs.SetInt("lvl_10_start", 0);
        PlayerPrefs.SetInt("lvl_11_start", 0);
        PlayerPrefs.SetInt("lvl_last11", 0);
        PlayerPrefs.SetInt("lvl11_sarbaz_alive", 0);
        PlayerPrefs.SetInt("lvl11_sarbaz_dead", 0);
        PlayerPrefs.SetInt("lvl11_loh_ihave", 0);
        PlayerPrefs.SetInt("lvl11_loh_puted", 0);
        PlayerPrefs.SetInt("lvl11_cart_go_to_12", 0);
        PlayerPrefs.SetInt("lvl_11_1_start", 0);
        PlayerPrefs.SetInt("lvl_11_2_start", 0);
        PlayerPrefs.SetInt("lvl11_2_key_herasat", 0);
        PlayerPrefs.SetInt("lvl11_info_saat1", 0);
        PlayerPrefs.SetInt("lvl_11_2_saats_solved", 0);
        PlayerPrefs.SetInt("lvl_11_2_herasat_start", 0);
        PlayerPrefs.SetInt("lvl11_card_door_11_1", 0);
        PlayerPrefs.SetInt("lvl11_card_door_11_1_1", 0);
        PlayerPrefs.SetInt("lvl11_card_door_11_1_2", 0);
        PlayerPrefs.SetInt("lvl11_2_key_farman", 0);
        PlayerPrefs.SetInt("lvl11_info_saat2", 0);
        PlayerPrefs.SetInt("lvl_11_2_herasat_ghofl_taki", 0);
        PlayerPrefs.SetInt("lvl11_2_herasat_boos_idcard", 0);
        PlayerPrefs.SetInt("lvl11_2_key_anbari", 0);
        PlayerPrefs.SetInt("lvl_11_2_herasat_pc", 0);
        PlayerPrefs.SetInt("lvl_11_2_herasat_ghofl_taki_kilid", 0);
        PlayerPrefs.SetInt("lvl11_2_farman_muse_boos_card", 0);
        PlayerPrefs.SetInt("lvl11_1_1_kilide_11_2_herasat_door_boos", 0);
        PlayerPrefs.SetInt("lvl11_2_herasat_boos_idcard_put", 0);
        PlayerPrefs.SetInt("lvl11_2_farman_muse_boos_card_put", 0);
        PlayerPrefs.SetInt("lvl11_info_saat3", 0);
        PlayerPrefs.SetInt("lvl11_1_1_circle", 0);
        PlayerPrefs.SetInt("lvl11_1_1_tabar", 0);
        PlayerPrefs.SetInt("tabar_show", 0);
        PlayerPrefs.SetInt("lvl_11_2_farman_start", 0);
        PlayerPrefs.SetInt("lvl11_2_farman_safebox_cricle_put", 0);
        PlayerPrefs.SetInt("lvl11_2_farman_safebox_cricle", 0);
        PlayerPrefs.SetInt("lvl11_2_farman_safbox_solved", 0);
        PlayerPrefs.SetInt("kiomarth_end", 0);
        PlayerPrefs.SetInt("lvl11_info_saat4", 0);
        PlayerPrefs.SetInt("pelak_mar", 0);
        PlayerPrefs.SetInt("lvl_last13", 0);
        PlayerPrefs.SetInt("lvl_13_2_1_dialuge_start", 0);
        PlayerPrefs.SetInt("lvl13_hard_get", 0);
        PlayerPrefs.SetInt("lvl13_hard_put", 0);
        PlayerPrefs.SetInt("lvl13_hard_end", 0);
        PlayerPrefs.SetInt("lvl13_flash1", 0);
        PlayerPrefs.SetInt("lvl13_flash2", 0);
        PlayerPrefs.SetInt("lvl13_flash3", 0);
        PlayerPrefs.SetInt("lvl13_flash4", 0);
        PlayerPrefs.SetInt("lvl13_flash5", 0);
        PlayerPrefs.SetInt("lvl13_flash6", 0);
        PlayerPrefs.SetInt("lvl13_flash1_end", 0);
        PlayerPrefs.SetInt("lvl13_flash2_end", 0);
        PlayerPrefs.SetInt("lvl13_flash3_end", 0);
        PlayerPrefs.SetInt("lvl13_flash4_end", 0);
        PlayerPrefs.SetInt("lvl13_flash5_end", 0);
        PlayerPrefs.SetInt("lvl13_flash6_end", 0);
        PlayerPrefs.SetInt("lvl_14_start", 0);
        PlayerPrefs.SetInt("lvl_14_1_start", 0);
        PlayerPrefs.SetInt("lvl_last13", 0);
        PlayerPrefs.SetInt("lvl13_hard_get", 0);
        PlayerPrefs.SetInt("lvl13_hard_put", 0);
        PlayerPrefs.SetInt("lvl13_hard_end", 0);
        PlayerPrefs.SetInt("door14_1", 0);
        PlayerPrefs.SetInt("lvl_14_1_paper_hard", 0);
        PlayerPrefs.SetInt("lvl_15_start", 0);
        PlayerPrefs.SetInt("lvl_last15", 0);
        PlayerPrefs.SetInt("swat_end", 0);
        PlayerPrefs.SetInt("swat_started", 0);
        PlayerPrefs.SetInt("lvl_17_start", 0);
        PlayerPrefs.SetInt("lvl_last17", 0);
        PlayerPrefs.SetInt("lvl17_ahrom", 0);
        PlayerPrefs.SetInt("lvl17_ahrom_puted", 0);
        PlayerPrefs.SetInt("lvl17_ahrom_solved", 0);
        PlayerPrefs.SetInt("lvl_17_1_start", 0);
        PlayerPrefs.SetInt("lvl_18_start", 0);
        PlayerPrefs.SetInt("lvl_18last", 0);
        PlayerPrefs.SetInt("poisen_pump1", 0);
        PlayerPrefs.SetInt("poisen_pump2", 0);
        PlayerPrefs.SetInt("poisen_pump3", 0);
        PlayerPrefs.SetInt("poisen_pump4", 0);
        PlayerPrefs.SetInt("poisen_pump5", 0);
        PlayerPrefs.SetInt("poisen_pump6", 0);
        PlayerPrefs.SetInt("lvl_18_1_start", 0);
        PlayerPrefs.SetInt("lvl18_door_felezi", 0);
        PlayerPrefs.SetInt("lvl_19_start", 0);

        // These keys are reset here but are not part of the string built by crt_string.
        PlayerPrefs.SetInt("zombiealone1", 0);
        PlayerPrefs.SetInt("zombiealone2", 0);
        PlayerPrefs.SetInt("zombiealone3", 0);
        PlayerPrefs.SetInt("zombiealone4", 0);
        PlayerPrefs.SetInt("zombiealone5", 0);
        PlayerPrefs.SetInt("zombiealone6", 0);
        PlayerPrefs.SetInt("boz1", 0);
        PlayerPrefs.SetInt("boz2", 0);
        PlayerPrefs.SetInt("boz3", 0);
        PlayerPrefs.SetInt("boz4", 0);
        PlayerPrefs.SetInt("boz5", 0);
        PlayerPrefs.SetInt("boz6", 0);
        PlayerPrefs.SetInt("boz7", 0);

        // Save runs before the load starts, so the reset is on disk before the scene changes.
        PlayerPrefs.Save();
        select_mission(1);
    }
    public void exit_game()
    {
        Application.Quit();
    }

    /// <summary>
    /// Opening the panel hides every page and shows page 0. Closing it sets nm_panel_help back to
    /// 0, so the next opening starts from the first page again. helps must not be empty.
    /// </summary>
    public void show_help_panel()
    {
        if (panel_help.activeInHierarchy)
        {
            panel_help.SetActive(false);
            nm_panel_help = 0;
        }
        else
        {
            panel_help.SetActive(true);
            for (int i = 0; i < helps.Length; i++)
            {
                helps[i].SetActive(false);
            }
            helps[0].SetActive(true);
        }
    }

    /// <summary>
    /// Moves to the next help page. On the last page it calls show_help_panel instead, which closes
    /// the panel. For example, with three pages, the third press from page 0 closes it.
    /// </summary>
    public void show_next_help()
    {
        if (nm_panel_help < helps.Length - 1)
        {
            nm_panel_help++;
            for (int i = 0; i < helps.Length; i++)
            {
                helps[i].SetActive(false);
            }
            helps[nm_panel_help].SetActive(true);
        }
        else
        {
            show_help_panel();
        }
    }

    /// <summary>
    /// Deletes fixed numbered key families: base0 to base11, fight0 to fight4, swatedit0 to
    /// swatedit11 and kimarthedit0 to kimarthedit2. Deleted keys then read as their defaults.
    /// </summary>
    public void delet_all_pos_key()
    {
        for (int i = 0; i < 12; i++)
        {
            PlayerPrefs.DeleteKey("base" + i);
        }
        for (int i = 0; i < 5; i++)
        {
            PlayerPrefs.DeleteKey("fight" + i);
        }
        for (int i = 0; i < 12; i++)
        {
            PlayerPrefs.DeleteKey("swatedit" + i);
        }
        for (int i = 0; i < 3; i++)
        {
            PlayerPrefs.DeleteKey("kimarthedit" + i);
        }
    }


}
