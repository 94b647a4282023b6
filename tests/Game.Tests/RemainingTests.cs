/*
 * Drives five game features through scenes assembled in code. Each test builds only the components
 * it needs with Level's helpers, runs frames, moves the player into trigger zones with Walk and
 * presses buttons by calling their handler methods directly. The level builders return small
 * holder objects, so a test can build the same level again after Relaunch and check what
 * PlayerPrefs brought back. Every test ends by asserting that Engine.exceptions is empty, so an
 * exception thrown in any component's frame code fails the test even when the checked state looks
 * right.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The jobs that rest on the classes written last: the trailer's commander (farmande) and the level-3 chest
/// (sandogh_ctrl) in C2, the circle lock (soton_with_cricle) in Q6, the shared locked-door canvas
/// (canvas_door_locked_ctrl) in D3 and the elevator's purchase gate (the billing stand-in) in D4. The player walks
/// into trigger zones, buttons are pressed by calling the methods they are wired to. The player's and the HUD's own
/// frames (P1, P4) are not on these paths: their behaviours are disabled (Level.Player).
/// </summary>
public class RemainingTests : Level
{
    /// <summary>A keyed door (door_animated_controller) at x; its leaves are scene objects of their own.</summary>
    static door_animated_controller Door(string name, float x)
    {
        GameObject z = Zone(name, x);
        door_animated_controller d = z.AddComponent<door_animated_controller>();
        // The zone's own BoxCollider is the door's activator, so walking to x is what reaches the
        // door.
        d.door_activator = z.GetComponent<BoxCollider>();
        d.panel_enter = Obj(name + "_panel", null, false);
        // Each leaf is a separate Animator; the chest and pillar tests read door1 and door2's
        // "play" bool to see that the door was opened.
        d.door1 = Add<Animator>(name + "_leaf1");
        d.door2 = Add<Animator>(name + "_leaf2");
        // zombies is given as an empty array rather than left null.
        d.zombies = new GameObject[0];
        d.src = Src(d);
        d.snd_open = Clip("open");
        d.snd_lock = Clip("lock");
        return d;
    }

    // ---------------------------------------------------------------- C2: the trailer

    [Fact]
    public void C2_trailer_runs_commander_act1_then_act2_and_ends_on_cameraview()
    {
        cinematic_trailer t = Add<cinematic_trailer>("trailer");
        t.farmande1 = Obj("farmande1");
        t.farmande = t.farmande1.AddComponent<farmande>();
        t.farmande.anim = t.farmande1.AddComponent<Animator>();
        // farmande2 and the later cameras start inactive, so the assertions below can see the
        // trailer switch them on.
        t.farmande2 = Obj("farmande2", null, false);
        t.timer1 = t.timer2 = t.timer3 = t.timer4 = t.timer5 = 1;
        t.camera1 = Obj("camera1");
        t.camera2 = Obj("camera2");
        t.camera3 = Obj("camera3", null, false);
        t.camera4 = Obj("camera4", null, false);
        t.cameraview = Obj("cameraview", null, false);
        t.wheels = new[] { Add<Animator>("wheel1"), Add<Animator>("wheel2") };
        t.roise = Add<Animator>("roise");
        t.cam_main = Add<Animator>("cam_main");
        t.door = Add<Animator>("door");
        t.mobl = Add<Animator>("mobl");
        t.door_gun = Add<Animator>("door_gun");
        t.gun = Add<Animator>("gun");
        t.camview_anim = Add<Animator>("camview");
        t.tps = Obj("tps");
        t.talker = Obj("talker", null, false);
        // The commander's Animator, whose act1 and act2 bools mark which act has started.
        Animator commander = t.farmande.anim;

        // One frame is enough for act 1 to be set, while act 2 must not have started yet.
        Frames(1);
        Assert.True(commander.GetBool("act1"));
        Assert.False(commander.GetBool("act2"));

        // Act 2 starts on the same commander, which must still be active at that point, before any
        // cut to the second commander.
        Assert.True(Until(() => commander.GetBool("act2"), 20));
        Assert.True(t.farmande1.activeSelf);
        Assert.True(Until(() => t.cameraview.activeSelf, 40));
        // At the end of the sequence the first commander, the third-person object and camera1 must
        // all be off, while the second commander, the talker and the camview and gun animators are
        // on.
        Assert.False(t.farmande1.activeSelf || t.tps.activeSelf || t.camera1.activeSelf);
        Assert.True(t.farmande2.activeSelf && t.talker.activeSelf && t.camview_anim.GetBool("run") && t.gun.GetBool("run"));
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void C2_trailer_turns_camera4_off_when_it_cuts_back_to_camera2()
    {
        // This test stops once camera2 is back, so only the objects used up to that cut are
        // supplied and the later ones from the first test are left unset.
        cinematic_trailer t = Add<cinematic_trailer>("trailer");
        t.farmande = Add<farmande>("farmande1");
        t.farmande.anim = t.farmande.gameObject.AddComponent<Animator>();
        t.timer1 = t.timer2 = t.timer3 = t.timer4 = t.timer5 = 1;
        t.camera1 = Obj("camera1");
        t.camera2 = Obj("camera2");
        t.camera3 = Obj("camera3", null, false);
        t.camera4 = Obj("camera4", null, false);
        t.wheels = new[] { Add<Animator>("wheel1"), Add<Animator>("wheel2") };
        t.roise = Add<Animator>("roise");

        // camera4 must come on within a bound of 6, and camera2 must return within a further 3;
        // camera4 must then be off, so the two cameras are never left on together.
        Assert.True(Until(() => t.camera4.activeSelf, 6));
        Assert.True(Until(() => t.camera2.activeSelf, 3));
        Assert.False(t.camera4.activeSelf);
        Assert.Empty(Engine.exceptions);
    }

    // ---------------------------------------------------------------- C2: the level-3 chest

    class Level3
    {
        /// <summary>
        /// Handles to the level-3 objects the chest test reads; BuildLevel3 fills them anew on each
        /// call, so the same fields can be checked after a rebuild.
        /// </summary>
        public charcontroller player;
        public sandogh_ctrl chest;
        public cinematic_manager cinematic;
        public kif_pol_activator wallet;
        public door_animated_controller door;
        public GameObject zombie;
    }

    /// <summary>Level 3 (sv_mngr nmlvl 3) with the chest at x 10, the wallet at 20, the restaurant door at 30.</summary>
    static Level3 BuildLevel3()
    {
        Level3 l = new Level3 { player = Player() };
        l.chest = Zone("sandogh", 10, 3).AddComponent<sandogh_ctrl>();
        l.chest.activator = l.chest.GetComponent<BoxCollider>();
        l.chest.panel_enter = Obj("panel_enter_sandogh", null, false);
        l.chest.alert = Obj("alert_sandogh");
        // 5 for the cutscene, which has to stay under the bound of 8 the chest test waits for the
        // cinematic to finish.
        l.chest.time_cinematic = 5;
        // The cinematic starts inactive, and the chest and the cinematic hold references to each
        // other.
        l.cinematic = Add<cinematic_manager>("cinematic_sandogh", null, false);
        l.cinematic.sandogh = l.chest;
        l.cinematic.canvas_cinematic = Obj("canvas_cinematic", null, false);
        l.chest.cinematic = l.cinematic;
        l.wallet = Zone("kifpool_trigger", 20).AddComponent<kif_pol_activator>();
        l.wallet.ui_canvas = Obj("cv_kifpool", null, false);
        l.wallet.kif_ctrl = Add<kif_pol_controller>("kifpool_ctrl");
        // The wallet's trigger is handed to the chest and disabled, so the wallet cannot be
        // reached until the chest's cutscene turns the trigger back on.
        l.chest.kifpol_trigger = l.wallet.GetComponent<BoxCollider>();
        l.chest.kifpol_trigger.enabled = false;
        l.zombie = l.chest.zombie = Obj("zombie_resturan");
        l.door = l.chest.door_resturan = Door("door_resturan", 30);

        // sv_mngr for level 3 is given the same chest, alert, zombie, wallet and door, so a
        // restore after Relaunch acts on the very objects the test checks.
        sv_mngr sv = Add<sv_mngr>("sv_mngr");
        sv.nmlvl = 3;
        sv.lvl3_player = l.player.gameObject;
        sv.lvl3_pos_start1 = Obj("pos_start1");
        sv.lvl3_pos_start2 = Obj("pos_start2");
        sv.lvl3_sandogh = l.chest.activator;
        sv.lvl3_sandogh_alert = l.chest.alert;
        sv.lvl3_zombie = l.zombie;
        sv.lvl3_kifpool = Obj("kifpool");
        sv.lvl3_door_resturan = l.door;
        return l;
    }

    [Fact]
    public void C2_chest_cutscene_frees_the_wallet_and_a_reload_restores_the_opened_chest()
    {
        Level3 l = BuildLevel3();
        Frames(1);
        Walk(l.player, 10);
        // Entering the chest's zone at x 10 shows its enter panel.
        Assert.True(l.chest.panel_enter.activeSelf);

        // open_sandogh is what the enter button calls.
        l.chest.open_sandogh();
        Frames(1);
        Assert.True(l.cinematic.canvas_cinematic.activeSelf);
        // While the cutscene runs, the player's camera, the action panel and the chest's alert are
        // all hidden.
        Assert.False(l.player.cam.activeSelf || l.player.ui.panel_action.activeSelf || l.chest.alert.activeSelf);

        // Waits for the cinematic_manager to be destroyed, which a null comparison on a Unity
        // object reports.
        Assert.True(Until(() => l.cinematic == null, 8));
        Assert.True(l.player.cam.activeSelf && l.player.ui.panel_action.activeSelf && !l.player.iseecutsce);
        // After the cutscene, the chest's panel and the restaurant zombie are gone, the restaurant
        // door is open, and lvl_3_sandogh is saved as 1.
        Assert.False(l.chest.panel_enter.activeSelf || l.zombie.activeSelf);
        Assert.True(l.door.door1.GetBool("play"));
        Assert.Equal(1, PlayerPrefs.GetInt("lvl_3_sandogh"));

        // Because the cutscene enabled the wallet trigger, walking to x 20 opens the wallet canvas
        // and hands the player to the wallet controller.
        Walk(l.player, 20);
        Assert.True(l.wallet.ui_canvas.activeSelf);
        Assert.Same(l.player, l.wallet.kif_ctrl.player);
        Assert.Empty(Engine.exceptions);

        // The level is built again from scratch, so the opened chest can only come back through
        // what was saved.
        Relaunch();
        l = BuildLevel3();
        // Two frames give sv_mngr's restore time to run before the checks.
        Frames(2);
        // The restored level has the chest activator disabled, its alert and the zombie off and
        // both door leaves opened, and walking back to the chest shows no panel.
        Assert.False(l.chest.activator.enabled || l.chest.alert.activeSelf || l.zombie.activeSelf);
        Assert.True(l.door.door1.GetBool("play") && l.door.door2.GetBool("play"));
        Walk(l.player, 10);
        Assert.False(l.chest.panel_enter.activeSelf);
        Assert.Empty(Engine.exceptions);
    }

    // ---------------------------------------------------------------- Q6: pillars and circle lock

    class Level4
    {
        public charcontroller player;
        public sotoon_ctrl pillars;
        public soton_with_cricle circle_lock;
        public key_pickup_ctrl herasat_key;
        public GameObject pos_after_sotoon;
    }

    /// <summary>
    /// Level 4 (sv_mngr nmlvl 5): two pillars at x 10 and 20 (goals one turn right, one turn left), the circle lock
    /// and its door, the guard-room key at 30, and the elevator sv_mngr opens on a return.
    /// </summary>
    static Level4 BuildLevel4()
    {
        Level4 l = new Level4 { player = Player() };
        // One door is shared by the circle lock and the pillar controller, so solving the pillars
        // shows up as the key on that door.
        door_animated_controller door = Door("door_sotoon", 40);
        l.circle_lock = Add<soton_with_cricle>("soton_with_cricle");
        // The circle starts hidden; the puzzle test checks that solving the pillars brings it up.
        l.circle_lock.circle = Obj("circle", null, false);
        l.circle_lock.anim = l.circle_lock.gameObject.AddComponent<Animator>();
        l.circle_lock.door_with_key = door;
        l.circle_lock.alert = Obj("cv_alert_circle");
        l.circle_lock.src = Src(l.circle_lock);
        l.circle_lock.snd_open = Clip("open");
        l.circle_lock.snd_lock = Clip("lock");

        l.pillars = Add<sotoon_ctrl>("sotoon_ctrl");
        l.pillars.door_with_key = door;
        l.pillars.circle = l.circle_lock;
        l.pillars.panel_enter = Obj("panel_enter_sotoon", null, false);
        l.pillars.panel_turn = Obj("panel_turn", null, false);
        l.pillars.list_sotoon = new sotoon_movement[2];
        l.pillars.sotton_alerts = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            // Pillar i sits at x 10 + 10 * i, so pillar 0 is at 10 and pillar 1 at 20, matching
            // the x values TurnPillar walks to.
            sotoon_movement m = l.pillars.list_sotoon[i] = Zone("sotoon" + i, 10 + 10 * i).AddComponent<sotoon_movement>();
            m.my_ctrl = l.pillars;
            m.activator = m.GetComponent<BoxCollider>();
            // Both pillars share the controller's panel_enter as their prompt.
            m.ui_canvas = l.pillars.panel_enter;
            m.movable = Obj("sotoon_stone" + i, m.transform);
            m.mycam = Obj("sotoon_cam" + i, null, false);
            m.pos = Obj("sotoon_pos" + i, m.transform).transform;
            m.src = Src(m);
            m.snd_turn = Clip("turn");
            // goal_move is 1 for the pillar at x 10 and 3 for the one at x 20; the test reaches
            // them with one right turn and one left turn respectively.
            m.goal_move = i == 0 ? 1 : 3;
            l.pillars.sotton_alerts[i] = Obj("sotoon_alert" + i);
        }

        l.herasat_key = Zone("key_herasat", 30).AddComponent<key_pickup_ctrl>();
        // 500 selects the key_pickup_ctrl branch that the puzzle test relies on to write
        // lvl_4_door_herasat.
        l.herasat_key.nm_lvl = 500;
        l.herasat_key.key_activator = l.herasat_key.GetComponent<BoxCollider>();
        l.herasat_key.canvas_key_pickup = Obj("canvas_key_pickup", null, false);
        l.herasat_key.panel_enter = Obj("panel_enter_key");
        l.herasat_key.lvl4_panel_key_herasat = Obj("panel_key_herasat", null, false);
        l.herasat_key.object_hide = Obj("key_model");
        l.herasat_key.object_hide.AddComponent<MeshRenderer>();
        l.herasat_key.src = Src(l.herasat_key);
        l.herasat_key.snd_pick = Clip("pick");
        l.herasat_key.myalert = Obj("key_alert");
        l.herasat_key.lvl4_door_vorodi_herasat = Door("door_herasat", 50);

        // The elevator at x 60 is handed to sv_mngr as lvl4_asansor.
        asansor lift = Zone("asansor", 60).AddComponent<asansor>();
        lift.tags = "Player";
        lift.blocker_exit = Obj("blocker").AddComponent<BoxCollider>();
        lift.src = Src(lift);
        lift.doora = Add<Animator>("asansor_door_a");
        lift.doorb = Add<Animator>("asansor_door_b");

        sv_mngr sv = Add<sv_mngr>("sv_mngr");
        sv.nmlvl = 5;
        sv.lvl4_player = l.player.gameObject;
        sv.lvl4_activator_door_go_to_4_1 = Zone("door_go_to_4_1", 70).GetComponent<BoxCollider>();
        sv.lvl4_pos_backfrom4_1 = Obj("pos_backfrom4_1");
        // The two placement points sit at z -20 and z -30, away from each other and from the
        // origin, so the reload check can tell which one the player was put at.
        sv.lvl4_pos_backfrom4_1.transform.position = new Vector3(0, 0, -20);
        l.pos_after_sotoon = sv.lvl4_pos_after_sotoon = Obj("pos_after_sotoon");
        sv.lvl4_pos_after_sotoon.transform.position = new Vector3(0, 0, -30);
        sv.lvl4_cv_alert_circle = l.circle_lock.alert;
        sv.lvl4_base_circle_sotoon = l.circle_lock;
        sv.lvl4_base_sotoon = l.pillars;
        sv.lvl4_base_sotoon_activator = l.pillars.list_sotoon[0].activator;
        sv.lvl4_asansor = lift;
        return l;
    }

    /// <summary>The pillar the player stands at is entered, turned once and left (the panels' buttons).</summary>
    static void TurnPillar(Level4 l, float x, bool right)
    {
        Walk(l.player, x);
        Assert.True(l.pillars.panel_enter.activeSelf);
        l.pillars.open();
        // Entering a pillar swaps the player's camera for that pillar's camera and shows the turn
        // panel.
        Assert.True(l.pillars.panel_turn.activeSelf && l.pillars.selected_sotoon.mycam.activeSelf && !l.player.cam.activeSelf);
        // The pillar is held before turning, so the wait below stays tied to this pillar whatever
        // the controller later does with selected_sotoon.
        sotoon_movement m = l.pillars.selected_sotoon;
        if (right) l.pillars.turn_right(); else l.pillars.turn_left();
        // Waits for the turn to finish, which the pillar reports by clearing action.
        Assert.True(Until(() => !m.action, 5));
    }

    [Fact]
    public void Q6_pillars_turned_to_their_goals_open_the_circle_lock_and_a_reload_restores_it()
    {
        // Earlier progress: the circle was taken in 4_1 (key_pickup_ctrl case 6) and level 4 was reached before.
        PlayerPrefs.SetInt("lvl_4_1_circle", 1);
        PlayerPrefs.SetInt("lvl_loading", 4);
        Level4 l = BuildLevel4();
        Frames(1);
        // One frame after the build, the saved lvl_4_1_circle has already given the circle lock
        // its key.
        Assert.True(l.circle_lock.have_key);

        TurnPillar(l, 10, true);
        // One pillar on its goal is not enough: the puzzle stays unsolved and the circle stays
        // hidden.
        Assert.False(l.pillars.puzzle_solved || l.circle_lock.circle.activeSelf);
        // close is the leave button's handler, and it brings the player's camera back.
        l.pillars.close();
        Assert.True(l.player.cam.activeSelf && !l.pillars.panel_turn.activeSelf);

        // The second pillar solves the puzzle with no close call, so the controller itself must
        // hide both panels, restore the camera and disable every pillar's activator.
        TurnPillar(l, 20, false);
        Assert.True(l.pillars.puzzle_solved);
        Assert.True(l.circle_lock.circle.activeSelf && l.circle_lock.anim.GetBool("open") && l.pillars.door_with_key.have_key);
        // Last comes from System.Linq; the most recent sound the lock played must be its open
        // sound.
        Assert.Equal(l.circle_lock.snd_open, l.circle_lock.src.played.Last());
        Assert.False(l.circle_lock.alert.activeSelf || l.pillars.sotton_alerts.Any(a => a.activeSelf));
        Assert.False(l.pillars.panel_turn.activeSelf || l.pillars.panel_enter.activeSelf);
        Assert.True(l.player.cam.activeSelf && l.pillars.list_sotoon.All(m => !m.activator.enabled));

        // Past the lock, the guard-room key is what saves this state (key_pickup_ctrl case 500).
        Walk(l.player, 30);
        // pickup is called directly as the key panel's button would call it.
        l.herasat_key.pickup();
        Assert.Equal(1, PlayerPrefs.GetInt("lvl_4_door_herasat"));
        Assert.Empty(Engine.exceptions);

        Relaunch();
        l = BuildLevel4();
        Frames(2);
        Assert.True(l.circle_lock.circle.activeSelf && l.circle_lock.anim.GetBool("open") && l.pillars.door_with_key.have_key);
        Assert.False(l.circle_lock.alert.activeSelf);
        // The player is placed at pos_after_sotoon (z -30), not at pos_backfrom4_1 (z -20), which
        // shows sv_mngr chose the after-pillars return.
        Assert.Equal(l.pos_after_sotoon.transform.position, l.player.transform.position);
        Assert.Empty(Engine.exceptions);
    }

    // ---------------------------------------------------------------- D3: blocked doors and their shared canvas

    /// <summary>The shared locked-door canvas with its check and lock buttons, hidden until a door shows it.</summary>
    static canvas_door_locked_ctrl LockedCanvas()
    {
        // The canvas starts inactive with the check button showing and the lock button hidden.
        canvas_door_locked_ctrl cv = Add<canvas_door_locked_ctrl>("canvas_door_lock", null, false);
        cv.btn_check = Obj("btn_check", cv.transform);
        cv.btn_lock = Obj("btn_lock", cv.transform, false);
        return cv;
    }

    static door_blocked_ctrl BlockedDoor(string name, float x, canvas_door_locked_ctrl cv)
    {
        door_blocked_ctrl d = Zone(name, x).AddComponent<door_blocked_ctrl>();
        // Each door is given both the canvas object and its controller; the doors can share one
        // canvas.
        d.canvas_door_lock = cv.gameObject;
        d.cv_door_ctrl = cv;
        d.src = Src(d);
        d.snd_lock = Clip("lock");
        return d;
    }

    [Fact]
    public void D3_first_check_swaps_check_button_for_lock_button_later_checks_only_play_the_sound()
    {
        charcontroller p = Player();
        canvas_door_locked_ctrl cv = LockedCanvas();
        door_blocked_ctrl door = BlockedDoor("door_blocked", 10, cv);
        Frames(1);

        Walk(p, 10);
        // Walking to the door shows the canvas with the check button and records this door as the
        // one the canvas acts on.
        Assert.True(cv.gameObject.activeSelf && cv.btn_check.activeSelf && !cv.btn_lock.activeSelf);
        Assert.Same(door, cv.door_ctrl);

        cv.check_it();
        // The first check marks the door checked, swaps the check button for the lock button and
        // plays the lock sound once.
        Assert.True(door.is_checked && !cv.btn_check.activeSelf && cv.btn_lock.activeSelf);
        Assert.Equal(new[] { door.snd_lock }, door.src.played);

        // A second check leaves the buttons as they are and only plays the sound again, making two
        // sounds in all.
        cv.check_it();
        Assert.True(!cv.btn_check.activeSelf && cv.btn_lock.activeSelf);
        Assert.Equal(2, door.src.played.Count);

        // Leaving the zone hides the shared canvas.
        Walk(p, 0);
        Assert.False(cv.gameObject.activeSelf);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void D3_shared_canvas_shows_each_doors_own_state_and_passes_checks_to_the_door_at_hand()
    {
        charcontroller p = Player();
        canvas_door_locked_ctrl cv = LockedCanvas();
        door_blocked_ctrl checkedDoor = BlockedDoor("door_a", 10, cv);
        door_blocked_ctrl other = BlockedDoor("door_b", 20, cv);
        Frames(1);
        Walk(p, 10);
        // door_a is checked, so the canvas now shows the lock button.
        cv.check_it();

        // Reaching door_b resets the canvas to the check button, because door_b has not been
        // checked.
        Walk(p, 20);
        Assert.Same(other, cv.door_ctrl);
        Assert.True(cv.gameObject.activeSelf && cv.btn_check.activeSelf && !cv.btn_lock.activeSelf);
        cv.check_it();
        Assert.True(other.is_checked);
        // The check reached only door_b: door_a still has its single sound from before.
        Assert.Single(checkedDoor.src.played);

        Walk(p, 10);
        Assert.Same(checkedDoor, cv.door_ctrl);
        // Back at door_a, the canvas shows that door's checked state again.
        Assert.True(!cv.btn_check.activeSelf && cv.btn_lock.activeSelf);
        Assert.Empty(Engine.exceptions);
    }

    // ---------------------------------------------------------------- D4: the elevator

    class Lift
    {
        /// <summary>
        /// The elevator and its call prompt, which share one canvas.
        /// </summary>
        public asansor lift;
        public asansor_triger_open prompt;
    }

    /// <summary>
    /// An elevator whose inside is the box at x 10; its call prompt's zone covers the landing at x 5 and the inside.
    /// nm_mission is the scene's value: 5 is level 4's build index in menu.check_loading.
    /// </summary>
    static Lift BuildLift()
    {
        Lift l = new Lift();
        l.lift = Zone("asansor", 10).AddComponent<asansor>();
        l.lift.tags = "Player";
        l.lift.nm_mission = 5;
        l.lift.blocker_exit = Obj("asansor_blocker").AddComponent<BoxCollider>();
        l.lift.src = Src(l.lift);
        l.lift.snd_open = Clip("open");
        l.lift.doora = Add<Animator>("asansor_door_a");
        l.lift.doorb = Add<Animator>("asansor_door_b");
        l.lift.canvas = Obj("cv_asansor", null, false);
        l.prompt = Zone("asansor_triger", 8).AddComponent<asansor_triger_open>();
        // A box of width 8 centred at x 8 spans x 4 to 12, which takes in both the landing at x 5
        // and the elevator's inside at x 10.
        l.prompt.GetComponent<BoxCollider>().size = new Vector3(8, 2, 2);
        l.prompt.tags = "Player";
        l.prompt.msg = "msg";
        l.prompt.canvas = l.lift.canvas;
        // The button and the message text are children of the elevator's canvas, which starts
        // inactive.
        l.prompt.btn = Obj("btn_asansor", l.lift.canvas.transform, false);
        l.prompt.txt_msg = Add<Text>("txt_asansor", l.lift.canvas.transform);
        return l;
    }

    [Fact]
    public void D4_elevator_opens_and_closing_with_the_player_inside_loads_its_scene()
    {
        charcontroller p = Player();
        Lift l = BuildLift();
        Frames(1);

        Walk(p, 5);
        Assert.True(l.lift.canvas.activeSelf && l.prompt.btn.activeSelf);
        Assert.Equal("msg", l.prompt.txt_msg.text);
        // At x 5 the player is only in the prompt's zone, so the elevator does not count them as
        // inside yet.
        Assert.False(l.lift.stay);

        l.lift.action();
        // The first action opens both doors, disables the blocker so the player can walk in, and
        // plays the open sound.
        Assert.True(l.lift.doora.GetBool("open") && l.lift.doorb.GetBool("open") && !l.lift.blocker_exit.enabled);
        Assert.Equal(new[] { l.lift.snd_open }, l.lift.src.played);

        Walk(p, 10);
        Assert.True(l.lift.stay && l.lift.canvas.activeSelf);
        // With the player inside, action closes the doors and turns the blocker back on.
        l.lift.action();
        Assert.True(l.lift.doora.GetBool("close") && !l.lift.doora.GetBool("open") && l.lift.blocker_exit.enabled);
        // The scene is not requested at once; it must be requested within a bound of 6. requested
        // names a load by build index as "#" followed by the index, here nm_mission's 5.
        Assert.Empty(SceneManager.requested);
        Assert.True(Until(() => SceneManager.requested.Count > 0, 6));
        Assert.Equal(new[] { "#5" }, SceneManager.requested);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void D4_paid_elevator_opens_the_purchase_panel_and_stays_shut_until_all_mission_is_paid()
    {
        charcontroller p = Player();
        Lift l = BuildLift();
        // give_money puts the elevator behind the purchase check; the billing listener and its
        // panel start inactive.
        l.lift.give_money = true;
        l.lift.myp = Add<BazaarIABEventListener>("billing", null, false);
        l.lift.myp.panel_buy = Obj("panel_buy", null, false);
        Frames(1);
        Walk(p, 5);

        l.lift.action();
        // While all_mission is 0, action shows the billing object and its purchase panel instead
        // of opening the doors, and the blocker stays on.
        Assert.True(l.lift.myp.gameObject.activeSelf && l.lift.myp.panel_buy.activeSelf);
        Assert.False(l.lift.opened || l.lift.doora.GetBool("open"));
        Assert.True(l.lift.blocker_exit.enabled);
        Assert.Equal(0, PlayerPrefs.GetInt("all_mission"));

        // The paid branch: only the test writes the purchase flag.
        PlayerPrefs.SetInt("all_mission", 1);
        l.lift.action();
        // With all_mission at 1 the same action opens the doors and drops the blocker.
        Assert.True(l.lift.opened && l.lift.doora.GetBool("open") && !l.lift.blocker_exit.enabled);
        Assert.Empty(Engine.exceptions);
    }
}
