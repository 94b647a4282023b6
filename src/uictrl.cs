/*
 * Drives the in-game HUD and its menus. Button handlers pass actions to the player's
 * charcontroller and hide or restore the action panel around cutscenes, jumps and overlays.
 * Graphics, camera speed and sound settings are stored in PlayerPrefs and applied to the player's
 * effects, the quality level, scene materials and lights, and an AudioMixer. It also shows
 * inventory buttons from saved progress flags, ammo icons, tutorial pages, subtitles and a
 * game-over fade. Menus share one pattern: opening raises this Canvas to sortingOrder 4 and often
 * sets Time.timeScale to 0, and closing restores -1 and 1. Awake writes defaults on first run,
 * then Start applies graphics, flashes, button positions and volumes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


using UnityEngine.SceneManagement;
using UnityEngine.PostProcessing;
using UnityEngine.Audio;
using TMPro;
public class uictrl : MonoBehaviour
{
    public Image joon;
    public GameObject panel_action;

    [Header("****[inventory setting]****")]

    public GameObject panel_inventory, panel_srcoll_view, panel_item_view, panel_zoomed_view;
    /// <summary>
    /// check_item_base activates list_item_btn by fixed indices 0 to 13, so this array needs at
    /// least 14 entries. list_item and list_item_zoomed are each fully hidden before one chosen
    /// entry is shown.
    /// </summary>
    public GameObject[] list_item_btn,list_item, list_item_zoomed;
    [Header("****[END inventory setting]****")]

    [Header("****[gun ammo]****", order = 1)]
    public Image img_gun, img_btn_shoot1, img_btn_shoot2;
    public Sprite img_btn_tir1,img_btn_tir2;
    public Sprite img_gun_difault,img_gun_ak47;
    /// <summary>
    /// The show_*_gun_ammo methods activate the first nm entries of one of these arrays, so nm must
    /// not exceed that array's length.
    /// </summary>
    public GameObject[] ammo_defualt_gun,ammo_ak47_gun;

    public int number_active_timer;
    public GameObject timer1;
    public Image img_timer1;
    public Text txt_timer1;
    public GameObject timer2;
    public Image img_timer2;
    public Text txt_timer2;

    public GameObject btn_kick,btn_jump, cross;
    public charcontroller player;
    public GameObject cam;
    public chaporast rotectrl;
    public FixedTouchField touchfield;
    public VirtualJoystick joymovement;
    public Slider sld_speed_cam;

    public GameObject base_txt_loading;
    public Text txt_name_lvl;
    public Image img_loading1,img_loading2;

    public GameObject base_room_name;
    public Text base_room_name_txt;
    public Image base_room_name_img;

    public GameObject post_manull, base_toogle_post_manully_img;
    public RawImage post_img;
    /// <summary>
    /// change_post_img uses indices 0 and 1, so at least two textures are needed. nmimg records
    /// which of the two is on screen.
    /// </summary>
    public Texture[] imgs_post;
    public int nmimg;

    public GameObject setting_panel;

    public Button[] btn_geraphic_lvl;
    public  Color  color_btn_selected,color_btn_defult;
    public Toggle toggle_post_manully, toggle_post_manully_img, toggle_post, toggle_super_post, toggle_beutify, toggle_bloom, toggle_superfast_light, toggle_superfast_texture;
    /// <summary>
    /// Filled by on_off_super_fast_light when it turns on. Its off branch re-enables exactly the
    /// lights held here, or the ones assigned in the inspector if the on branch has not run.
    /// </summary>
    public Light[] pointlights;
    public Text[] txtvalue;
    public Text txt_msg;

    public GameObject pelk_base;
    public Animator pelk_anim;

    public GameObject base_health_boss;
    public Image health_boss;

    public GameObject base_flash;
    public GameObject[] flashes;
    public GameObject panel_game_over;
    public Image image_game_over;
    public GameObject btn_back_to_menu,btn_restart_lvl;
    public GameObject panel_pause_menu;


    public GameObject panel_tuterial;
    public GameObject[] tuterial_papers;
    public int nm_tut;
    public Image glass_percent;
    public GameObject eynak;
    public AudioSource src_eynak;
    public PostProcessingProfile profile_post1, profile_post2;
    public GameObject myket;
    public GameObject panel_buy;
    public bool customize_ui;
    public GameObject panel_customize, panel_sound;
    public drag_drop[] all_editable_btn;
    public AudioMixer mixer;
    public Slider sld_music, sld_sfx, sld_dialuge;
    /// <summary>
    /// Yielded once per iteration of FadeIn's loop, so the alpha advances one step each frame.
    /// </summary>
    private readonly YieldInstruction fadeInstruction = new YieldInstruction();

  
    public Text txt_sub1,txt_sub2;
    /// <summary>
    /// These hold the running subtitle coroutines so show_sub can stop one before reusing its line.
    /// sub1run and sub2run stay true while their line shows text.
    /// </summary>
    IEnumerator enumsub1,enumsub2;
    public bool sub1run, sub2run;
    private void Awake()
    {
        // timeScale persists across scene loads, and game over, pause, tutorial and customize all
        // set it to 0. Without this reset, a scene reached through restartgame would start frozen.
        Time.timeScale = 1;
        
        cam = Camera.main.gameObject;
        initilize_setting();
    }

    /// <summary>
    /// Fills in player and cam if they are unset. It then chooses between applying saved settings
    /// and writing first-run defaults.
    /// </summary>
    public void initilize_setting()
    {
        if (player == null)
        {
            player = GameObject.FindGameObjectWithTag("Player").GetComponent<charcontroller>();
        }
        if (cam == null)
        {
            cam = Camera.main.gameObject;
        }
        // A value of 1 means the defaults were already written on an earlier run. The saved
        // toggles and volumes are then pushed to the UI and applied.
        if (PlayerPrefs.GetInt("first_setting_geraphic") == 1)
        {
            check_advance_setting_item();
            set_sld_snd();
          

        }
        else
        {

            // First run: the defaults are written to PlayerPrefs, and only the toggles and the
            // camera slider are set here. Start applies the rest, since the flag is already 1 by
            // then.
            PlayerPrefs.SetInt("bloom", 0);
            PlayerPrefs.SetInt("post", 0);
            PlayerPrefs.SetInt("super_post", 0);
            PlayerPrefs.SetInt("beutify",1);
            PlayerPrefs.SetInt("post_manully", 1);
            PlayerPrefs.SetInt("change_post_img", 1);
            toggle_beutify.isOn = true;
            toggle_post_manully.isOn = true;
            toggle_post_manully_img.isOn = true;
            PlayerPrefs.SetInt("nmswitchcam", 0);
            PlayerPrefs.SetFloat("speedcam1", 4f);
            PlayerPrefs.SetFloat("speedcam2",4f);
            PlayerPrefs.SetFloat("speedcam3",3);
            sld_speed_cam.value = PlayerPrefs.GetFloat("speedcam1");
            PlayerPrefs.SetInt("superfast_txt", 0);
            PlayerPrefs.SetInt("superfast_light", 0);
            // The flag is set before Save, so every later launch takes the branch above.
            PlayerPrefs.SetInt("first_setting_geraphic",1);
            PlayerPrefs.SetFloat("musicvol",0);
            PlayerPrefs.SetFloat("sfxvol",0);
            PlayerPrefs.SetFloat("dialugevol",0);
            PlayerPrefs.Save();
        }
    }
    /// <summary>
    /// On a first run, Awake has just written the defaults and set the flag. Because of that, the
    /// check below also applies the default volumes on that first run.
    /// </summary>
    void Start()
    {
     
        getgraphic();
        set_flashes();
        set_up_key_pos();
        if(PlayerPrefs.GetInt("first_setting_geraphic")==1)
        {
            set_sld_snd();
        }

    }

    

   


    #region nokhod ba cut scene joystic o player reset felan

    public void aim()
    {

        player.aiming();
    }

    public void change_camera()
    {
        player.switch_camera();
    }



    public void kick()
    {
        player.kick();
    }

    public void run()
    {

        player.run();

    }

    /// <summary>
    /// Hides the jump button; show_jump is the only method here that shows it again. The action
    /// panel is also taken away for 2 seconds.
    /// </summary>
    public void jump()
    {
        player.jump();
        StartCoroutine(jump_delay());
        hide_jump();
    }
    /// <summary>
    /// close_panel_action resets the joystick and player state, so no other input lands mid-jump.
    /// The wait uses scaled time, so it stalls while timeScale is 0.
    /// </summary>
    IEnumerator jump_delay()
    {
        close_panel_action();
        yield return new WaitForSeconds(2.0f);
        open_panel_action();
    }
    public void reload()
    {
        player.manualreload();
    }

    /// <summary>
    /// The camera is moved back to its normal position only when the player is not in_wall.
    /// Clearing iseecutsce hands control back.
    /// </summary>
    public void open_panel_action()
    {
        panel_action.SetActive(true);
        if (!player.in_wall)
        {
            player.changecamera_pos_normal();
        }
        player.iseecutsce = false;
    }

    /// <summary>
    /// The player is looked up by the "Player" tag if the reference is missing, because the calls
    /// after it use player.
    /// </summary>
    public void close_panel_action()
    {
        panel_action.SetActive(false);

        if (player == null)
        {
            player = GameObject.FindGameObjectWithTag("Player").GetComponent<charcontroller>();
        }
        joymovement.resetjoy();
        player.reset_for_cinematic();
        // run() is called again only while is_runing is set, so it acts as a toggle that ends the
        // run before the cinematic state begins.
        if (player.is_runing)
        {
            run();
        }
        player.iseecutsce = true;

    }
    #endregion

    public void show_jump()
    {
        btn_jump.SetActive(true);
    }

    public void hide_jump()
    {
        btn_jump.SetActive(false);
    }

   

    /// <summary>
    /// The image fades in over 3 seconds after a 1-second delay, then the menu buttons appear and
    /// time stops.
    /// </summary>
    public void game_over()
    {
        panel_game_over.SetActive(true);
        StartCoroutine(FadeIn(image_game_over, 3, 1));
        
    }

    /// <summary>
    /// The fade starts from the image's current color and changes only alpha, which is
    /// elapsed/fadeTime clamped to 0..1. For example, with fadeTime 3, alpha is 0.5 at 1.5 seconds,
    /// and the loop ends at alpha 1. The delay and the fade both use scaled time, so nothing
    /// advances if timeScale is already 0.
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
        btn_back_to_menu.SetActive(true);
        btn_restart_lvl.SetActive(true);
        // Time is frozen only after the loop, because Time.deltaTime would be 0 while frozen and
        // the fade would never finish.
        Time.timeScale = 0;
    }
    

    #region[graphic onoff]
    /// <summary>
    /// Copies the toggle state onto the player's bloom component and stores it as 1 or 0.
    /// </summary>
    public void on_off_bloom()
    {
        if (toggle_bloom.isOn)
        {
            player.bloom.enabled = true;
            PlayerPrefs.SetInt("bloom", 1); PlayerPrefs.Save();
        }
        else
        {
            player.bloom.enabled = false;
            PlayerPrefs.SetInt("bloom", 0); PlayerPrefs.Save();
        }
    }

    

    /// <summary>
    /// post and super_post are kept mutually exclusive. Turning post on clears the super toggle and
    /// its saved flag, and switches the shared player.post component to profile_post1. Turning it
    /// off disables player.post whatever the super toggle shows.
    /// </summary>
    public void on_off_post()
    {
       
        if (toggle_post.isOn)
        {
            if(toggle_super_post.isOn)
            {
                toggle_super_post.isOn = false;
                PlayerPrefs.SetInt("super_post", 0); PlayerPrefs.Save();
            }
            player.post.enabled = true;
            
         player.post.profile = profile_post1;
            PlayerPrefs.SetInt("post", 1); PlayerPrefs.Save();
        }
        else
        {
            player.post.enabled = false;
            PlayerPrefs.SetInt("post", 0); PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Mirror of on_off_post, using profile_post2 on the same player.post component.
    /// </summary>
    public void on_off_super_post()
    {
        if (toggle_super_post.isOn)
        {
            if (toggle_post.isOn)
            {
                toggle_post.isOn = false;
                PlayerPrefs.SetInt("post", 0); PlayerPrefs.Save();
            }
            player.post.enabled = true;
            player.post.profile = profile_post2;
            PlayerPrefs.SetInt("super_post", 1); PlayerPrefs.Save();
        }
        else
        {
            player.post.enabled = false;
            PlayerPrefs.SetInt("super_post", 0); PlayerPrefs.Save();
        }
    }

    public void on_off_beutify()
    {
        if (toggle_beutify.isOn)
        {
            player.beauty.enabled = true;
            PlayerPrefs.SetInt("beutify", 1); PlayerPrefs.Save();
        }
        else
        {
            player.beauty.enabled = false;
            PlayerPrefs.SetInt("beutify", 0); PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// When on, opaque (_Mode 0 in the Standard shader), non-emissive Standard materials on every
    /// active renderer are switched to the mobile shader. When off, every material using the mobile
    /// shader is switched to Standard, including any that did not start as Standard. Objects that
    /// are inactive now, or spawned later, keep their shaders. Reading renderer.materials gives
    /// each renderer its own material instances, so shared material assets are not edited.
    /// </summary>
    public void on_off_super_fast_texture()
    {
        if(toggle_superfast_texture.isOn)
        {
            Shader sdr = Shader.Find("Mobile/Bumped Diffuse");
            SkinnedMeshRenderer[] renders = FindObjectsOfType<SkinnedMeshRenderer>();
            MeshRenderer[] mesh_renders = FindObjectsOfType<MeshRenderer>();
            for (int i = 0; i < renders.Length; i++)
            {
                for (int j = 0; j < renders[i].materials.Length; j++)
                {
                    if (renders[i].materials[j].shader.name == "Standard" && renders[i].materials[j].GetFloat("_Mode") == 0 && !renders[i].materials[j].IsKeywordEnabled("_EMISSION") )
                    {
                        renders[i].materials[j].shader = sdr;
                    }

                }
            }
            for(int k=0;k<mesh_renders.Length;k++)
            {
                for (int j = 0; j <mesh_renders[k].materials.Length; j++)
                {
                    if (mesh_renders[k].materials[j].shader.name == "Standard" && mesh_renders[k].materials[j].GetFloat("_Mode") == 0 && !mesh_renders[k].materials[j].IsKeywordEnabled("_EMISSION"))
                    {
                        mesh_renders[k].materials[j].shader = sdr;
                    }

                }
            }
            PlayerPrefs.SetInt("superfast_txt", 1); PlayerPrefs.Save();
        }
        else
        {
            Shader sdr = Shader.Find("Standard");
            SkinnedMeshRenderer[] renders = FindObjectsOfType<SkinnedMeshRenderer>();
            MeshRenderer[] mesh_renders = FindObjectsOfType<MeshRenderer>();
            for (int i = 0; i < renders.Length; i++)
            {
                for (int j = 0; j < renders[i].materials.Length; j++)
                {
                    if (renders[i].materials[j].shader.name == "Mobile/Bumped Diffuse" )
                    {
                        renders[i].materials[j].shader = sdr;
                    }

                }
            }
            for (int k = 0; k < mesh_renders.Length; k++)
            {
                for (int j = 0; j < mesh_renders[k].materials.Length; j++)
                {
                    if (mesh_renders[k].materials[j].shader.name == "Mobile/Bumped Diffuse" )
                    {
                        mesh_renders[k].materials[j].shader = sdr;
                    }

                }
            }
            PlayerPrefs.SetInt("superfast_txt", 0); PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// The on branch caches every active Light and deactivates its whole GameObject. It enables the
    /// player's own light afterwards, so that light stays on even if the search caught it. The off
    /// branch reactivates the cached objects, then turns the player's light off.
    /// </summary>
    public void on_off_super_fast_light()
    {
        if(toggle_superfast_light.isOn)
        {
            pointlights = FindObjectsOfType<Light>();
            for (int i = 0; i < pointlights.Length; i++)
            {
                pointlights[i].gameObject.SetActive(false);
            }
            player.player_pointlight.SetActive(true);

            PlayerPrefs.SetInt("superfast_light", 1); PlayerPrefs.Save();
        }
        else
        {
            for (int i = 0; i < pointlights.Length; i++)
            {
                pointlights[i].gameObject.SetActive(true);
            }
            player.player_pointlight.SetActive(false);
            PlayerPrefs.SetInt("superfast_light", 0); PlayerPrefs.Save();
        }
    }
    #endregion

    #region post pbr onoff

    /// <summary>
    /// The toggle shows or hides the overlay together with the container of its image toggle, and
    /// stores the choice.
    /// </summary>
    public void post_manully_on_off()
    {
        if(toggle_post_manully.isOn)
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
    /// On selects texture 1 and off selects texture 0, and the choice is mirrored into nmimg and
    /// PlayerPrefs.
    /// </summary>
    public void change_post_img()
    {
        if(toggle_post_manully_img.isOn)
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
    #endregion

    #region[settings pan]
    /// <summary>
    /// Closing only reactivates panel_action and does not call open_panel_action, so the player's
    /// camera and iseecutsce are left unchanged. Opening also closes the customize panel and undoes
    /// its time freeze. It then refreshes the quality buttons and toggles through getgraphic.
    /// </summary>
    public void setting()
    {
      
        if (setting_panel.activeInHierarchy)
        {
            setting_panel.SetActive(false);
            panel_sound.SetActive(false);
            panel_customize.SetActive(false);
            panel_action.SetActive(true);
            gameObject.GetComponent<Canvas>().sortingOrder = -1;

        }
        else
        {
            gameObject.GetComponent<Canvas>().sortingOrder = 4;
            setting_panel.SetActive(true);
            panel_action.SetActive(false);
            panel_sound.SetActive(false);
            if (panel_customize.activeInHierarchy) { Time.timeScale = 1; customize_ui = false; }
            panel_customize.SetActive(false);
            getgraphic();
        }

      

    }
    public void getgraphic()
    {

        // An unset "quality" key keeps the current level. The stored level must be a valid index
        // into btn_geraphic_lvl.
        QualitySettings.SetQualityLevel(PlayerPrefs.GetInt("quality", QualitySettings.GetQualityLevel()));
        // All buttons are reset to the default color, and then the one at the saved quality index
        // is highlighted. A saved quality of 2 highlights btn_geraphic_lvl[2].
        for (int i = 0; i < btn_geraphic_lvl.Length; i++)
        {
            btn_geraphic_lvl[i].image.color = color_btn_defult;

        }
        btn_geraphic_lvl[PlayerPrefs.GetInt("quality", QualitySettings.GetQualityLevel())].image.color = color_btn_selected;
        // This re-applies every saved toggle, so opening settings also re-applies the effects.
        check_advance_setting_item();
    }
    /// <summary>
    /// Bloom and both post options are switched off and applied directly. The two superfast toggles
    /// are only set to on, since their on_off methods are not called here. Quality level 3 is then
    /// chosen, so btn_geraphic_lvl needs at least four entries.
    /// </summary>
    public void auto_detect()
    {


        toggle_bloom.isOn = false; on_off_bloom();
        
        toggle_post.isOn = false; on_off_post();
        toggle_super_post.isOn = false; on_off_super_post();
        toggle_superfast_texture.isOn = true;
        toggle_superfast_light.isOn = true;
        changegraphicsetting(3);
    }

    /// <summary>
    /// Each toggle mirrors its saved int. Any value other than 1 counts as off, including an unset
    /// key, which reads as 0. The superfast toggles are set here, but their effects are not applied
    /// by this method.
    /// </summary>
    public void check_advance_setting_item()
    {

        if (PlayerPrefs.GetInt("bloom") == 1) { toggle_bloom.isOn = true; }
        else { toggle_bloom.isOn = false; }
        if (PlayerPrefs.GetInt("post") == 1) { toggle_post.isOn = true; }
        else { toggle_post.isOn = false; }
        if (PlayerPrefs.GetInt("super_post") == 1) { toggle_super_post.isOn = true; }
        else { toggle_super_post.isOn = false; }
        if (PlayerPrefs.GetInt("beutify") == 1) { toggle_beutify.isOn = true; }
        else { toggle_beutify.isOn = false; }
        if (PlayerPrefs.GetInt("post_manully") == 1) { toggle_post_manully.isOn = true; }
        else { toggle_post_manully.isOn = false; }
        if (PlayerPrefs.GetInt("change_post_img") == 1) { toggle_post_manully_img.isOn = true; }
        else { toggle_post_manully_img.isOn = false; }
        if (PlayerPrefs.GetInt("superfast_txt") == 1) { toggle_superfast_texture.isOn = true; }
        else { toggle_superfast_texture.isOn = false; }
        if (PlayerPrefs.GetInt("superfast_light") == 1) { toggle_superfast_light.isOn = true; }
        else { toggle_superfast_light.isOn = false; }

        sld_speed_cam.value = PlayerPrefs.GetFloat("speedcam1");

        // on_off_super_post runs only when post is off. With post on, super is off, and its off
        // branch would disable the player.post component that on_off_post has just enabled.
        on_off_bloom(); on_off_post(); if (!toggle_post.isOn) on_off_super_post();
        post_manully_on_off(); change_post_img(); on_off_beutify(); 

    }


    /// <summary>
    /// The single slider value drives both player.smooth and player.angle_rot_speed. It is saved as
    /// speedcam1, the only camera-speed key read back in this class.
    /// </summary>
    public void set_slider_cam_speed(int m)
    {
       

        player.smooth = sld_speed_cam.value;
        player.angle_rot_speed = sld_speed_cam.value;
        PlayerPrefs.SetFloat("speedcam1",sld_speed_cam.value);
        PlayerPrefs.Save();



    }

    /// <summary>
    /// Disables the three effects directly, leaving the toggles and PlayerPrefs unchanged.
    /// </summary>
    public void all_option_off()
    {
        player.post.enabled = false;
        player.beauty.enabled = false;
        player.bloom.enabled = false;
    }
    /// <summary>
    /// nm must be a valid index into btn_geraphic_lvl and a valid quality level. The level is
    /// applied with expensive changes enabled, and the level read back is what gets saved.
    /// </summary>
    public void changegraphicsetting(int nm)
    {
        for (int i = 0; i < btn_geraphic_lvl.Length; i++)
        {
            btn_geraphic_lvl[i].image.color = color_btn_defult;

        }
        btn_geraphic_lvl[nm].image.color = color_btn_selected;
        QualitySettings.SetQualityLevel(nm, true);
        PlayerPrefs.SetInt("quality", QualitySettings.GetQualityLevel()); PlayerPrefs.Save();
    }
    public void show_msg(string msg,float timer)
    {
        StartCoroutine(msg_showing(msg,timer));
    }

    /// <summary>
    /// The text is cleared after timer seconds of scaled time.
    /// </summary>
    IEnumerator msg_showing(string msg,float timer)
    {
        txt_msg.text = msg;
        yield return new WaitForSeconds(timer);
        txt_msg.text = string.Empty;
    }
    #endregion

    #region guns ActOnOff

    /// <summary>
    /// The gun and both shoot buttons switch to the default sprites, and every ammo icon of both
    /// guns is hidden. The first nm default icons are then shown. For example, nm 3 shows indices 0
    /// to 2, and nm 0 shows none.
    /// </summary>
    public void show_defualt_gun_ammo(int nm)
    {
        img_gun.sprite = img_gun_difault;
        img_btn_shoot1.sprite = img_btn_tir1;
        img_btn_shoot2.sprite = img_btn_tir1;
        for(int i=0;i<ammo_ak47_gun.Length;i++)
        {
            ammo_ak47_gun[i].SetActive(false);
        }
        for(int i=0;i<ammo_defualt_gun.Length;i++)
        {
            ammo_defualt_gun[i].SetActive(false);
        }
        for(int i=0;i<nm;i++)
        {
            ammo_defualt_gun[i].SetActive(true);
        }
    }

    /// <summary>
    /// Same as the default-gun method, using the ak47 sprites and icon array.
    /// </summary>
    public void show_ak47_gun_ammo(int nm)
    {
        img_gun.sprite = img_gun_ak47;
        img_btn_shoot1.sprite = img_btn_tir2;
        img_btn_shoot2.sprite = img_btn_tir2;
        for (int i = 0; i < ammo_ak47_gun.Length; i++)
        {
            ammo_ak47_gun[i].SetActive(false);
        }
        for (int i = 0; i < ammo_defualt_gun.Length; i++)
        {
            ammo_defualt_gun[i].SetActive(false);
        }
        for (int i = 0; i < nm; i++)
        {
            ammo_ak47_gun[i].SetActive(true);
        }

    }



    #endregion

    #region[inventory]
    /// <summary>
    /// Opening calls close_panel_action first, so player input is reset while the inventory is up.
    /// It then refreshes which item buttons exist and starts in the list view, not the zoomed view.
    /// </summary>
    public void show_inventory()
    {
        if(panel_inventory.activeInHierarchy)
        {
            panel_inventory.SetActive(false);
            open_panel_action();
           
        }
        else
        {
            close_panel_action();
            check_item_base();
            panel_inventory.SetActive(true);
            panel_item_view.SetActive(true);
            panel_srcoll_view.SetActive(true);
            panel_zoomed_view.SetActive(false);

        }
    }

    /// <summary>
    /// Each saved flag equal to 1 activates the button at a fixed index. Buttons are only ever
    /// activated here, so once shown they stay visible while this scene is loaded.
    /// </summary>
    public void check_item_base()
    {
      
        if(PlayerPrefs.GetInt("lvl11_info_saat4")==1)
        {
            list_item_btn[13].SetActive(true);
        }
        if (PlayerPrefs.GetInt("lvl11_info_saat3") == 1)
        {
            list_item_btn[12].SetActive(true);
        }
        if (PlayerPrefs.GetInt("lvl11_info_saat2") == 1)
        {
            list_item_btn[11].SetActive(true);
        }
        if (PlayerPrefs.GetInt("lvl11_info_saat1") == 1)
        {
            list_item_btn[10].SetActive(true);
        }



        if (PlayerPrefs.GetInt("lvl_7_5_info1") == 1)
        {
            list_item_btn[9].SetActive(true);
        }
        if (PlayerPrefs.GetInt("lvl_7_4_kart1") == 1)
        {
            list_item_btn[8].SetActive(true);
        }
        if (PlayerPrefs.GetInt("lvl_7_2_paper") == 1)
        {
            list_item_btn[7].SetActive(true);
        }
        if (PlayerPrefs.GetInt("lvl_7_1_paper") ==1)
        {
            list_item_btn[6].SetActive(true);
        }
       

        if (PlayerPrefs.GetInt("lvl4_daftarche") ==1)
        {


                list_item_btn[5].SetActive(true);
           
        }


        if (PlayerPrefs.GetInt("lvl_3_1_paper") ==1)
        {

                list_item_btn[4].SetActive(true);

        }


        if (PlayerPrefs.GetInt("lvl3_kifpool") == 1)
        {

                list_item_btn[3].SetActive(true);


        }


        if (PlayerPrefs.GetInt("lvl_2_magazine") ==1)
        {


                list_item_btn[2].SetActive(true);

           
        }

        if (PlayerPrefs.GetInt("lvl_2_magazine") == 1)
        {

            list_item_btn[1].SetActive(true);

        }

        if (PlayerPrefs.GetInt("lvl_1_report") == 1)
        {

            list_item_btn[0].SetActive(true);

        }
    }

    /// <summary>
    /// All entries of list_item are hidden first. A null item leaves them all hidden.
    /// </summary>
    public void show_item_selected(GameObject item)
    {
        for(int i=0;i<list_item.Length;i++)
        {
            list_item[i].SetActive(false);

        }
        if(item!=null)
        {
            item.SetActive(true);
        }
       
    }

    /// <summary>
    /// Hides every zoomed entry, shows the chosen one if it is not null, and swaps the list and
    /// item views for the zoomed view.
    /// </summary>
    public void show_item_zoomed(GameObject item_zomed)
    {
        for (int i = 0; i < list_item_zoomed.Length; i++)
        {
            list_item_zoomed[i].SetActive(false);

        }
        if (item_zomed != null)
        {
            item_zomed.SetActive(true);
        }
        panel_srcoll_view.SetActive(false);
        panel_item_view.SetActive(false);
        panel_zoomed_view.SetActive(true);
    }

    /// <summary>
    /// Reverses show_item_zoomed's panel swap without changing which item is shown.
    /// </summary>
    public void close_panel_zoomed()
    {
        panel_zoomed_view.SetActive(false);
        panel_srcoll_view.SetActive(true);
        panel_item_view.SetActive(true);
    }
    #endregion

    public void blink(GameObject boz)
    {
        StartCoroutine(blink_enum(boz));
    }

    /// <summary>
    /// Running and aiming are ended first through their toggles, then the player is locked. The
    /// player is turned toward boz on the horizontal plane only, because y is zeroed. A Slerp with
    /// t=1 lands exactly on the target rotation, so the turn is instant. Timeline in scaled
    /// seconds: 1.0 camera shake, 2.0 overlay shown, 2.2 boz hidden and the animator flags cleared,
    /// 3.2 overlay hidden and the player unlocked.
    /// </summary>
    IEnumerator blink_enum(GameObject boz)
    {
        if(player.is_runing)
        {
            player.run();
        }
        if(player.aim)
        {
            player.aiming();
        }

        player.model.transform.localRotation =new Quaternion(0,0,0,0);
        player.locked = true;
        Vector3 lookPos = boz.transform.position - player.transform.position;
        lookPos.y = 0;
        Quaternion rotation = Quaternion.LookRotation(lookPos);
        player.transform.rotation = Quaternion.Slerp(player.transform.rotation, rotation, 1);
        
        player.anim.SetBool("cutscene",true);
        player.anim.SetBool("poisen", true);

        yield return new WaitForSeconds(1.0f);
        // The main camera must carry a camera_shaking component.
        cam.GetComponent<camera_shaking>().ShakeCamera(1, 0.2f);

        yield return new WaitForSeconds(1.0f);
        pelk_base.SetActive(true);
        pelk_anim.SetBool("pelk",true);

        yield return new WaitForSeconds(0.2f);
        boz.SetActive(false);
        pelk_anim.SetBool("pelk",false);

        player.anim.SetBool("cutscene", false);
        player.anim.SetBool("poisen", false);
        yield return new WaitForSeconds(1.0f);
        pelk_base.SetActive(false);
        player.locked = false;
    }


    /// <summary>
    /// Toggles the pause menu. Opening raises this canvas and freezes time, and closing restores
    /// sortingOrder -1 and timeScale 1.
    /// </summary>
    public void pause_game()
    {
        if(!panel_pause_menu.activeInHierarchy)
        {
            gameObject.GetComponent<Canvas>().sortingOrder = 4;
            panel_pause_menu.SetActive(true);
            Time.timeScale = 0;
            
        }
        else
        {
            gameObject.GetComponent<Canvas>().sortingOrder = -1;
            panel_pause_menu.SetActive(false);
            Time.timeScale = 1;
        }

    }
    /// <summary>
    /// Loads build index 0 asynchronously and leaves timeScale as it is.
    /// </summary>
    public void exit_to_menu()
    {
        SceneManager.LoadSceneAsync(0);
    }
    /// <summary>
    /// Reloads the active scene by name, and Awake resets timeScale to 1 in the reloaded scene.
    /// </summary>
    public void restartgame()
    {
        SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().name);

    }

    /// <summary>
    /// This only acts when the loading level is 13. In hard mode that is started but not finished,
    /// every flash is shown and the six end flags are counted. The first nm flashes are then
    /// hidden, so two set flags hide flashes[0] and flashes[1]. When all six are set, the base is
    /// hidden as well. Otherwise only the base is hidden.
    /// </summary>
    public void set_flashes()
    {
        if(PlayerPrefs.GetInt("lvl_loading")==13)
        {
            if (PlayerPrefs.GetInt("lvl13_hard_end") != 1 && PlayerPrefs.GetInt("lvl13_hard_put") == 1)
            {
                for (int i = 0; i < flashes.Length; i++)
                {
                    flashes[i].SetActive(true);
                }
                base_flash.SetActive(true);
                int nm = 0;
                if (PlayerPrefs.GetInt("lvl13_flash1_end") == 1) { nm += 1; }
                if (PlayerPrefs.GetInt("lvl13_flash2_end") == 1) { nm += 1; }
                if (PlayerPrefs.GetInt("lvl13_flash3_end") == 1) { nm += 1; }
                if (PlayerPrefs.GetInt("lvl13_flash4_end") == 1) { nm += 1; }
                if (PlayerPrefs.GetInt("lvl13_flash5_end") == 1) { nm += 1; }
                if (PlayerPrefs.GetInt("lvl13_flash6_end") == 1) { nm += 1; }
                for (int i = 0; i < nm; i++)
                {
                    flashes[i].SetActive(false);
                }
                if (nm == 6)
                {
                    base_flash.SetActive(false);
                }
            }
            else
            {
                base_flash.SetActive(false);
            }
        }
    }


    public void glass()
    {
        player.glass();

    }

    #region tuter
    /// <summary>
    /// Opening always restarts at page 0, resets player input through close_panel_action and
    /// freezes time. Closing restores the canvas order, the action panel and timeScale 1.
    /// </summary>
    public void show_tut()
    {

        if(panel_tuterial.activeInHierarchy)
        {
            gameObject.GetComponent<Canvas>().sortingOrder = -1;
            panel_tuterial.SetActive(false);
            open_panel_action();
            Time.timeScale = 1;
        }
        else
        {
            gameObject.GetComponent<Canvas>().sortingOrder = 4;
            nm_tut = 0;
            show_nm_tut();
            panel_tuterial.SetActive(true);
            close_panel_action();
            Time.timeScale = 0;
        }
       
    }

    /// <summary>
    /// nm_tut must be a valid index, because every page is hidden and then only that one is shown.
    /// </summary>
    public void show_nm_tut()
    {
        for (int i = 0; i < tuterial_papers.Length; i++)
        {
            tuterial_papers[i].SetActive(false);
        }
        tuterial_papers[nm_tut].SetActive(true);


    }

    /// <summary>
    /// Stops at the last page. With 4 pages, nm_tut 3 stays 3 and the same page is redrawn.
    /// </summary>
    public void next_tut()
    {
        if (nm_tut < tuterial_papers.Length - 1)
        {
            nm_tut += 1;
            show_nm_tut();
        }
        else show_nm_tut();
    }

    /// <summary>
    /// Stops at page 0 and redraws it there.
    /// </summary>
    public void older_tut()
    {
        if (nm_tut > 0)
        {
            nm_tut -= 1;
            show_nm_tut();
        }
        else show_nm_tut();
    }
    #endregion

    #region edit btn region



    /// <summary>
    /// Ignored while the player is dead. customize_ui is true exactly while this panel is open
    /// through this method. Closing restores the canvas order and calls open_panel_action.
    /// </summary>
    public void open_panel_edit()
    {
        if(!player.dead)
        {
            if(!panel_customize.activeInHierarchy)
            {
                gameObject.GetComponent<Canvas>().sortingOrder = 4;
                customize_ui = true;
                setting_panel.SetActive(false);
                panel_sound.SetActive(false);
                // Time is frozen while buttons are being moved, and restored when this panel is
                // closed, here or by opening the settings or sound panel.
                Time.timeScale = 0;
               
                panel_customize.SetActive(true);
            }
            else
            {
                gameObject.GetComponent<Canvas>().sortingOrder = -1;
                Time.timeScale = 1;
                customize_ui = false;
                panel_customize.SetActive(false);

                open_panel_action();
            }
        }

    }
    /// <summary>
    /// Ignored while the player is dead. Opening closes settings and, if customize was open, undoes
    /// its time freeze and flag first. Closing restores the canvas order and the action panel.
    /// </summary>
    public void open_panel_sound()
    {
        if (!player.dead)
        {
            if (!panel_sound.activeInHierarchy)
            {
                gameObject.GetComponent<Canvas>().sortingOrder = 4;
                setting_panel.SetActive(false);
                if (panel_customize.activeInHierarchy) { Time.timeScale = 1; customize_ui = false; }
                panel_customize.SetActive(false);
              
                panel_sound.SetActive(true);
            }
            else
            {
                gameObject.GetComponent<Canvas>().sortingOrder = -1;
                panel_sound.SetActive(false);

                open_panel_action();
            }
        }

    }

    /// <summary>
    /// Calls Reset_pos on every drag_drop in all_editable_btn. set_up_key_pos below is called once
    /// from Start.
    /// </summary>
    public void reset_edit()
    {
       for(int i=0;i<all_editable_btn.Length;i++)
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

    #endregion

    #region[sound settings]

    /// <summary>
    /// Each slider is set from its saved value, where an unset key reads as 0. That value is then
    /// pushed to the mixer and saved again.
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
    /// <summary>
    /// The exposed mixer parameter and the PlayerPrefs key share the same name. The same holds for
    /// the sfx and dialogue setters below.
    /// </summary>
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

    /// <summary>
    /// Only moves the slider. This method itself does not write the mixer or PlayerPrefs.
    /// </summary>
    public void reset_sld_snd(Slider sld)
    {
        sld.value = 0;
        
         
    }
    #endregion

    #region[miscelanious]
    public  void show_sub(string txt,float timershow)
    {
        if (sub1run)
        {
            if (enumsub2 != null)
            {
                StopCoroutine(enumsub2);
            }
            enumsub2 = show_sub2(txt, timershow);
            StartCoroutine(enumsub2);
        }
        else
        {
            if (enumsub1 != null)
            {
                StopCoroutine(enumsub1);
            }
            enumsub1 = show_sub1(txt, timershow);
            StartCoroutine(enumsub1);
        }
    }
    public IEnumerator show_sub1(string txt,float timershow)
    {
        txt_sub1.text = txt;
        sub1run = true;
        yield return new WaitForSeconds(timershow);
        txt_sub1.text = string.Empty;
        sub1run = false;
    }

    /// <summary>
    /// Stopping this coroutine during its wait leaves sub2run true, but a restarted coroutine sets
    /// it again anyway.
    /// </summary>
    public IEnumerator show_sub2(string txt, float timershow)
    {
        txt_sub2.text = txt;
        sub2run = true;
        yield return new WaitForSeconds(timershow);
        txt_sub2.text = string.Empty;
        sub2run = false;
    }
    #endregion
}
