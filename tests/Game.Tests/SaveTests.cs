/*
 * Exercises the save manager sv_mngr, level flow and the inventory by loading build indexes
 * through SceneManager.LoadScene, creating each scene's objects in code and running frames so
 * their start-up code runs. PlayerPrefs carries state between scenes and across Relaunch, so a
 * test seeds keys, builds a scene, checks what it restored or wrote, then loads the next one.
 * Buttons made with Btn are kept by name and pressed through Tap, which refuses a button that is
 * not on screen. Hud assembles the uictrl fields these paths read, so its panels can be driven the
 * way the scene's buttons drive them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Save and restore (S1), level flow (C1) and the inventory (P6), and issue 9's mended names and slips (menu
/// continue and start over, komod_ctrl's level-12 card, level 13_1's spawn), through level scenes built in code.
/// </summary>
public class SaveTests : Level
{
    /// <summary>
    /// Filled by Btn and read by Tap. xUnit makes a new test-class instance for each test, so every
    /// test starts with an empty map.
    /// </summary>
    readonly Dictionary<string, Button> buttons = new Dictionary<string, Button>();

    /// <summary>Switches to build index n, as a level exit does: the old scene's objects go, the host builds the next.</summary>
    static void Load(int n) => SceneManager.LoadScene(n);

    /// <summary>A level scene's save manager with the fields its routine reads; it starts on the next frame.</summary>
    static sv_mngr Saver(int nmlvl, System.Action<sv_mngr> set = null)
    {
        sv_mngr s = Add<sv_mngr>("sv_mngr");
        s.nmlvl = nmlvl;
        // set runs before any frame, so the fields are in place by the time the manager's routine
        // starts.
        set?.Invoke(s);
        return s;
    }

    static GameObject Point(string name, float x, float yaw)
    {
        GameObject g = Obj(name);
        // The point sits at z 5 and is turned by yaw, so a moved player differs from one left at
        // the origin with no rotation, and AssertAt can tell the two apart.
        g.transform.position = new Vector3(x, 0, 5);
        g.transform.rotation = Quaternion.Euler(0, yaw, 0);
        return g;
    }

    static void AssertAt(GameObject who, GameObject point)
    {
        Assert.Equal(point.transform.position, who.transform.position);
        Assert.Equal(point.transform.rotation, who.transform.rotation);
    }

    static GameObject Trigger(string name, Vector3 at)
    {
        GameObject g = Obj(name);
        g.transform.position = at;
        g.AddComponent<BoxCollider>().isTrigger = true;
        return g;
    }

    Button Btn(string name, Transform parent, UnityEngine.Events.UnityAction press, bool active = true)
    {
        Button b = Add<Button>(name, parent, active);
        b.gameObject.AddComponent<Image>();
        b.onClick.AddListener(press);
        // A later button with the same name replaces the earlier one, so after a scene is rebuilt
        // Tap presses the newest button.
        buttons[name] = b;
        return b;
    }

    /// <summary>A tap: only a button the player can see can be tapped.</summary>
    void Tap(string name)
    {
        // activeInHierarchy also counts the parents, so a zoom button under a hidden item counts
        // as off screen even though the button itself is active.
        Assert.True(buttons[name].gameObject.activeInHierarchy, name + " is not on screen");
        buttons[name].onClick.Invoke();
    }

    /// <summary>
    /// A level's player, camera and HUD (Level.Player) with the HUD switched on: a canvas with what uictrl's Start also
    /// reads, the loading-title panels and the inventory (its buttons wired as the scene wires them). The player's
    /// charcontroller stays off: its own movement and camera work (P1) are not on these paths.
    /// </summary>
    uictrl Hud()
    {
        uictrl u = Player().ui;
        // The HUD is enabled here, while the player's charcontroller is left off.
        u.enabled = true;
        u.gameObject.AddComponent<Canvas>();
        Transform t = u.transform;
        u.btn_geraphic_lvl = new Button[6];
        for (int i = 0; i < 6; i++) u.btn_geraphic_lvl[i] = Btn("quality" + i, t, () => { });
        u.all_editable_btn = new drag_drop[0];
        u.base_flash = Off("base_flash", t);
        u.flashes = new GameObject[0];

        u.base_txt_loading = Obj("base_txt_loading", t);
        u.txt_name_lvl = Add<Text>("txt_name_lvl", u.base_txt_loading.transform);
        u.img_loading1 = Add<Image>("img_loading1", u.base_txt_loading.transform);
        u.img_loading2 = Add<Image>("img_loading2", u.base_txt_loading.transform);
        // The fills start at 0, so tests can tell when the loading titles have filled them to 1.
        u.img_loading1.fillAmount = u.img_loading2.fillAmount = 0;
        u.base_room_name = Obj("base_room_name", t, false);
        u.base_room_name_txt = Add<Text>("base_room_name_txt", u.base_room_name.transform);
        u.base_room_name_img = Add<Image>("base_room_name_img", u.base_room_name.transform);
        u.base_room_name_img.fillAmount = 0;

        u.panel_inventory = Obj("panel_inventory", t, false);
        Transform inv = u.panel_inventory.transform;
        u.panel_srcoll_view = Obj("panel_srcoll_view", inv);
        u.panel_item_view = Obj("panel_item_view", inv);
        u.panel_zoomed_view = Obj("panel_zoomed_view", inv, false);
        u.list_item_btn = new GameObject[14];
        u.list_item = new GameObject[14];
        u.list_item_zoomed = new GameObject[14];
        for (int i = 0; i < 14; i++)
        {
            // item and zoomed are declared inside the loop body, so each iteration's lambdas
            // capture their own slot rather than the last one.
            GameObject item = u.list_item[i] = Obj("item" + i, u.panel_item_view.transform, false);
            GameObject zoomed = u.list_item_zoomed[i] = Obj("item_zoomed" + i, u.panel_zoomed_view.transform, false);
            // Each item button starts hidden until the inventory lists it.
            u.list_item_btn[i] = Btn("item_btn" + i, u.panel_srcoll_view.transform, () => u.show_item_selected(item), false).gameObject;
            Btn("zoom" + i, item.transform, () => u.show_item_zoomed(zoomed));
        }
        Btn("close_zoomed", u.panel_zoomed_view.transform, u.close_panel_zoomed);
        // The open and close buttons both call show_inventory, which toggles the panel.
        Btn("inventory", u.panel_action.transform, u.show_inventory);
        Btn("close_inventory", inv, u.show_inventory);
        return u;
    }

    // ---------------- S1 Save and restore ----------------

    [Fact]
    public void S1_levels_restore_saved_progress_and_reseter_and_reset_all_clear_it()
    {
        // An earlier run: level 1's report and level 2's magazine were taken, among other progress.
        PlayerPrefs.SetInt("lvl_1_report", 1);
        PlayerPrefs.SetInt("lvl_2_magazine", 1);
        PlayerPrefs.SetInt("lvl_18last", 40);
        PlayerPrefs.SetInt("camera_5", 1);
        PlayerPrefs.SetInt("lvl11_2_herasat_boos_idcard", 1);
        PlayerPrefs.SetInt("lvl_14_1_paper_hard", 1);
        // Relaunch keeps the seeded keys, so the levels below start from this earlier progress.
        Relaunch();

        GameObject report = null, cinematic = null, magazine = null;
        asansor lift = null;
        keypad board = null;
        // The local functions assign the outer variables, so the test can still read the objects
        // after each load.
        void Level1(bool resetAll)
        {
            Load(1);
            report = Obj("report");
            cinematic = Obj("cv_cinematic", null, false);
            lift = Add<asansor>("asansor");
            lift.have_if = true;
            Saver(1, s => { s.reset_all_save = resetAll; s.lvl_1_1_report = report; s.lvl_1_2_asansor = lift; s.lvl1_cv_cinematic = cinematic; });
            Frames();
        }
        void Level2()
        {
            Load(2);
            magazine = Obj("magazine");
            board = Add<keypad>("password_board");
            Saver(2, s => { s.lvl2_magazine = magazine; s.lvl2_password_board = board; });
            Frames();
        }

        Level1(false);
        // Level 1 brought back the taken report as hidden, turned on the cinematic canvas and set
        // the elevator's shart, and it recorded level 1 in lvl_loading and lvl_1_start.
        Assert.True(cinematic.activeSelf);
        Assert.False(report.activeSelf);
        Assert.True(lift.shart);
        Assert.Equal(1, PlayerPrefs.GetInt("lvl_loading"));
        Assert.Equal(1, PlayerPrefs.GetInt("lvl_1_start"));

        Level2();
        // Level 2 hid the taken magazine, gave the password board its key and recorded level 2.
        Assert.False(magazine.activeSelf);
        Assert.True(board.have_key);
        Assert.Equal(2, PlayerPrefs.GetInt("lvl_loading"));
        Assert.Equal(1, PlayerPrefs.GetInt("lvl_2_start"));

        // A reseter scene for level 2 clears that level only; level 2 then starts as new.
        Load(2);
        Saver(2, s => s.reseter = true);
        Frames();
        // Only level 2's key is cleared; level 1's report stays saved.
        Assert.Equal(0, PlayerPrefs.GetInt("lvl_2_magazine"));
        Assert.Equal(1, PlayerPrefs.GetInt("lvl_1_report"));
        Level2();
        Assert.True(magazine.activeSelf);
        Assert.False(board.have_key);

        // reset_all wipes everything before level 1 restores, so the report is back; the wipe is on disk.
        Level1(true);
        // With the wipe done before the restore, the report is showing again and the elevator's
        // shart is off.
        Assert.True(report.activeSelf);
        Assert.False(lift.shart);
        Relaunch();
        Assert.Equal(0, PlayerPrefs.GetInt("lvl_1_report"));
        Assert.Equal(0, PlayerPrefs.GetInt("lvl_18last"));
        Assert.Equal(0, PlayerPrefs.GetInt("camera_5"));
        Assert.Equal(0, PlayerPrefs.GetInt("lvl11_2_herasat_boos_idcard"));
        Assert.Equal(0, PlayerPrefs.GetInt("lvl_14_1_paper_hard"));
        // lvl_loading is 1 after the wipe because level 1 writes it again as it starts.
        Assert.Equal(1, PlayerPrefs.GetInt("lvl_loading"));
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void S1_nmlvl_42_to_48_record_their_return_marker_and_numbers_without_a_level_write_nothing()
    {
        // Indexes 42 to 45 write their own number into lvl_last15 and 46 to 48 into lvl_last11, so
        // the loop ends with 45 and 48.
        for (int n = 42; n <= 48; n++)
        {
            Load(n);
            Saver(n);
            Frames();
            Assert.Equal(n, PlayerPrefs.GetInt(n <= 45 ? "lvl_last15" : "lvl_last11"));
        }
        // No reset routine for 42 to 48; 0 and 49 match no level at all.
        Load(44);
        Saver(44, s => s.reseter = true);
        Frames();
        Load(49);
        Saver(0);
        Saver(49);
        Frames();
        // The reseter at 44 and the managers for 0 and 49 left both markers untouched and never
        // wrote lvl_loading.
        Assert.Equal(45, PlayerPrefs.GetInt("lvl_last15"));
        Assert.Equal(48, PlayerPrefs.GetInt("lvl_last11"));
        Assert.False(PlayerPrefs.HasKey("lvl_loading"));
    }

    [Fact]
    public void S1_level_11_starts_at_the_door_of_the_sub_scene_left_and_clears_the_marker()
    {
        // Index 21 records 21 as the level-11 return marker.
        Load(21);
        Saver(21);
        Frames();
        Assert.Equal(21, PlayerPrefs.GetInt("lvl_last11"));

        GameObject player = null, after_11_1 = null;
        void Level11()
        {
            Load(20);
            player = Obj("player");
            after_11_1 = Point("pos_after_11_1", 3, 90);
            Saver(20, s => { s.lvl11_player = player; s.lvl11_pos_after_11_1 = after_11_1; });
            Frames();
        }
        Level11();
        // Seeing the marker, level 11 starts the player at the sub-scene's door, clears the marker
        // to 0 and records level 11.
        AssertAt(player, after_11_1);
        Assert.Equal(0, PlayerPrefs.GetInt("lvl_last11"));
        Assert.Equal(11, PlayerPrefs.GetInt("lvl_loading"));
        Level11();
        // With the marker at 0, a second load leaves the player at the origin.
        Assert.Equal(Vector3.zero, player.transform.position);
    }

    /// <summary>Issue 9: 13_1 tested lvl_last13 == 29 while level 13 leaves 0.</summary>
    [Fact]
    public void S1_level_13_1_puts_a_player_from_13_at_its_after_13_point_and_one_from_14_at_its_after_14_point()
    {
        Load(29);
        uictrl hud = Hud();
        loadin_ctrl title = Add<loadin_ctrl>("title");
        title.work_with_save = true;
        title.mute = true;
        title.fullText = "13";
        Saver(29, s => { s.lvl13_player = hud.player.gameObject; s.lvl13_loading_ctrl1 = title; });
        Frames();
        // Level 13 records itself; it is given the HUD's player and a loading title that works
        // with the save.
        Assert.Equal(13, PlayerPrefs.GetInt("lvl_loading"));

        GameObject player = null, after_13 = null, after_14 = null;
        void Level13_1()
        {
            Load(30);
            player = Obj("player");
            after_13 = Point("pos_after_13", 3, 90);
            after_14 = Point("pos_after_14", -3, 180);
            Saver(30, s => { s.lvl13_1_player = player; s.lvl13_1_pos_player_after_13 = after_13; s.lvl13_1_pos_player_after_14 = after_14; });
            Frames();
        }
        Level13_1();
        AssertAt(player, after_13);
        // Coming from 13, level 13_1 places the player at its after-13 point and records 30 in
        // lvl_last13.
        Assert.Equal(30, PlayerPrefs.GetInt("lvl_last13"));

        Load(33);
        GameObject player14 = Obj("player"), after_13_1 = Point("pos_after_13_1", 1, 0);
        Saver(33, s => { s.lvl14_player = player14; s.lvl14_pos_player_after_13_1 = after_13_1; });
        Frames();
        // Level 14, reading the 30 marker, starts its player at the after-13_1 point.
        AssertAt(player14, after_13_1);
        Level13_1();
        // After level 14 has run, 13_1 takes the after-14 point instead.
        AssertAt(player, after_14);
        Assert.Empty(Engine.exceptions);
    }

    // ---------------- Issue 9 through the menu and komod_ctrl ----------------

    /// <summary>Issue 9: the menu read lvl_last18, sv_mngr writes lvl_18last.</summary>
    [Fact]
    public void M3_continue_at_chapter_18_loads_18_1_once_sv_mngr_recorded_it_and_18_after_coming_back()
    {
        Load(39);
        Saver(39);
        Frames();
        Load(40);
        Saver(40);
        Frames();
        Relaunch();
        MenuScene m = MenuScene.Build();
        Frames(2);
        m.Press("start");
        Assert.True(Until(() => SceneManager.requested.Count > 0, 3));
        // With level 18_1 at index 40 recorded, continue from the menu loads index 40.
        Assert.Equal(new[] { "#40" }, SceneManager.requested);

        // Back through 18_1's door: level 18 starts the player there and clears the marker.
        Load(39);
        GameObject player = Obj("player"), after_18_1 = Point("pos_after_18_1", 2, 45);
        Saver(39, s => { s.lvl18_player = player; s.lvl18_pos_after_18_1 = after_18_1; });
        Frames();
        // Level 18 read the marker, started the player at the after-18_1 point and cleared the
        // marker.
        AssertAt(player, after_18_1);
        Relaunch();
        m = MenuScene.Build();
        Frames(2);
        m.Press("start");
        Assert.True(Until(() => SceneManager.requested.Count > 0, 3));
        // With the marker cleared, continue loads level 18 itself at index 39.
        Assert.Equal(new[] { "#39" }, SceneManager.requested);
    }

    /// <summary>Issue 9: start over set lvl_14_1_paper_hard to 1 and cleared the ID-card keys under other names.</summary>
    [Fact]
    public void M4_start_over_clears_the_id_card_keys_and_leaves_the_14_1_paper_in_place()
    {
        PlayerPrefs.SetInt("lvl11_2_herasat_boos_idcard", 1);
        PlayerPrefs.SetInt("lvl11_2_herasat_boos_idcard_put", 1);
        PlayerPrefs.SetInt("lvl_14_1_paper_hard", 1);
        PlayerPrefs.SetInt("lvl_loading", 13);
        Relaunch();
        MenuScene m = MenuScene.Build();
        Frames(2);
        m.Press("new_game");
        // Start over loads index 1 and sets both ID-card keys to 0.
        Assert.Equal(new[] { "#1" }, SceneManager.requested);
        Assert.Equal(0, PlayerPrefs.GetInt("lvl11_2_herasat_boos_idcard"));
        Assert.Equal(0, PlayerPrefs.GetInt("lvl11_2_herasat_boos_idcard_put"));

        // The new game reaches 14_1: the paper, its stone and the drive are there to take.
        Load(34);
        GameObject paper = Obj("paper_hard"), sag = Obj("sag"), hard = Obj("hard");
        Saver(34, s => { s.lvl14_1_paper_hard = paper; s.lvl14_1_sag = sag; s.lvl14_1_hard = hard; });
        Frames();
        // After start over, level 14_1 still shows the paper, its stone and the drive.
        Assert.True(paper.activeSelf && sag.activeSelf && hard.activeSelf);
    }

    /// <summary>Issue 24: neither full reset cleared the commander room's key or level 11_1's third card.</summary>
    [Fact]
    public void S1_start_over_and_reset_all_lock_the_11_1_card_doors_and_the_commander_room_again()
    {
        // Both full resets are checked from the same seeded keys: the menu's new game, and
        // reset_all_save in the scene at 44.
        foreach (bool fromMenu in new[] { true, false })
        {
            // A finished earlier run: both 11_1 cards and the commander's key were taken.
            PlayerPrefs.SetInt("lvl11_card_door_11_1_1", 1);
            PlayerPrefs.SetInt("lvl11_card_door_11_1_2", 1);
            PlayerPrefs.SetInt("lvl11_2_key_farman", 1);
            Relaunch();
            if (fromMenu) { MenuScene m = MenuScene.Build(); Frames(2); m.Press("new_game"); }
            else { Load(44); Saver(44, s => s.reset_all_save = true); Frames(); }

            Load(21);
            kart_ctrl aquarium = Add<kart_ctrl>("door_acvarium"), hall = Add<kart_ctrl>("door_khazandegan");
            Saver(21, s => { s.lvl11_1_card_door_acvarium = aquarium; s.lvl11_1_card_door_khazandegan = hall; });
            Frames();
            // After either reset, neither 11_1 card door holds a key, and the commander room's
            // door checked below holds none either.
            Assert.False(aquarium.have_key || hall.have_key);
            Load(24);
            door_ghofl_ctrl commander = Add<door_ghofl_ctrl>("door_farman");
            Saver(24, s => s.lvl11_2_door_farman = commander);
            Frames();
            Assert.False(commander.have_key);
        }
        Assert.Empty(Engine.exceptions);
    }

    /// <summary>Issue 9: komod_ctrl read lvl11_card_door_12; the card is saved as lvl11_cart_go_to_12.</summary>
    [Fact]
    public void Q12_komod_keeps_the_level_12_key_card_hidden_once_it_is_taken()
    {
        // The plates are in and the soldiers are dead.
        PlayerPrefs.SetInt("lvl11_loh_ihave", 2);
        PlayerPrefs.SetInt("lvl11_loh_puted", 2);
        PlayerPrefs.SetInt("lvl11_sarbaz_dead", 1);

        uictrl hud = null;
        GameObject card = null, target = null;
        key_pickup_ctrl pickup = null;
        void Level11()
        {
            Load(20);
            hud = Hud();
            komod_ctrl k = Add<komod_ctrl>("komod");
            // The chest of drawers sits at x 20 and the card trigger at x 25, apart from each
            // other and from the player's start.
            k.transform.position = new Vector3(20, 0, 0);
            k.loh = new[] { Obj("loh1", k.transform, false), Obj("loh2", k.transform, false) };
            k.activator = k.gameObject.AddComponent<BoxCollider>();
            k.activator.isTrigger = true;
            k.alert = Obj("alert", k.transform);
            k.anim = k.gameObject.AddComponent<Animator>();
            target = k.target_player = Point("target_player", 20, 90);
            card = k.key_card_lvl12 = Trigger("key_card_lvl12", new Vector3(25, 0, 0));
            card.SetActive(false);
            pickup = card.AddComponent<key_pickup_ctrl>();
            pickup.nm_lvl = 11;
            pickup.key_activator = card.GetComponent<BoxCollider>();
            pickup.myalert = Obj("alert", card.transform);
            pickup.canvas_key_pickup = Obj("canvas_key_pickup", hud.transform, false);
            pickup.panel_enter = Obj("panel_enter", pickup.canvas_key_pickup.transform);
            pickup.panel_kart = Obj("panel_kart", pickup.canvas_key_pickup.transform, false);
            Btn("pickup", pickup.panel_enter.transform, pickup.pickup);
            pickup.lvl11_door_go_to_12 = Add<kart_ctrl>("door_kart_12");
            // Two frames inside the builder let komod_ctrl and the pickup start before the test
            // reads them.
            Frames(2);
        }

        Level11();
        // With the plates in and the soldiers dead, the chest of drawers shows the card.
        Assert.True(card.activeSelf);
        hud.player.transform.position = card.transform.position;
        Frames(2);
        // The pickup button can only be tapped once standing on the card has made its panel
        // visible.
        Tap("pickup");
        Assert.True(Until(() => PlayerPrefs.GetInt("lvl11_cart_go_to_12") == 1, 3));
        // Picking the card up saves lvl11_cart_go_to_12 and gives the level-12 door its key.
        Assert.True(pickup.lvl11_door_go_to_12.have_key);

        Level11();
        // On the rebuilt level the taken card stays hidden and the player starts at target_player.
        Assert.False(card.activeSelf);
        AssertAt(hud.player.gameObject, target);
        Assert.Empty(Engine.exceptions);
    }

    // ---------------- C1 Level flow ----------------

    [Fact]
    public void C1_level_title_types_and_hides_then_the_exit_plays_the_loading_camera_and_loads_the_next_level()
    {
        uictrl hud = Hud();
        loadin_ctrl title = Add<loadin_ctrl>("title");
        title.fullText = "B2";
        title.src = Src(title);
        title.snd_type = new[] { Clip("type") };
        loading_next_lvl loader = Loader(28);
        loader.src = Src(loader);
        // playOnAwake is off, so the door clip is heard only when the loader plays it.
        loader.src.playOnAwake = false;
        loader.src.clip = Clip("door");
        GameObject exit = Trigger("exit", new Vector3(0, 0, 30));
        exit.AddComponent<go_to_next_kiomarth>().loader = loader;
        Frames();

        Assert.True(Until(() => hud.txt_name_lvl.text == "B2", 2));
        // By the time "B2" is typed, three sounds have been recorded.
        Assert.Equal(3, title.src.played.Count);
        Assert.True(hud.base_txt_loading.activeSelf);
        // The title panel hides within a bound of 12, and by then img_loading1 has filled to 1.
        Assert.True(Until(() => !hud.base_txt_loading.activeSelf, 12));
        Assert.Equal(1f, hud.img_loading1.fillAmount);

        // The HUD's camera is held before the exit, so the check below is about that same camera.
        GameObject cam = hud.cam;
        hud.player.transform.position = exit.transform.position;
        Frames(2);
        // Entering the exit hides the action panel and marks the player as in a cutscene.
        Assert.False(hud.panel_action.activeSelf);
        Assert.True(hud.player.iseecutsce);
        Assert.True(Until(() => loader.mycam.activeSelf, 6));
        Assert.False(cam.activeSelf);
        Assert.True(Until(() => loader.myanim1.GetBool("play") && loader.myanim2.GetBool("play"), 2));
        // The loader camera takes over, both door animations play and the door clip plays once,
        // and only after that is index 28 requested.
        Assert.Equal(new[] { loader.src.clip }, loader.src.played);
        Assert.Empty(SceneManager.requested);
        Assert.True(Until(() => SceneManager.requested.Count > 0, 2));
        Assert.Equal(new[] { "#28" }, SceneManager.requested);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void C1_loadin_ctrl_types_a_room_name_in_the_room_panel_silently_when_muted_and_a_saved_title_waits_for_its_level()
    {
        uictrl hud = Hud();
        loadin_ctrl room = Add<loadin_ctrl>("room_title");
        room.is_room_loadname = true;
        room.mute = true;
        room.fullText = "lab";
        room.src = Src(room);
        loadin_ctrl saved = Add<loadin_ctrl>("saved_title");
        saved.work_with_save = true;
        saved.mute = true;
        saved.fullText = "F1";
        Frames();

        Assert.True(hud.base_room_name.activeSelf);
        // A room title types into the room panel, and with mute set it plays no sound.
        Assert.True(Until(() => hud.base_room_name_txt.text == "lab", 2));
        Assert.Empty(room.src.played);
        Assert.True(Until(() => !hud.base_room_name.activeSelf, 12));
        Assert.Equal(1f, hud.base_room_name_img.fillAmount);
        // A title with work_with_save does not type on its own: the level title stays empty, its
        // panel stays up and its fill stays at 0. The ?? "" treats a null text as empty.
        Assert.Equal("", hud.txt_name_lvl.text ?? "");
        Assert.True(hud.base_txt_loading.activeSelf);
        Assert.Equal(0f, hud.img_loading1.fillAmount);
    }

    [Fact]
    public void C1_kiomarth_exit_closes_the_stealth_hud_and_loads_its_level_after_eight_seconds()
    {
        // The stealth HUD carries the "ui" tag that loading_next_lvl looks up (it finds no uictrl there).
        kiomarth_controller k = Stealth();
        cv_kiomarth v = k.ui;
        v.enabled = true;
        loading_next_lvl loader = Loader(47);
        GameObject exit = Trigger("exit", new Vector3(0, 0, 30));
        exit.AddComponent<go_to_next_kiomarth>().loader = loader;
        Frames();

        k.transform.position = exit.transform.position;
        Frames();
        // Time is taken after the frame in which the player entered, so the 7.9 to 8.2 second
        // range checks the loader's delay of about 8 seconds.
        float entered = Time.time;
        Assert.False(v.panel_action.activeSelf);
        Assert.True(k.iseecutescne);
        Assert.True(Until(() => SceneManager.requested.Count > 0, 9));
        Assert.InRange(Time.time - entered, 7.9f, 8.2f);
        Assert.Equal(new[] { "#47" }, SceneManager.requested);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void C1_loader_with_no_ui_tagged_object_still_closes_the_stealth_hud_and_loads()
    {
        kiomarth_controller k = Stealth();
        // With no object tagged "ui", Starter is called directly and must still close the stealth
        // HUD and load 47.
        k.ui.tag = "Untagged";
        loading_next_lvl loader = Loader(47);
        Frames();

        loader.Starter();
        Assert.False(k.ui.panel_action.activeSelf);
        Assert.True(k.iseecutescne);
        Assert.True(Until(() => SceneManager.requested.Count > 0, 9));
        Assert.Equal(new[] { "#47" }, SceneManager.requested);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void C1_go_to_next_loads_its_scene_only_for_its_tag_and_automovetoscne_loads_49_when_it_starts()
    {
        GameObject door = Trigger("go_to_next", new Vector3(0, 0, 10));
        go_to_next next = door.AddComponent<go_to_next>();
        next.tags = "Player";
        next.nm = 4;
        GameObject zombie = Obj("zombie");
        zombie.tag = "zombie";
        zombie.AddComponent<BoxCollider>();
        GameObject player = Obj("player");
        player.tag = "Player";
        player.AddComponent<BoxCollider>();
        player.transform.position = new Vector3(0, 0, -10);
        Frames();
        zombie.transform.position = door.transform.position;
        Frames(2);
        // The zombie-tagged collider in the zone requests nothing; only the Player tag does.
        Assert.Empty(SceneManager.requested);
        player.transform.position = door.transform.position;
        Frames(2);
        Assert.Equal(new[] { "#4" }, SceneManager.requested);

        Relaunch();
        Add<automovetoscne>("automovetoscne");
        Frames();
        // After Relaunch, requested holds only automovetoscne's load of 49.
        Assert.Equal(new[] { "#49" }, SceneManager.requested);
    }

    // ---------------- P6 Inventory ----------------

    [Fact]
    public void P6_inventory_lists_collected_items_and_shows_the_selected_one_zoomed()
    {
        // Collected in earlier levels: level 1's report and level 2's magazine.
        PlayerPrefs.SetInt("lvl_1_report", 1);
        PlayerPrefs.SetInt("lvl_2_magazine", 1);
        uictrl hud = Hud();
        Frames();

        Tap("inventory");
        Assert.True(hud.panel_inventory.activeSelf);
        Assert.False(hud.panel_action.activeSelf);
        Assert.True(hud.panel_srcoll_view.activeSelf && hud.panel_item_view.activeSelf);
        Assert.False(hud.panel_zoomed_view.activeSelf);
        // The report lists button 0 and the magazine buttons 1 and 2, so exactly 0 to 2 show.
        for (int i = 0; i < 14; i++) Assert.Equal(i <= 2, hud.list_item_btn[i].activeSelf);

        Tap("item_btn2");
        Tap("item_btn0");
        // Selecting item 2 and then item 0 leaves only item 0 shown, so each selection hides the
        // one before.
        for (int i = 0; i < 14; i++) Assert.Equal(i == 0, hud.list_item[i].activeSelf);
        Tap("zoom0");
        Assert.True(hud.panel_zoomed_view.activeSelf && hud.list_item_zoomed[0].activeSelf);
        // Zooming hides the list and item views, and closing the zoom brings them both back.
        Assert.False(hud.panel_srcoll_view.activeSelf || hud.panel_item_view.activeSelf);
        Tap("close_zoomed");
        Assert.False(hud.panel_zoomed_view.activeSelf);
        Assert.True(hud.panel_srcoll_view.activeSelf && hud.panel_item_view.activeSelf);

        Tap("close_inventory");
        Assert.False(hud.panel_inventory.activeSelf);
        // Closing the inventory brings back the action panel and leaves the player out of cutscene
        // mode.
        Assert.True(hud.panel_action.activeSelf);
        Assert.False(hud.player.iseecutsce);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void P6_each_clue_key_lists_its_own_button_and_listed_buttons_stay()
    {
        // Each clue key with the buttons it lists; the magazine lists two.
        var clues = new (string key, int[] buttons)[]
        {
            ("lvl_1_report", new[] { 0 }), ("lvl_2_magazine", new[] { 1, 2 }), ("lvl3_kifpool", new[] { 3 }),
            ("lvl_3_1_paper", new[] { 4 }), ("lvl4_daftarche", new[] { 5 }), ("lvl_7_1_paper", new[] { 6 }),
            ("lvl_7_2_paper", new[] { 7 }), ("lvl_7_4_kart1", new[] { 8 }), ("lvl_7_5_info1", new[] { 9 }),
            ("lvl11_info_saat1", new[] { 10 }), ("lvl11_info_saat2", new[] { 11 }), ("lvl11_info_saat3", new[] { 12 }),
            ("lvl11_info_saat4", new[] { 13 }),
        };
        uictrl hud = Hud();
        Frames();
        // listed gathers every button shown so far, because the HUD lives through the whole loop.
        var listed = new HashSet<int>();
        foreach (var clue in clues)
        {
            // A value other than 1 lists nothing.
            PlayerPrefs.SetInt(clue.key, 2);
            Tap("inventory");
            // With the key at 2, the buttons shown must be exactly the ones listed so far.
            for (int i = 0; i < 14; i++) Assert.Equal(listed.Contains(i), hud.list_item_btn[i].activeSelf);
            Tap("close_inventory");

            PlayerPrefs.SetInt(clue.key, 1);
            listed.UnionWith(clue.buttons);
            Tap("inventory");
            // With the key at 1, its buttons join the list.
            for (int i = 0; i < 14; i++) Assert.Equal(listed.Contains(i), hud.list_item_btn[i].activeSelf);
            Tap("close_inventory");
            // Cleared keys do not hide a listed button.
            PlayerPrefs.SetInt(clue.key, 0);
        }
    }
}
