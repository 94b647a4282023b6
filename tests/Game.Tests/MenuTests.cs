/*
 * Drives the main menu scene through its buttons, toggles and saved preferences, then checks what
 * each job leaves behind: captions, active panels, camera effect components, the quality level,
 * PlayerPrefs values and scene requests. Each test builds the scene with MenuScene.Build and runs
 * two frames so start-up work finishes. It then presses named buttons or sets toggles and asserts
 * the result. Relaunch between two builds in one test stands for a second launch over the same
 * saved preferences. Most tests end by requiring Engine.exceptions to be empty, so an error thrown
 * inside menu code fails the test even when the visible state looks right.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Main menu jobs M1 to M6, through the menu scene as the start builds it.</summary>
public class MenuTests : Scene
{
    [Fact]
    public void M1_first_launch_writes_defaults_and_shows_help_later_launch_reapplies_saved_toggles()
    {
        MenuScene s = MenuScene.Build();
        Frames(2);
        Assert.Equal("داستان", s.menu.btn_start.text);
        // With no saved prefs, the first launch stores first_setting_geraphic as 1, opens help on
        // its first page and enables Beautify on the camera. Press reports false for both the
        // videos and chapter-select buttons, since no progress or finished game is saved.
        Assert.Equal(1, PlayerPrefs.GetInt("first_setting_geraphic"));
        Assert.True(s.menu.panel_help.activeSelf && s.menu.helps[0].activeSelf);
        Assert.True(s.cam.GetComponent<BeautifyEffect.Beautify>().enabled);
        Assert.False(s.Press("videos") || s.Press("select_level"));

        // The bloom toggle is set before Relaunch so that its saved value is what the second
        // launch reads. lvl_loading 4 marks saved progress, so the second launch shows the
        // continue caption, skips help and re-enables FastMobileBloom from the saved toggle.
        s.menu.toggle_bloom.isOn = true;
        PlayerPrefs.SetInt("lvl_loading", 4);
        Relaunch();
        s = MenuScene.Build();
        Frames(2);
        Assert.Equal("ادامه...", s.menu.btn_start.text);
        Assert.False(s.menu.panel_help.activeSelf);
        Assert.True(s.menu.toggle_bloom.isOn && s.cam.GetComponent<FastMobileBloom>().enabled);
    }

    [Fact]
    public void M2_toggles_switch_effects_and_save_quality_highlights_auto_detect_swaps_textures_and_lights()
    {
        MenuScene s = MenuScene.Build();
        Frames(2);
        // Settings replaces ui_menu rather than opening over it, so the menu must be inactive
        // while the settings panel shows.
        s.Press("settings");
        Assert.True(s.menu.setting_panel.activeSelf && !s.menu.ui_menu.activeSelf);
        // Issue 24: with no quality saved yet, opening the settings keeps the project's level.
        Assert.Equal(3, QualitySettings.GetQualityLevel());

        // Each toggle applies to the camera at once and writes its own PlayerPrefs key. Post and
        // super post share one PostProcessingBehaviour and exclude each other: turning super post
        // on clears post and swaps in profile_post2, leaving post 0 and super_post 1.
        s.menu.toggle_bloom.isOn = true;
        Assert.True(s.cam.GetComponent<FastMobileBloom>().enabled);
        Assert.Equal(1, PlayerPrefs.GetInt("bloom"));
        var post = s.cam.GetComponent<UnityEngine.PostProcessing.PostProcessingBehaviour>();
        s.menu.toggle_post.isOn = true;
        Assert.True(post.enabled && post.profile == s.menu.profile_post1);
        s.menu.toggle_super_post.isOn = true;
        Assert.False(s.menu.toggle_post.isOn);
        Assert.True(post.enabled && post.profile == s.menu.profile_post2);
        Assert.Equal((0, 1), (PlayerPrefs.GetInt("post"), PlayerPrefs.GetInt("super_post")));
        s.Press("quality5");
        Assert.Equal((5, 5), (QualitySettings.GetQualityLevel(), PlayerPrefs.GetInt("quality")));
        // Exactly one of the six graphics level buttons may carry the selected color, here index 5
        // after pressing quality5.
        Assert.Equal(new[] { 5 }, Enumerable.Range(0, 6).Where(i => s.menu.btn_geraphic_lvl[i].image.color == s.menu.color_btn_selected));

        MeshRenderer house = GameObject.Find("house").GetComponent<MeshRenderer>();
        // Auto detect turns all three effects off and stores 0 for each, picks quality 3 here and
        // highlights button 3. It also turns both superfast options on: the house's first material
        // moves to the mobile bumped diffuse shader, and base_light replaces the scene light.
        s.Press("auto_detect");
        Assert.False(s.cam.GetComponent<FastMobileBloom>().enabled || post.enabled);
        Assert.Equal((0, 0, 0), (PlayerPrefs.GetInt("bloom"), PlayerPrefs.GetInt("post"), PlayerPrefs.GetInt("super_post")));
        Assert.Equal((3, 3), (QualitySettings.GetQualityLevel(), PlayerPrefs.GetInt("quality")));
        Assert.Equal(s.menu.color_btn_selected, s.menu.btn_geraphic_lvl[3].image.color);
        Assert.Equal(new[] { "Mobile/Bumped Diffuse", "Standard", "Standard" }, house.materials.Select(x => x.shader.name));
        Assert.True(!s.scene_light.gameObject.activeSelf && s.base_light.activeSelf);
        Assert.Equal((1, 1), (PlayerPrefs.GetInt("superfast_txt"), PlayerPrefs.GetInt("superfast_light")));

        // Turning the superfast toggles off puts Standard back on every house material, restores
        // the scene light and stores 0 for both keys.
        s.menu.toggle_superfast_texture.isOn = false;
        s.menu.toggle_superfast_light.isOn = false;
        Assert.All(house.materials, x => Assert.Equal("Standard", x.shader.name));
        Assert.True(s.scene_light.gameObject.activeSelf && !s.base_light.activeSelf);
        Assert.Equal((0, 0), (PlayerPrefs.GetInt("superfast_txt"), PlayerPrefs.GetInt("superfast_light")));
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void M3_continue_plays_play_then_loads_the_saved_scene_showing_the_percentage()
    {
        // Chapter 7 with lvl_last7 at 2 maps to build index 13, as in the case table of the next
        // test. Pressing start plays the player animation and hides the menu, but the scene
        // request is not made yet.
        PlayerPrefs.SetInt("lvl_loading", 7);
        PlayerPrefs.SetInt("lvl_last7", 2);
        MenuScene s = MenuScene.Build();
        Frames(2);
        s.Press("start");
        Frames(1);
        Assert.True(s.menu.player_anim.GetBool("play") && !s.menu.ui_menu.activeSelf);
        Assert.Empty(SceneManager.requested);

        var shown = new System.Collections.Generic.List<string>();
        // Records the percentage caption on each check until scene 13 is active. Exactly one
        // request must have been made, and the 60% caption must be among those seen.
        Assert.True(Until(() => { shown.Add(s.menu.txtloadingpercent.text); return SceneManager.GetActiveScene().buildIndex == 13; }, 3));
        Assert.Equal(new[] { "#13" }, SceneManager.requested);
        Assert.Contains("در حال بارگذاری... 60%", shown);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void M3_check_loading_maps_chapter_and_return_marker_to_build_index()
    {
        MenuScene s = MenuScene.Build();
        Frames(2);
        (int chapter, string marker, int value, string scene)[] cases =
        {
            (0, null, 0, "#1"), (2, null, 0, "#2"), (3, "lvl_last3", 1, "#4"), (6, "lvl_last6", 2, "#10"),
            (7, "lvl_last7", 0, "#11"), (11, "lvl_last11", 46, "#46"), (13, "lvl_last13", 30, "#30"),
            (15, "lvl_last15", 0, "#35"), (18, "lvl_18last", 40, "#40"), (19, null, 0, "#41"),
        };
        // Each case sets lvl_loading and, when given, its return marker, then checks the one scene
        // that check_loading requests. The mapping is not uniform: chapter 3 with marker 1 gives
        // #4, chapter 6 with 2 gives #10 and chapter 7 with 0 gives #11. Chapters 11 and 13 load
        // the marker's own value (46, 30), and chapter 18 reads lvl_18last. Earlier cases' prefs
        // stay set, since the loop never clears them.
        foreach (var c in cases)
        {
            PlayerPrefs.SetInt("lvl_loading", c.chapter);
            if (c.marker != null) PlayerPrefs.SetInt(c.marker, c.value);
            // requested keeps growing across the loop, so counting it first lets each case look
            // only at its own request.
            int before = SceneManager.requested.Count;
            s.menu.check_loading();
            Assert.Equal(new[] { c.scene }, SceneManager.requested.Skip(before));
        }
    }

    [Fact]
    public void M4_chapter_select_start_over_and_first_cinematic_load_their_scenes()
    {
        // game_ended makes the chapter select button show. lvl_last7 and camera_5 are set so that
        // new_game can be seen clearing them.
        PlayerPrefs.SetInt("game_ended", 1);
        PlayerPrefs.SetInt("lvl_loading", 7);
        PlayerPrefs.SetInt("lvl_last7", 3);
        PlayerPrefs.SetInt("camera_5", 1);
        MenuScene s = MenuScene.Build();
        Frames(2);
        Assert.True(s.menu.btn_slect_level.activeSelf);
        s.Press("select_level");
        Assert.True(s.menu.panel_select_mission.activeSelf);
        // Picking mission17 closes both the select panel and the menu, starts the play animation
        // and then loads build index 17.
        s.Press("mission17");
        Assert.True(!s.menu.panel_select_mission.activeSelf && !s.menu.ui_menu.activeSelf && s.menu.player_anim.GetBool("play"));
        Assert.True(Until(() => SceneManager.GetActiveScene().buildIndex == 17, 2));

        Relaunch();
        s = MenuScene.Build();
        Frames(2);
        // New game sets the progress keys to 0 but keeps game_ended and first_setting_geraphic,
        // then loads scene 1.
        s.Press("new_game");
        Assert.Equal((0, 0, 0), (PlayerPrefs.GetInt("lvl_loading"), PlayerPrefs.GetInt("lvl_last7"), PlayerPrefs.GetInt("camera_5")));
        Assert.Equal((1, 1), (PlayerPrefs.GetInt("game_ended"), PlayerPrefs.GetInt("first_setting_geraphic")));
        Assert.True(Until(() => SceneManager.GetActiveScene().buildIndex == 1, 2));

        Relaunch();
        s = MenuScene.Build();
        Frames(2);
        // The first cinematic shows its player and mutes snd_mngr. No load is requested until
        // timer_cinematic_first has nearly run, checked half a second short, and then scene 1
        // loads.
        s.Press("cinematic");
        Frames(1);
        Assert.True(s.menu.ui_cinematic.activeSelf && s.menu.cinematic_player.activeSelf);
        Assert.Equal(0, s.menu.snd_mngr.volume);
        Until(() => SceneManager.requested.Count > 0, s.menu.timer_cinematic_first - 0.5f);
        Assert.Empty(SceneManager.requested);
        Assert.True(Until(() => SceneManager.GetActiveScene().buildIndex == 1, 2));
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void M5_progress_unlocks_cutscenes_and_a_clip_plays_with_the_music_muted()
    {
        // lvl_loading 4 unlocks the first three cutscene buttons, which are active and
        // interactable, and leaves the fourth locked. Lock icons 1 and 2 are hidden while lock
        // icon 3 shows.
        PlayerPrefs.SetInt("lvl_loading", 4);
        MenuScene s = MenuScene.Build();
        Frames(2);
        Assert.True(s.menu.btn_show_vid.activeSelf);
        Assert.Equal(new[] { true, true, true, false }, s.menu.btn_vids_all.Take(4).Select(b => b.activeSelf && b.GetComponent<UnityEngine.UI.Button>().interactable));
        Assert.Equal(new[] { false, false, true }, s.menu.btn_vids_all_lock.Skip(1).Take(3).Select(l => l.activeSelf));

        // The videos panel hides base_model. Picking video2 plays the cutscene2 clip and drops
        // snd_main to 0, and stopping it hides the panel and puts the volume back to 1.
        s.Press("videos");
        Assert.True(s.menu.panel_video.activeSelf && !s.menu.base_model.activeSelf);
        s.Press("video2");
        Frames(2);
        Assert.True(s.menu.panel_show_vid.activeSelf && s.menu.vid_player.isPlaying);
        Assert.Equal("cutscene2", s.menu.vid_player.clip.name);
        Assert.Equal(0, s.menu.snd_main.volume);
        s.Press("stop_video");
        Assert.False(s.menu.panel_show_vid.activeSelf || s.menu.vid_player.isPlaying);
        Assert.Equal(1, s.menu.snd_main.volume);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void M6_help_pages_about_panel_hud_layout_reset_and_exit()
    {
        MenuScene s = MenuScene.Build();
        Frames(2);
        // Gives the index of the active help page, or -1 while the help panel is closed.
        int Page() => s.menu.panel_help.activeSelf ? System.Array.FindIndex(s.menu.helps, h => h.activeSelf) : -1;
        // next_help steps through every page. On the last page it closes help instead of wrapping,
        // and pressing help reopens it at page 0.
        for (int page = 1; page < s.menu.helps.Length; page++) { s.Press("next_help"); Assert.Equal(page, Page()); }
        s.Press("next_help");
        Assert.Equal(-1, Page());
        s.Press("help");
        Assert.Equal(0, Page());
        s.Press("next_help");
        Assert.Equal(1, Page());

        s.Press("about");
        Assert.True(s.menu.panel_about.activeSelf && !s.menu.ui_menu.activeSelf);
        s.Press("about_back");
        Assert.True(!s.menu.panel_about.activeSelf && s.menu.ui_menu.activeSelf);

        // Five HUD layout keys get a sample value; reset_hud, pressed inside settings, must delete
        // every one of them.
        string[] layouts = { "base0", "base11", "fight4", "swatedit11", "kimarthedit2" };
        foreach (string k in layouts) PlayerPrefs.SetString(k, "120*-40");
        s.Press("settings");
        s.Press("reset_hud");
        s.Press("settings_back");
        Assert.DoesNotContain(layouts, PlayerPrefs.HasKey);

        // Exit only requests a quit, which shows as Application.quitRequested being set.
        s.Press("exit");
        Assert.True(Application.quitRequested);
        Assert.Empty(Engine.exceptions);
    }
}
