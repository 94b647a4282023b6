/*
 * Drives the in-game settings, pause, game-over and HUD customisation UI. It saves each choice in
 * PlayerPrefs and applies it to the player's camera effects, scene lights, materials, quality
 * level and audio mixer. On Start, initilize_setting writes a default profile and sets
 * first_setting_geraphic on the first run. On later runs, when that flag is already 1, it loads
 * the saved keys back into the toggles through check_advance_setting_item and restores the volume
 * sliders. Each on_off method reads its own toggle, applies the effect and saves the matching key,
 * so code can set isOn and then call the method. Time.timeScale is written by pause, game over,
 * the customise panel and restart, so one panel can change what another left.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;

public class ui_fighter : MonoBehaviour
{
    public GameObject panel_action;
    public GameObject cam;
    public tps_fight player;
    public VirtualJoystick joy_movement;
    public GameObject post_manull;

    public GameObject base_toogle_post_manully_img;

    public RawImage post_img;
    public Texture[] imgs_post;
    /// <summary>
    /// Index of the overlay texture last chosen by change_post_img: 1 when its toggle is on, 0 when
    /// off.
    /// </summary>
    public int nmimg;
    public GameObject setting_panel;
    /// <summary>
    /// Index i both names button i and is passed as quality level i, so this array follows the
    /// project's quality level order.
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
    public Light[] pointlights;
    public Toggle toggle_superfast_texture;
    public GameObject panel_game_over;
    public Image image_game_over;
    public GameObject btn_back_to_menu;
    public GameObject btn_restart_lvl;
    public GameObject panel_pause_menu;
    /// <summary>
    /// The post and super_post options share the player's one post component and differ only by
    /// which of these two profiles it gets.
    /// </summary>
    public UnityEngine.PostProcessing.PostProcessingProfile profile_post1;
    public UnityEngine.PostProcessing.PostProcessingProfile profile_post2;
    /// <summary>
    /// True while the customise panel is open; it is set here but not read in this class.
    /// </summary>
    public bool customize_ui;
    public GameObject panel_customize;
    public GameObject panel_sound;
    public drag_drop[] all_editable_btn;
    public AudioMixer mixer;
    public Slider sld_music, sld_sfx, sld_dialuge;
    
    /// <summary>
    /// Yielding a plain YieldInstruction resumes the coroutine on the next frame, so the fade loop
    /// steps once per frame.
    /// </summary>
    private YieldInstruction fadeInstruction = new YieldInstruction();
    
    // Start is called before the first frame update
    private void Start()
    {
        initilize_setting();
        set_up_key_pos();
        // On the first run initilize_setting has just set the flag to 1, so this still runs; the
        // volume keys are then missing and read as 0.
        if (PlayerPrefs.GetInt("first_setting_geraphic") == 1)
        {
            set_sld_snd();
        }
    }      

   public void initilize_setting()
    {
        if (player == null)
        {
            // Falls back to the object tagged Player when none is assigned; that object must carry
            // a tps_fight component.
            player = GameObject.FindGameObjectWithTag("Player").GetComponent<tps_fight>();
        }
        if (cam == null)
        {
            cam = Camera.main.gameObject;
        }        
        
        // Once the flag is 1, saved settings are applied instead of being overwritten with
        // defaults.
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
            // Only the toggles that default to on are set here, and this branch itself calls no
            // on_off method, so no effect is applied yet.
            toggle_beutify.isOn = true;
            toggle_post_manully.isOn = true;
            toggle_post_manully_img.isOn = true;
            // These camera speed keys are only written here; nothing in this class reads them.
            PlayerPrefs.SetFloat("speedcam1", 4f);
            PlayerPrefs.SetFloat("speedcam2", 4f);
            PlayerPrefs.SetFloat("speedcam3", 3f);
            PlayerPrefs.SetInt("superfast_txt", 0);
            PlayerPrefs.SetInt("superfast_light", 0);
            // Setting the flag sends every later run into the branch that loads these values
            // rather than rewriting them.
            PlayerPrefs.SetInt("first_setting_geraphic", 1);
            PlayerPrefs.Save();
        }
    }
    
    public void open_panel_action()
    {
        panel_action.SetActive(true);
    }
    public void close_panel_action()
    {
        panel_action.SetActive(false);
        joy_movement.resetjoy();
    }
    public void game_over()
    {
        panel_game_over.SetActive(true);
        // Waits 1 second, then fades the image in over 3 seconds; see FadeIn.
        StartCoroutine(FadeIn(image_game_over, 3, 1));
    }
    /// <summary>
    /// Raises the image alpha to elapsed/fadeTime each frame. With fadeTime 3, after 1.5 seconds
    /// alpha is 0.5. When the fade ends it shows the menu and restart buttons, then freezes time.
    /// </summary>
    private IEnumerator FadeIn(Image image, float fadeTime, float delay)
    {
        yield return new WaitForSeconds(delay);
        float elapsedTime = 0;
        Color c = image.color;

        while (elapsedTime < fadeTime)
        {
            yield return fadeInstruction;
            elapsedTime += Time.deltaTime;
            // Clamp01 caps the final step at 1 when elapsedTime overshoots fadeTime.
            c.a = Mathf.Clamp01(elapsedTime / fadeTime);
            image.color = c;
        }
        btn_back_to_menu.SetActive(true);
        btn_restart_lvl.SetActive(true);
        // Set only after the loop, because Time.deltaTime is 0 while timeScale is 0 and
        // elapsedTime would stop growing.
        Time.timeScale = 0f;
    }
    /// <summary>
    /// Mirrors toggle_bloom onto the player's bloom component and saves bloom as 1 or 0; the other
    /// on_off methods follow this same toggle, apply, save shape.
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
    /// post and super_post use the same component, so turning post on first switches super_post's
    /// toggle off and saves 0 before assigning profile_post1.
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
            // Disables the shared component outright; the switch-off above keeps at most one of
            // the two toggles on when changes go through these methods.
            player.post.enabled = false;
            PlayerPrefs.SetInt("post", 0);
            PlayerPrefs.Save();
       
        }
    }
    /// <summary>
    /// Same as on_off_post with the roles swapped, assigning profile_post2.
    /// </summary>
    public void on_off_super_post()
    {
        if (toggle_super_post.isOn)
        {
            if (toggle_post.isOn)
            {
                toggle_post.isOn= false;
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
    /// On, it swaps each Standard material in opaque mode (_Mode 0) without emission to
    /// Mobile/Bumped Diffuse. Off, it swaps any Mobile/Bumped Diffuse material back to Standard.
    /// </summary>
    public void on_off_super_fast_texture()
    {
        if (toggle_superfast_texture.isOn)
        {
            Shader targetShader = Shader.Find("Mobile/Bumped Diffuse");
            // FindObjectsOfType returns only active objects, so renderers that are inactive or
            // spawned later keep their shaders.
            SkinnedMeshRenderer[] SkinMeshRen = FindObjectsOfType<SkinnedMeshRenderer>();
            MeshRenderer[] meshren = FindObjectsOfType<MeshRenderer>();
            for (int i = 0; i < SkinMeshRen.Length; i++)
            {
                // Renderer.materials hands back per-renderer instances, so only these renderers
                // change, not the shared material assets.
                for (int j = 0; j < SkinMeshRen[i].materials.Length; j++)
                {
                    if (SkinMeshRen[i].materials[j].shader.name=="Standard" && SkinMeshRen[i].materials[j].GetFloat("_Mode")==0f)
                    {
                        if (!SkinMeshRen[i].materials[j].IsKeywordEnabled("_EMISSION"))
                        {
                            SkinMeshRen[i].materials[j].shader = targetShader;
                        }
                    }
                }
            }

            for (int i = 0; i < meshren.Length; i++)
            {
                for (int j = 0; j < meshren[i].materials.Length; j++)
                {
                    if (meshren[i].materials[j].shader.name == "Standard" && meshren[i].materials[j].GetFloat("_Mode") == 0f)
                    {
                        if (!meshren[i].materials[j].IsKeywordEnabled("_EMISSION"))
                        {
                            meshren[i].materials[j].shader = targetShader;
                        }
                    }
                }
            }

            PlayerPrefs.SetInt("superfast_txt", 1);
            PlayerPrefs.Save();
        }
        else
        {
            // The reverse pass matches by shader name alone, so it also converts materials that
            // used Mobile/Bumped Diffuse before this option was turned on.
            Shader targetShader = Shader.Find("Standard");
            SkinnedMeshRenderer[] SkinMeshRen = FindObjectsOfType<SkinnedMeshRenderer>();
            MeshRenderer[] meshren = FindObjectsOfType<MeshRenderer>();
            for (int i = 0; i < SkinMeshRen.Length; i++)
            {
                for (int j = 0; j < SkinMeshRen[i].materials.Length; j++)
                {
                    if (SkinMeshRen[i].materials[j].shader.name == "Mobile/Bumped Diffuse")
                    {
                        SkinMeshRen[i].materials[j].shader = targetShader;
                    }
                }
            }

            for (int i = 0; i < meshren.Length; i++)
            {
                for (int j = 0; j < meshren[i].materials.Length; j++)
                {
                    if (meshren[i].materials[j].shader.name == "Mobile/Bumped Diffuse")
                    {
                        meshren[i].materials[j].shader = targetShader;
                    }
                }
            }

            PlayerPrefs.SetInt("superfast_txt", 0);
            PlayerPrefs.Save();
        }
    }
    /// <summary>
    /// Fast lighting turns off every listed scene point light and turns on the single light carried
    /// by the player; the off branch reverses both.
    /// </summary>
    public void on_off_super_fast_light()
    {
        if (toggle_superfast_light.isOn)
        {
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
    /// Shows or hides the post_manull overlay together with the container holding the toggle that
    /// picks its image.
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
    /// The toggle picks the overlay texture: on uses imgs_post[1], off uses imgs_post[0], so the
    /// array needs at least two entries.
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
    /// Closing hides settings, sound and customise panels and brings back the action panel. Opening
    /// hides the others and undoes the customise panel's pause if that panel was open. It then
    /// refreshes the quality buttons and toggles through getgraphic.
    /// </summary>
    public void setting()
    {
        if (setting_panel.activeInHierarchy)
        {
            setting_panel.SetActive(false);
            panel_sound.SetActive(false);
            panel_customize.SetActive(false);
            panel_action.SetActive(true);
        }
        else
        {
            setting_panel.SetActive(true);
            panel_action.SetActive(false);
            panel_sound.SetActive(false);
            if (panel_customize.activeInHierarchy) { Time.timeScale = 1f; customize_ui = false; }
            panel_customize.SetActive(false);
            getgraphic();
        }
    }    
    public void getgraphic()
    {
        // A missing quality key falls back to the current level, so this call leaves the level
        // unchanged in that case.
        QualitySettings.SetQualityLevel(PlayerPrefs.GetInt("quality", QualitySettings.GetQualityLevel()));
        for (int i = 0; i < btn_geraphic_lvl.Length; i++)
        {
            btn_geraphic_lvl[i].image.color = color_btn_defult;
        }
        // The saved "quality" must be a valid index into btn_geraphic_lvl; a missing key keeps the
        // current level.
        btn_geraphic_lvl[PlayerPrefs.GetInt("quality", QualitySettings.GetQualityLevel())].image.color = color_btn_selected;

        check_advance_setting_item();

    }
    /// <summary>
    /// Copies each saved key to its toggle, where 1 means on and any other value, including a
    /// missing key, means off. It then calls the apply methods so the player's effects match.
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
        
        on_off_bloom();
        on_off_post();
        // With post on, on_off_super_post would take its off branch and disable the component
        // on_off_post just enabled, so it runs only when post is off.
        if (!toggle_post.isOn)
        {
            on_off_super_post();
        }
        post_manully_on_off();
        change_post_img();
        on_off_beutify();
    }
    /// <summary>
    /// Applies a low-cost preset: bloom and both post options off, the fast texture and light
    /// toggles on, and quality level 3. That level must be a valid index into btn_geraphic_lvl.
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
    /// Highlights button nm, applies quality level nm with expensive changes allowed, then saves
    /// the level QualitySettings reports; e.g. nm 2 stores 2 under quality.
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
    /// Pause panel and timeScale flip together: 0 while the panel shows, 1 once it hides.
    /// </summary>
    public void pause_game()
    {
        if (!panel_pause_menu.activeInHierarchy)
        {
            panel_pause_menu.SetActive(true);
            Time.timeScale = 0f;
        }
        else
        {
            panel_pause_menu.SetActive(false);
            Time.timeScale = 1f;
        }
    }
    public void exit_to_menu()
    {
        // Loads the scene at build index 0 asynchronously; timeScale is left as it is.
        SceneManager.LoadSceneAsync(0);
    }
    public void restartgame()
    {
        // Reloading by name restarts the current level; game_over leaves timeScale at 0, so it is
        // reset here.
        Time.timeScale = 1f;
        SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().name);
    }

  

    /// <summary>
    /// Does nothing once player.die is set. Opening raises the canvas sorting order to 4, hides
    /// settings and sound, pauses time and sets customize_ui. Closing lowers the order to -1,
    /// resumes time and shows the action panel.
    /// </summary>
    public void open_panel_edit()
    {
        if (!player.die)
        {
            if (!panel_customize.activeInHierarchy)
            {
                gameObject.GetComponent<Canvas>().sortingOrder = 4;
                customize_ui = true;
                setting_panel.SetActive(false);
                panel_sound.SetActive(false);
                Time.timeScale = 0f;
                panel_customize.SetActive(true);
            }
            else
            {
                gameObject.GetComponent<Canvas>().sortingOrder = -1;
                Time.timeScale = 1f;
                customize_ui = false;
                panel_customize.SetActive(false);
                open_panel_action();
            }
        }
    }

    /// <summary>
    /// Also ignored after death. Opening from the customise panel undoes its pause, so time keeps
    /// running while the sound panel is up.
    /// </summary>
    public void open_panel_sound()
    {
        if (!player.die)
        {
            if (!panel_sound.activeInHierarchy)
            {
                gameObject.GetComponent<Canvas>().sortingOrder = 4;
                setting_panel.SetActive(false);
                if (panel_customize.activeInHierarchy) { Time.timeScale = 1f; customize_ui = false; }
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


    public void reset_edit()
    {
        for (int i = 0; i < all_editable_btn.Length; i++)
        {
            all_editable_btn[i].Reset_pos();
        }
    }
    /// <summary>
    /// Called from Start, after initilize_setting has run.
    /// </summary>
    public void set_up_key_pos()
    {
        for (int i = 0; i < all_editable_btn.Length; i++)
        {
            all_editable_btn[i].setup_pos_key();
        }
    }

    /// <summary>
    /// Restores each slider from its saved volume and pushes it to the mixer through its setter; a
    /// missing key reads as 0. The setters save the value again.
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
    /// The slider value goes to the mixer unchanged; AudioMixer.SetFloat only takes effect if a
    /// parameter is exposed under the same name as the PlayerPrefs key.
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
    /// Only moves the slider to 0; this method writes no mixer parameter or PlayerPrefs key itself.
    /// </summary>
    public void reset_sld_snd(Slider sld)
    {
        sld.value = 0;
    }
}
