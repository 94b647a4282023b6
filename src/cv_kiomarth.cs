/*
 * Runs the in-game UI for a kiomarth_controller player. Action buttons are passed to the player,
 * and the settings panels read and write PlayerPrefs keys that switch the player's post, bloom and
 * beauty components, swap material shaders, toggle scene lights, pick the quality level and set
 * AudioMixer volumes. Awake finds the player and camera, then calls initilize_setting: on first
 * run it writes default keys, and later it replays stored keys through check_advance_setting_item
 * into the toggles and their on_off handlers. Panels share Time.timeScale and the Canvas
 * sortingOrder: an open panel raises the canvas to 4 and a closed one drops it to -1, and the
 * customize panel and pause menu stop time. show_game_over fades in an image, then shows the
 * restart and menu buttons and stops time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;

public class cv_kiomarth : MonoBehaviour
{
    /// <summary>
    /// Found with FindObjectOfType in Awake when not assigned. Its post, bloom and beauty
    /// components, player_pointlight and rotate_speed are what the settings handlers change.
    /// </summary>
    public kiomarth_controller player;
    public Image img_sight;
    public Vector3 sight_pos;
    public GameObject player_cam;
    public float falt;

    //joysticks
    public VirtualJoystick joy1;
    public FixedTouchField touch_field;
    //camer rotate speed
    public Slider sld_speed_cam;

    //pelk
    public GameObject pelk_obj;
    public Animator pelk_anim;

    //open panel 
    public GameObject panel_action;
    public GameObject panel_setting;

    //game over panel
    public GameObject panel_game_over;
    public Image image_game_over;

    //pause menu panel
    public GameObject panel_pause_menu;

    //post manully
    public GameObject post_manull;
    public GameObject base_toogle_post_manully_img;
    public RawImage post_img;
    /// <summary>
    /// Only indices 0 and 1 are read, by change_post_img, so the array needs at least two textures;
    /// nmimg records which one is shown.
    /// </summary>
    public Texture[] imgs_post;
    public int nmimg;

    //setting pannell cildren
    public GameObject setting_panel;
    public Button[] btn_geraphic_lvl;
    public Color color_btn_selected;
    public Color color_btn_defult;

    //advance setting toggles
    public Toggle toggle_post_manully;
    public Toggle toggle_post_manully_img;
    public Toggle toggle_post;
    public Toggle toggle_super_post;
    public Toggle toggle_beutify;
    public Toggle toggle_bloom;
    public Toggle toggle_superfast_light;
    public Toggle toggle_superfast_texture;

    /// <summary>
    /// Filled with every Light found when the fast-light toggle is turned on. Turning it off
    /// reactivates exactly those objects, so lights added after the last turn-on are not touched.
    /// </summary>
    public Light[] pointlights;

    public GameObject img_line1;
    public Image img_fade;

    //end game 
    public bool game_end;
    public GameObject btn_restart_lvl;
    public GameObject btn_back_to_menu;
    public Text txt_game_over;

    //post_profiles
    public PostProcessingProfile profile_post1;
    public PostProcessingProfile profile_post2;


    /// <summary>
    /// FadeIn yields this between steps and adds Time.deltaTime after each one, so the fade
    /// advances with frame time.
    /// </summary>
    private YieldInstruction fadeInstruction = new YieldInstruction();

    //edit panel
    public GameObject panel_customize;
    public GameObject panel_sound;
    /// <summary>
    /// Each drag_drop restores its saved position in Start through set_up_key_pos and returns to
    /// its default through reset_edit.
    /// </summary>
    public drag_drop[] all_editable_btn;

    /// <summary>
    /// musicvol, sfxvol and dialugevol are each used both as exposed mixer parameter names and as
    /// PlayerPrefs keys by the volume setters.
    /// </summary>
    public AudioMixer mixer;
    public Slider sld_music;
    public Slider sld_sfx;
    public Slider sld_dialuge;

    void Awake()
    {
        
        // Time.timeScale carries across scene loads, and FadeIn leaves it at 0 before restartgame
        // or exit_to_menu loads a scene, so the new scene must restart time here.
        Time.timeScale = 1;
        
        if(player_cam == null)
        {
            player_cam = Camera.main.gameObject;
        }

        if(player == null)
        {
            player = FindObjectOfType<kiomarth_controller>();
        }
            // Runs in Awake so stored settings reach the player's components before any Start.
            initilize_setting();
            
    }



    void Start()
    {

        set_up_key_pos();
        // On a first run Awake has already written this flag, so this branch runs then too and
        // loads volume keys that read 0 because they were never set.
        if(PlayerPrefs.GetInt("first_setting_geraphic") == 1)
        {
            set_sld_snd();
        }

    }


    public void pelk()
    {
        StartCoroutine(pelk_zadan());
    }
    public void run()
    {
        player.run();
    }
    public void crouch()
    {
        player.crouch();
    }
    /// <summary>
    /// Shows pelk_obj and holds the "pelk" animator bool true for two seconds. WaitForSeconds uses
    /// scaled time, so the wait stalls while timeScale is 0.
    /// </summary>
    IEnumerator pelk_zadan()
    {
        pelk_obj.SetActive(true);
        pelk_anim.SetBool("pelk", true);
        yield return new WaitForSeconds(2);
        pelk_anim.SetBool("pelk", false);
    }
    public void close_panel_action()
    {
        panel_action.SetActive(false);
    }
    public void open_panel_action()
    {
        panel_action.SetActive(true);
    }
    /// <summary>
    /// first_setting_geraphic marks that defaults exist. When it is set, stored keys are applied to
    /// the UI and player. When it is not, bloom, post and super_post are written off and beutify,
    /// post_manully and change_post_img on, the three matching toggles are turned on, and the flag
    /// is saved so this branch runs only once.
    /// </summary>
    public void initilize_setting()
    {
        if (PlayerPrefs.GetInt("first_setting_geraphic") == 1)
        {
            check_advance_setting_item();
            set_sld_snd();
        }
        else
        {
            PlayerPrefs.SetInt("bloom", 0);
            PlayerPrefs.SetInt("post", 0);
            PlayerPrefs.SetInt("super_post", 0);
            PlayerPrefs.SetInt("beutify", 1);
            PlayerPrefs.SetInt("post_manully", 1);
            PlayerPrefs.SetInt("change_post_img", 1);

            toggle_beutify.isOn = true;
            toggle_post_manully.isOn = true;
            toggle_post_manully_img.isOn = true;
            // GetFloat returns 0 for a missing key, so on a first run the slider gets 0 unless
            // speedcam3 was already saved.
            sld_speed_cam.value = PlayerPrefs.GetFloat("speedcam3");

            PlayerPrefs.SetInt("first_setting_geraphic", 1);
            PlayerPrefs.Save();
        }
    }


    /// <summary>
    /// Each on_off handler reads its toggle, applies it to the player component, then writes 1 or 0
    /// to its key and saves.
    /// </summary>
    public void on_off_bloom()
    {
        if (toggle_bloom.isOn)
        {
            player.bloom.enabled = true;
            PlayerPrefs.SetInt("bloom", 1);
            PlayerPrefs.Save();    
        }
        else
        {
            player.bloom.enabled = false;
            PlayerPrefs.SetInt("bloom", 0);
            PlayerPrefs.Save();    
        }
    }
    /// <summary>
    /// Post and super post share player.post and exclude each other. Turning post on clears the
    /// super toggle and key, then uses profile_post1. on_off_super_post does the reverse with
    /// profile_post2. Turning either off disables player.post whatever the other toggle holds.
    /// </summary>
    public void on_off_post()
    {
        if (toggle_post.isOn)
        {
            if (toggle_super_post.isOn)
            {
                toggle_super_post.isOn = false;
                PlayerPrefs.SetInt("super_post", 0);
                PlayerPrefs.Save();
            }
            player.post.enabled = true;
            player.post.profile = profile_post1;
            PlayerPrefs.SetInt("post", 1);
            PlayerPrefs.Save();

        }
        else
        {
            player.post.enabled = false;
            PlayerPrefs.SetInt("post", 0);
            PlayerPrefs.Save();
        }
    }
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
            player.post.enabled = true;
            player.post.profile = profile_post2;
            PlayerPrefs.SetInt("super_post", 1);
            PlayerPrefs.Save();

        }
        else
        {
            player.post.enabled = false;
            PlayerPrefs.SetInt("super_post", 0);
            PlayerPrefs.Save();
        }
    }
    public void on_off_beutify()
    {
        if (toggle_beutify.isOn)
        {
            player.beauty.enabled = true;
            PlayerPrefs.SetInt("beutify", 1);
            PlayerPrefs.Save();

        }
        else
        {
            player.beauty.enabled = false;
            PlayerPrefs.SetInt("beutify", 0);
            PlayerPrefs.Save();
        }
    }
    /// <summary>
    /// Turned on, this walks the materials of every skinned and plain mesh renderer found.
    /// Materials that use Standard with _Mode 0 and no _EMISSION keyword switch to Mobile/Bumped
    /// Diffuse. Turned off, every material on the mobile shader goes back to Standard. Reading
    /// .materials makes per-renderer copies, so shared material assets keep their shader.
    /// </summary>
    public void on_off_super_fast_texture()
    {



        if (toggle_superfast_texture.isOn)
        {


            Shader shader = Shader.Find("Mobile/Bumped Diffuse");
            SkinnedMeshRenderer[] skinmesh = FindObjectsOfType<SkinnedMeshRenderer>();
            MeshRenderer[] mesh = FindObjectsOfType<MeshRenderer>();

            for (int i = 0; i < skinmesh.Length; i++)
            {
                for (int j = 0; j < skinmesh[i].materials.Length; j++)
                {
                    if (skinmesh[i].materials[j].shader.name == "Standard" &&
                        skinmesh[i].materials[j].GetFloat("_Mode") == 0 &&
                        !skinmesh[i].materials[j].IsKeywordEnabled("_EMISSION"))
                    {
                        skinmesh[i].materials[j].shader = shader;
                    }
                }
            }
            for (int i = 0; i < mesh.Length; i++)
            {
                for (int j = 0; j < mesh[i].materials.Length; j++)
                {
                    if (mesh[i].materials[j].shader.name == "Standard" &&
                        mesh[i].materials[j].GetFloat("_Mode") == 0 &&
                        !mesh[i].materials[j].IsKeywordEnabled("_EMISSION"))
                    {
                        mesh[i].materials[j].shader = shader;
                    }
                }
            }

            PlayerPrefs.SetInt("superfast_txt", 1);
            PlayerPrefs.Save();

        }
        else
        {


            Shader shader = Shader.Find("Standard");
            SkinnedMeshRenderer[] skinmesh = FindObjectsOfType<SkinnedMeshRenderer>();
            MeshRenderer[] mesh = FindObjectsOfType<MeshRenderer>();

            for (int i = 0; i < skinmesh.Length; i++)
            {
                for (int j = 0; j < skinmesh[i].materials.Length; j++)
                {
                    if (skinmesh[i].materials[j].shader.name == "Mobile/Bumped Diffuse")
                    {
                        skinmesh[i].materials[j].shader = shader;
                    }
                }
            }
            for (int i = 0; i < mesh.Length; i++)
            {
                for (int j = 0; j < mesh[i].materials.Length; j++)
                {
                    if (mesh[i].materials[j].shader.name == "Mobile/Bumped Diffuse")
                    {
                        mesh[i].materials[j].shader = shader;
                    }
                }
            }

            PlayerPrefs.SetInt("superfast_txt", 0);
            PlayerPrefs.Save();
        }
    }
    /// <summary>
    /// Turned on, this deactivates the GameObject of every Light found, then activates
    /// player.player_pointlight. That order matters: if that object carries a Light, the loop
    /// switched it off, and the last step turns it back on.
    /// </summary>
    public void on_off_super_fast_light()
    {
        if (toggle_superfast_light.isOn)
        {
            pointlights = FindObjectsOfType<Light>();
            for (int i = 0; i < pointlights.Length; i++)
            {
                pointlights[i].gameObject.SetActive(false);
            }
            player.player_pointlight.SetActive(true);
            PlayerPrefs.SetInt("superfast_light", 1);
            PlayerPrefs.Save();
        }
        else
        {
            for (int i = 0; i < pointlights.Length; i++)
            {
                pointlights[i].gameObject.SetActive(true);
            }
            player.player_pointlight.SetActive(false);
            PlayerPrefs.SetInt("superfast_light", 0);
            PlayerPrefs.Save();
        }
    }
    /// <summary>
    /// Shows or hides the post_manull overlay together with the toggle that picks its image.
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
    /// Toggle on selects imgs_post[1] and off selects imgs_post[0]; the choice is saved to
    /// change_post_img.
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
    /// Switches the settings panel. Closing hides the settings, sound and customize panels, shows
    /// the action panel and drops the canvas to -1. Opening raises the canvas to 4 and hides the
    /// others. If customize was open it restores timeScale, which open_panel_edit had set to 0.
    /// getgraphic then refreshes the quality buttons and reapplies the advanced toggles.
    /// </summary>
    public void setting()
    {
        if (setting_panel.activeInHierarchy)
        {
            setting_panel.SetActive(false);
            panel_sound.SetActive(false);
            panel_customize.SetActive(false);
            panel_action.SetActive(true);
            GetComponent<Canvas>().sortingOrder = -1;
        }
        else
        {
            GetComponent<Canvas>().sortingOrder = 4;
            setting_panel.SetActive(true);
            panel_action.SetActive(false);
            panel_sound.SetActive(false);
            if (panel_customize.activeInHierarchy) Time.timeScale = 1;
            panel_customize.SetActive(false);
                getgraphic();
        }
    }
    public void getgraphic()
    {

        // "quality" defaults to the current level when unset; it also indexes btn_geraphic_lvl, so
        // that array must cover every stored level.
        QualitySettings.SetQualityLevel(PlayerPrefs.GetInt("quality", QualitySettings.GetQualityLevel()));
        for (int i = 0; i < btn_geraphic_lvl.Length; i++)
        {
            btn_geraphic_lvl[i].image.color = color_btn_defult;
        }
        btn_geraphic_lvl[PlayerPrefs.GetInt("quality", QualitySettings.GetQualityLevel())].image.color = color_btn_selected;
        // This applies the stored settings through their handlers as well as showing them on the
        // toggles.
        check_advance_setting_item();
    }

    /// <summary>
    /// Copies each stored key to its toggle: 1 turns it on, and any other value, including a
    /// missing key, turns it off. It also sets the camera slider, then runs the handlers so the
    /// player's components match.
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

        sld_speed_cam.value = PlayerPrefs.GetFloat("speedcam3");
        on_off_bloom();
        on_off_post();
        // Runs the super post handler only when post is off. With post=1 and super_post=0,
        // on_off_post has just enabled profile_post1, and calling on_off_super_post would take its
        // off branch and disable player.post again. If both keys were 1, on_off_post has already
        // cleared super, so post wins.
        if (!toggle_post.isOn)
        {
            on_off_super_post();
        }

        post_manully_on_off();

        change_post_img();
        on_off_beutify();
    }

    /// <summary>
    /// Turns off bloom, post and super post through their handlers and writes those keys. It sets
    /// the fast texture and fast light toggles on and selects quality level 3, which needs
    /// btn_geraphic_lvl to hold more than three buttons.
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

    public void set_slider_cam_speed(int m)
    {
        // Applies the slider to the player and stores it as speedcam3, the key that
        // initilize_setting and check_advance_setting_item read back.
        player.rotate_speed = sld_speed_cam.value;
        PlayerPrefs.SetFloat("speedcam3", sld_speed_cam.value);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Changes only the player's components. Toggles and keys stay as they are, so
    /// check_advance_setting_item restores the stored state.
    /// </summary>
    public void all_option_off()
    {
        player.post.enabled = false;
        player.beauty.enabled = false;
        player.bloom.enabled = false;

    }
    /// <summary>
    /// nm must be a valid index into btn_geraphic_lvl and the quality levels. The saved value is
    /// the level QualitySettings reports after the change, and getgraphic reads that value back;
    /// passing true also applies the costly changes.
    /// </summary>
    public void changegraphicsetting(int nm)
    {

        for (int i = 0; i < btn_geraphic_lvl.Length; i++)
        {
            btn_geraphic_lvl[i].image.color = color_btn_defult;
        }
        btn_geraphic_lvl[nm].image.color = color_btn_selected;
        QualitySettings.SetQualityLevel(nm, true);
        PlayerPrefs.SetInt("quality", QualitySettings.GetQualityLevel());
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Time stops while the pause menu is open and resumes at normal speed when it closes.
    /// </summary>
    public void pause_game()
    {
        if (panel_pause_menu.activeInHierarchy)
        {
            panel_pause_menu.SetActive(false);
            Time.timeScale = 1;
        }
        else
        {
            panel_pause_menu.SetActive(true);
            Time.timeScale = 0;
        }
    }

    /// <summary>
    /// Hides the action panel, marks the player dead, and fades image_game_over in over 3 seconds
    /// after a 1 second delay.
    /// </summary>
    public void show_game_over()
    {
        if (!game_end)
        {
            close_panel_action();
            game_end = true;
            player.dead = true;
            panel_game_over.SetActive(true);
            StartCoroutine(FadeIn(image_game_over, 3, 1));
        }
    }
    /// <summary>
    /// Disables the camera_kiomarth_controller on player_cam so it cannot turn the camera back,
    /// then turns Camera.main to face ai once.
    /// </summary>
    public void lookat_ai(Transform ai)
    {
        player_cam.GetComponent<camera_kiomarth_controller>().enabled = false;
        Camera.main.transform.LookAt(ai);
    }
    /// <summary>
    /// Alpha is elapsed/fadeTime clamped to 0..1. With fadeTime 3 and 1.5 s elapsed, alpha is 0.5.
    /// The loop depends on Time.deltaTime, so timeScale is set to 0 only after the fade has
    /// finished.
    /// </summary>
    IEnumerator FadeIn(Image image, float fadeTime, float delay)
    {

        yield return new WaitForSeconds(delay);
        float elapsedTime = 0.0f;
        Color c = image.color;
        while (elapsedTime < fadeTime)
        {
            yield return fadeInstruction;
            elapsedTime += Time.deltaTime;
            c.a = Mathf.Clamp01(elapsedTime / fadeTime);
            image.color = c;
        }
        txt_game_over.gameObject.SetActive(true);
        btn_back_to_menu.SetActive(true);
        btn_restart_lvl.SetActive(true);
        Time.timeScale = 0;
    }

    public void exit_to_menu()
    {
        // Loads build index 0. Awake in the loaded scene sets timeScale back to 1.
        SceneManager.LoadSceneAsync(0);
    }
    public void restartgame()
    {
        SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().name);
    }
    /// <summary>
    /// Does nothing once the player is dead. Opening customize stops time and hides the settings
    /// and sound panels; closing it resumes time, drops the canvas and shows the action panel.
    /// </summary>
    public void open_panel_edit()
    {
        if (!player.dead)
        {
            if (!panel_customize.activeInHierarchy)
            {

                GetComponent<Canvas>().sortingOrder = 4;
                setting_panel.SetActive(false);
                panel_sound.SetActive(false);
                Time.timeScale = 0;
                panel_customize.SetActive(true);
            }
            else
            {
                GetComponent<Canvas>().sortingOrder = -1;
                Time.timeScale = 1;
                panel_customize.SetActive(false);
                open_panel_action();
            }
        }
    }
    /// <summary>
    /// Unlike customize, the sound panel does not stop time. If customize was open, time resumes
    /// before it is hidden.
    /// </summary>
    public void open_panel_sound()
    {
        if (!player.dead)
        {
            if (!panel_sound.activeInHierarchy)
            {

                GetComponent<Canvas>().sortingOrder = 4;
                setting_panel.SetActive(false);
                if (panel_customize.activeInHierarchy) Time.timeScale = 1;
                panel_customize.SetActive(false);
                panel_sound.SetActive(true);
            }
            else
            {
                GetComponent<Canvas>().sortingOrder = -1;
                panel_sound.SetActive(false);
                open_panel_action();
            }
        }
    }
    public void reset_edit()
    {
        for (int i = 0; i < all_editable_btn.Length; i++)
        {
            all_editable_btn[i].Reset_pos();
        }
    }

    public void set_up_key_pos()
    {
        for (int i = 0; i < all_editable_btn.Length; i++)
        {
            all_editable_btn[i].setup_pos_key();
        }
    }

    /// <summary>
    /// Loads each stored volume into its slider and pushes it to the mixer; keys that were never
    /// saved read 0.
    /// </summary>
    public void set_sld_snd()
    {
        sld_music.value = PlayerPrefs.GetFloat("musicvol");
        setvolmusic(sld_music.value);

        sld_sfx.value = PlayerPrefs.GetFloat("sfxvol");
        setvolsfx(sld_sfx.value);

        sld_dialuge.value = PlayerPrefs.GetFloat("dialugevol");
        setvoldialuge(sld_dialuge.value);
    }

    public void setvolmusic(float value)
    {
        mixer.SetFloat("musicvol", value);
        PlayerPrefs.SetFloat("musicvol", value);
        PlayerPrefs.Save();
    }
    public void setvolsfx(float value)
    {
        mixer.SetFloat("sfxvol", value);
        PlayerPrefs.SetFloat("sfxvol", value);
        PlayerPrefs.Save();
    }
    public void setvoldialuge(float value)
    {
        mixer.SetFloat("dialugevol", value);
        PlayerPrefs.SetFloat("dialugevol", value);
        PlayerPrefs.Save();
    }
    public void reset_sld_snd(Slider sld)
    {
        sld.value = 0;
    }
}
