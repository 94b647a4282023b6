/*
 * Runs the in-game HUD and settings screens for the player's squad. Action buttons forward
 * straight to tps_swat_controller. Graphics toggles switch post effects, material shaders, scene
 * lights and quality level, and save every choice to PlayerPrefs. Panels for pause, tutorial,
 * layout editing and sound are opened and closed while Time.timeScale is switched between 0 and 1.
 * Awake resets the time scale, caches the camera and calls initilize_setting, which writes
 * defaults on first run or replays saved prefs into the toggles; Start then restores button
 * positions and volumes. Game over disables the squad and fades in an image before freezing time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Rendering;
using UnityEngine.PostProcessing;
using UnityEngine.Audio;


public class ui_swat : MonoBehaviour
{

	public bool for_cinematic;
	public Image crossair;
	public GameObject panel_action, panel_game_over, panel_pause_menu, post_manull, base_toogle_post_manully_img;
	public RawImage post_img;
	public Texture[] imgs_post;
	public Image image_game_over;
	public GameObject setting_panel;
	public Button[] btn_geraphic_lvl;
	public Color color_btn_selected, color_btn_defult;
	public Toggle toggle_post_manully;
	public int nmimg;
	public Toggle toggle_post_manully_img, toggle_post, toggle_super_post, toggle_beutify, toggle_bloom, toggle_superfast_light, toggle_superfast_texture;
	public Light[] pointlights;
	public GameObject[] ammo_defualt_gun;
	public Text txt_nm_ammo;
	public GameObject[] gas_imgs;
	public Text txt_nm_gas;
	public GameObject base_farman;
	public GameObject[] ammo_ak47_gun;
	public FixedTouchField touchfield;
	public VirtualJoystick joymovement;
	public Slider sld_speed_cam;

	public GameObject cam;
	public tps_swat_controller player;
	public Animator anim_border_cutescene;
	public GameObject cutescne_ui;

	//faramn open door
	public Button  btn_arest;
	public Image  img_btn_arest;
	public GameObject  btn_open_door;
	public Button  btn_bang_clear;
	public Image  img_bang_clear;
	public Button  btn_clear;
	public Image  img_btn_clear;
	public Color dif_color;
	public Color dis_color;
	public Text  txt_police1, txt_police2;
	public Text  txt_game_over;

	//end game
	public GameObject img_line1;
	public Image img_fade, blood;
	/// <summary>
	/// A plain YieldInstruction is not one of Unity's special yield types, so yielding it inside
	/// FadeIn simply resumes the coroutine on the next frame.
	/// </summary>
	private readonly YieldInstruction fadeInstruction = new YieldInstruction();
	/// <summary>
	/// Set by show_game_over so that the game-over sequence runs only once, even if it is triggered
	/// again.
	/// </summary>
	public bool game_end;
	public GameObject btn_restart_lvl, btn_back_to_menu;

	public GameObject panel_tutorial;
	public GameObject[] list_toturial_obj;
	/// <summary>
	/// nm_toturial is the step shown by show_number_tut, whose switch handles 0 to 10; next_tut
	/// stops at max_nm_toturial.
	/// </summary>
	public int nm_toturial, max_nm_toturial;
	public Text txt_tozih, txt_follow;

	public PostProcessingProfile profile_post1,profile_post2;
	public GameObject panel_customize,panel_sound;
	public drag_drop[] all_editable_btn;

	public AudioMixer mixer;
	public Slider sld_music,sld_sfx,sld_dialuge;

	/// <summary>
	/// Time.timeScale is global and survives scene loads, so it is reset here after pause,
	/// tutorial, customize or game over left it at 0 before a reload.
	/// </summary>
	void Awake(){
		Time.timeScale = 1;
		cam = Camera.main.gameObject;
		initilize_setting ();
	}
	void Start () {
		PlayerPrefs.SetInt ("swat_started", 1);
		PlayerPrefs.Save ();
		set_up_key_pos ();
		// initilize_setting in Awake sets this flag on first run, so the branch is taken then too;
		// volume keys that were never saved read as 0.
		if (PlayerPrefs.GetInt ("first_setting_geraphic") == 1) {
			set_sld_snd ();
		}
	}
	/// <summary>
	/// On first run, writes the default prefs: beautify, manual post and post image on; bloom,
	/// post, super post and both super-fast modes off; camera speed 4. It then marks the defaults
	/// as done. On later runs, it pushes the stored values into the toggles and applies them.
	/// </summary>
	public void initilize_setting(){
		if (player == null) {
			player = FindObjectOfType<tps_swat_controller> ();
		}
		if (cam == null) {
			cam = Camera.main.gameObject;
		}
		if (PlayerPrefs.GetInt ("first_setting_geraphic") == 1) {
			check_advance_setting_item ();
			set_sld_snd ();
		} else {
			PlayerPrefs.SetInt ("bloom", 0);
			PlayerPrefs.SetInt ("post", 0);
			PlayerPrefs.SetInt ("super_post", 0);
			PlayerPrefs.SetInt ("beutify", 1);
			PlayerPrefs.SetInt ("post_manully", 1);
			PlayerPrefs.SetInt ("change_post_img", 1);
			toggle_beutify.isOn = true;
			toggle_post_manully.isOn = true;
			toggle_post_manully_img.isOn = true;
			PlayerPrefs.SetFloat("speedcam1", 4);
			PlayerPrefs.SetFloat("speedcam2", 4);
			sld_speed_cam.value=PlayerPrefs.GetFloat("speedcam2");
			PlayerPrefs.SetInt ("superfast_txt", 0);
			PlayerPrefs.SetInt ("superfast_light", 0);
			PlayerPrefs.SetInt ("first_setting_geraphic", 1);
			PlayerPrefs.Save ();
		}
	}
	public void aim(){
		player.aiming ();
	}
	public void run () {
		player.runing ();
	}
	public void arest () {
		player.farman_arest ();
	}
	public void go_to_pos(){
		player.farman_go_to_pos ();
	}
	public void look_ther () {
		player.farman_look_there ();
	}
	public void follow_me () {
		player.farman_follow_me ();
	}
	public void bang_clear () {
		player.farman_open_bang_clear ();
	}
	public void bang_clear_without_gas () {
		player.farman_open_bang_clear_without_gas ();
	}
	public void manul_realod () {
		player.manualreload ();
	}
	public void taslim_sho () {
		player.taslim_sho ();
	}
	public void open_door () {
		player.farman_open_door ();
	}
	public void drop_smoke(){
		player.start_smoke ();
	}
	/// <summary>
	/// Hands control back to the action HUD. The camera is returned to its normal position unless
	/// the player is in_wall.
	/// </summary>
	public void open_panel_action () {
		panel_action.SetActive (true);
		if (!player.in_wall) {
			player.changecamera_pos_normal ();
		}
		player.iseecutsce = false;
	}
	/// <summary>
	/// Clears the joystick through resetjoy before setting iseecutsce. The player may be looked up
	/// again by the "Player" tag, because show_game_over and the tutorial also call this.
	/// </summary>
	public void close_panel_action () {
		panel_action.SetActive (false);
		if (player == null) {
			player = GameObject.FindGameObjectWithTag ("Player").GetComponent<tps_swat_controller> ();
		}
		joymovement.resetjoy ();
		player.iseecutsce = true;
	}

	public void on_off_bloom () {
		if (toggle_bloom.isOn) {
			player.bloom.enabled = true;
			PlayerPrefs.SetInt ("bloom", 1);
			PlayerPrefs.Save ();
		} else {
			player.bloom.enabled = false;
			PlayerPrefs.SetInt ("bloom", 0);
			PlayerPrefs.Save ();
		}
	}
	/// <summary>
	/// Post and super post share the single player.post component, so they are kept mutually
	/// exclusive. Turning this one on clears the super post toggle and pref, then assigns
	/// profile_post1. Turning it off disables the shared component.
	/// </summary>
	public void on_off_post () {
		if (toggle_post.isOn) {
			if (toggle_super_post.isOn) {
				toggle_super_post.isOn = false;
				PlayerPrefs.SetInt ("super_post", 0);
				PlayerPrefs.Save ();
			}
			player.post.enabled = true;
			player.post.profile = profile_post1;
			PlayerPrefs.SetInt ("post", 1);
			PlayerPrefs.Save ();
		} else {
			player.post.enabled = false;
			PlayerPrefs.SetInt ("post", 0);
			PlayerPrefs.Save ();
		}
	}
	/// <summary>
	/// Mirror of on_off_post, using profile_post2. Turning it on clears the plain post toggle and
	/// its pref.
	/// </summary>
	public void on_off_super_post () {
		if (toggle_super_post.isOn) {
			if (toggle_post.isOn) {
				toggle_post.isOn = false;
				PlayerPrefs.SetInt ("post", 0);
				PlayerPrefs.Save ();
			}
			player.post.enabled = true;
			player.post.profile = profile_post2;
			PlayerPrefs.SetInt ("super_post", 1);
			PlayerPrefs.Save ();
		} else {
			player.post.enabled = false;
			PlayerPrefs.SetInt ("super_post", 0);
			PlayerPrefs.Save ();
		}
	}
	public void on_off_beutify () {
		if (toggle_beutify.isOn) {
			player.beauty.enabled = true;
			PlayerPrefs.SetInt ("beutify", 1);
			PlayerPrefs.Save ();
		} else {
			player.beauty.enabled = false;
			PlayerPrefs.SetInt ("beutify", 0);
			PlayerPrefs.Save ();
		}
	}
	/// <summary>
	/// On: every active skinned and plain mesh renderer is scanned. Each Standard material that is
	/// opaque (_Mode 0) and has no emission is switched to Mobile/Bumped Diffuse. Off: any material
	/// using Mobile/Bumped Diffuse goes back to Standard. Reading .materials gives each renderer
	/// its own material instances.
	/// </summary>
	public void on_off_super_fast_texture () {
		if (toggle_superfast_texture.isOn) {
			Shader newShader = Shader.Find ("Mobile/Bumped Diffuse");
			SkinnedMeshRenderer[] swat_mesh = FindObjectsOfType<SkinnedMeshRenderer>();
			MeshRenderer[] other_mesh = FindObjectsOfType<MeshRenderer> ();
			for(int i=0;i<swat_mesh.Length;i++){
				for(int j=0;j<swat_mesh [i].materials.Length;j++){
					if (swat_mesh [i].materials [j].shader.name == "Standard" && swat_mesh[i].materials[j].GetFloat("_Mode")==0 && swat_mesh[i].materials[j].IsKeywordEnabled("_EMISSION")==false) {
						swat_mesh [i].materials [j].shader=newShader;
					}
				}
			}
			for(int i=0;i<other_mesh.Length;i++){
				for(int j=0;j<other_mesh [i].materials.Length;j++){
					if (other_mesh [i].materials [j].shader.name == "Standard" && other_mesh[i].materials[j].GetFloat("_Mode")==0 && other_mesh[i].materials[j].IsKeywordEnabled("_EMISSION")==false) {
						other_mesh [i].materials [j].shader=newShader;
					}
				}
			}
			PlayerPrefs.SetInt ("superfast_txt",1);
			PlayerPrefs.Save ();
		} else {
			Shader newShader = Shader.Find ("Standard");
			SkinnedMeshRenderer[] swat_mesh = FindObjectsOfType<SkinnedMeshRenderer>();
			MeshRenderer[] other_mesh = FindObjectsOfType<MeshRenderer> ();
			for(int i=0;i<swat_mesh.Length;i++){
				for(int j=0;j<swat_mesh [i].materials.Length;j++){
					if (swat_mesh [i].materials [j].shader.name == "Mobile/Bumped Diffuse") {
						swat_mesh [i].materials [j].shader=newShader;
					}
				}
			}
			for(int i=0;i<other_mesh.Length;i++){
				for(int j=0;j<other_mesh [i].materials.Length;j++){
					if (other_mesh [i].materials [j].shader.name == "Mobile/Bumped Diffuse") {
						other_mesh [i].materials [j].shader=newShader;
					}
				}
			}
			PlayerPrefs.SetInt ("superfast_txt",0);
			PlayerPrefs.Save ();
		}
	}
	/// <summary>
	/// The lights found when turning on are stored in pointlights so that the off branch
	/// reactivates the same objects. The player's own light is turned on after the loop, because
	/// the loop may have turned it off if it was active.
	/// </summary>
	public void on_off_super_fast_light () {
		if (toggle_superfast_light.isOn) {
			pointlights = FindObjectsOfType<Light>();
			for (int i = 0; i < pointlights.Length; i++) {
				pointlights [i].gameObject.SetActive (false);
			}
			player.player_pointlight.SetActive (true);
			PlayerPrefs.SetInt ("superfast_light",1);
			PlayerPrefs.Save ();
		} else {
			// If this runs before the on branch in a session, pointlights still holds whatever
			// array was assigned in the inspector.
			for (int i = 0; i < pointlights.Length; i++) {
				pointlights [i].gameObject.SetActive (true);
			} 
			player.player_pointlight.SetActive (false);
			PlayerPrefs.SetInt ("superfast_light",0);
			PlayerPrefs.Save ();
		}
	}
	public void post_manully_on_off(){
		if (toggle_post_manully.isOn) {
			post_manull.SetActive (true);
			base_toogle_post_manully_img.SetActive (true);
			PlayerPrefs.SetInt ("post_manully", 1);
			PlayerPrefs.Save ();
		} else {
			post_manull.SetActive (false);
			PlayerPrefs.SetInt ("post_manully", 0);
			PlayerPrefs.Save ();
			base_toogle_post_manully_img.SetActive (false);
		}
	}
	/// <summary>
	/// Picks imgs_post[1] when the toggle is on and imgs_post[0] when it is off, so the array needs
	/// at least two textures.
	/// </summary>
	public void change_post_img(){
		if (toggle_post_manully_img.isOn) {
			nmimg = 1;
			post_img.texture = imgs_post [1];
			PlayerPrefs.SetInt ("change_post_img", 1);
			PlayerPrefs.Save ();
		} else {
			nmimg = 0;
			post_img.texture = imgs_post [0];
			PlayerPrefs.SetInt ("change_post_img", 0);
			PlayerPrefs.Save ();
		}
	}
	/// <summary>
	/// Toggles the settings panel. Closing it brings the action panel back. Opening it hides the
	/// other panels, re-reads the graphics state, and restores time if the customize panel, which
	/// pauses the game, was open.
	/// </summary>
	public void setting(){
		if (setting_panel.activeInHierarchy) {
			setting_panel.SetActive (false);
			panel_sound.SetActive (false);
			panel_customize.SetActive (false);
			panel_action.SetActive (true);
		} else {
			setting_panel.SetActive (true);
			panel_action.SetActive (false);
			panel_sound.SetActive (false);
			if (panel_customize.activeInHierarchy) Time.timeScale = 1;
			panel_customize.SetActive (false);
			getgraphic ();
		}
	}
	public void getgraphic(){
		// The saved quality level is used, or the current one if none is saved. The same value
		// indexes btn_geraphic_lvl, so the buttons must follow quality-level order and cover every
		// level. Example: a saved 2 highlights button 2.
		QualitySettings.SetQualityLevel (PlayerPrefs.GetInt ("quality", QualitySettings.GetQualityLevel ()));
		for (int i = 0; i < btn_geraphic_lvl.Length; i++) {
			btn_geraphic_lvl [i].image.color = color_btn_defult;
		}
		btn_geraphic_lvl [PlayerPrefs.GetInt ("quality", QualitySettings.GetQualityLevel ())].image.color = color_btn_selected;
		check_advance_setting_item ();
	}
	/// <summary>
	/// Copies each saved flag into its toggle. A missing key reads as 0, which means off. It then
	/// applies bloom, post, manual post, post image and beautify from those toggles. The super-fast
	/// toggles are only set here, not applied.
	/// </summary>
	public void check_advance_setting_item(){
		if (PlayerPrefs.GetInt ("bloom") == 1) {
			toggle_bloom.isOn = true;
		} else {
			toggle_bloom.isOn = false;
		}

		if (PlayerPrefs.GetInt ("post") == 1) {
			toggle_post.isOn = true;
		} else {
			toggle_post.isOn = false;
		}

		if (PlayerPrefs.GetInt ("super_post") == 1) {
			toggle_super_post.isOn = true;
		} else {
			toggle_super_post.isOn = false;
		}

		if (PlayerPrefs.GetInt ("beutify") == 1) {
			toggle_beutify.isOn = true;
		} else {
			toggle_beutify.isOn = false;
		}

		if (PlayerPrefs.GetInt ("post_manully") == 1) {
			toggle_post_manully.isOn = true;
		} else {
			toggle_post_manully.isOn = false;
		}

		if (PlayerPrefs.GetInt ("change_post_img") == 1) {
			toggle_post_manully_img.isOn = true;
		} else {
			toggle_post_manully_img.isOn = false;
		}

		if (PlayerPrefs.GetInt ("superfast_txt") == 1) {
			toggle_superfast_texture.isOn = true;
		} else {
			toggle_superfast_texture.isOn = false;
		}

		if (PlayerPrefs.GetInt ("superfast_light") == 1) {
			toggle_superfast_light.isOn = true;
		} else {
			toggle_superfast_light.isOn = false;
		}
		sld_speed_cam.value = PlayerPrefs.GetFloat("speedcam2");
		on_off_bloom ();
		on_off_post ();
		// Super post is applied only when plain post is off, because its off branch would disable
		// the shared post component that on_off_post just enabled.
		if (!toggle_post.isOn) {
			on_off_super_post ();
		}
		post_manully_on_off ();
		change_post_img ();
		on_off_beutify();
	}
	/// <summary>
	/// Turns off bloom and both post modes, sets both super-fast toggles on, and selects quality
	/// level 3. This needs at least four quality buttons.
	/// </summary>
	public void auto_detect(){
			toggle_bloom.isOn = false;
			on_off_bloom ();
			toggle_post.isOn = false;
			on_off_post ();
			toggle_super_post.isOn = false;
			on_off_super_post ();
			toggle_superfast_texture.isOn = true;
			toggle_superfast_light.isOn = true;
			changegraphicsetting (3);
	}
	/// <summary>
	/// One slider drives both player.smooth and player.angle_rot_speed. It is saved as speedcam2,
	/// the key that initilize_setting and check_advance_setting_item read back.
	/// </summary>
	public void set_slider_cam_speed(int m){
		player.smooth = sld_speed_cam.value;
		player.angle_rot_speed = sld_speed_cam.value;
		PlayerPrefs.SetFloat ("speedcam2",sld_speed_cam.value);
		PlayerPrefs.Save ();
	}
	public void all_option_off(){
		player.post.enabled = false;
		player.beauty.enabled = false;
		player.bloom.enabled = false;
	}
	/// <summary>
	/// Highlights only button nm and applies that quality level, including expensive changes. The
	/// level QualitySettings reports afterward is what gets saved.
	/// </summary>
	public void changegraphicsetting(int nm){
		for (int i = 0; i < btn_geraphic_lvl.Length; i++) {
			btn_geraphic_lvl [i].image.color = color_btn_defult;
		}
		btn_geraphic_lvl [nm].image.color = color_btn_selected;
		QualitySettings.SetQualityLevel (nm, true);
		PlayerPrefs.SetInt ("quality", QualitySettings.GetQualityLevel ());
		PlayerPrefs.Save ();
	}
	/// <summary>
	/// Shows "nm/~" and activates the first nm ammo icons. Example: nm 3 shows "3/~" with icons 0
	/// to 2 on. nm must not exceed the number of icons.
	/// </summary>
	public void show_defualt_gun_ammo(int nm){
		txt_nm_ammo.text = nm + "/~";
		for (int i = 0; i < ammo_defualt_gun.Length; i++) {
			ammo_defualt_gun [i].SetActive (false);
		}
		for (int i = 0; i < nm; i++) {
			ammo_defualt_gun [i].SetActive(true);
		}
	}
	/// <summary>
	/// Same pattern for gas: nm 2 shows "2/4" and turns on the first two gas images.
	/// </summary>
	public void show_gas_nm(int nm){
		txt_nm_gas.text = nm + "/4";
		for (int i = 0; i < gas_imgs.Length; i++) {
			gas_imgs[i].SetActive (false);
		}
		for (int i = 0; i < nm; i++) {
			gas_imgs[i].SetActive (true);
		}
	}
	/// <summary>
	/// Flips the command circle between shown and hidden.
	/// </summary>
	public void show_farman_circle(){
		if (base_farman.activeInHierarchy) {
			base_farman.SetActive (false);
		} else {
			base_farman.SetActive (true);
		}
	}
	public void hide_farman_circle(){
		base_farman.SetActive (false);
	}
	/// <summary>
	/// Ignored in cinematic mode or once the game has ended. Otherwise it closes the action panel,
	/// stops shooting, marks the player and every swat_team member dead, and starts the fade after
	/// a 1 second delay, lasting 3 seconds.
	/// </summary>
	public void show_game_over(){
		if (for_cinematic == false && game_end==false) {
			close_panel_action ();
			player.stopshooting ();
			player.dead = true;
			for (int i = 0; i < player.swat_team.Length; i++) {
				player.swat_team [i].dead = true;
			}
			game_end = true;
			panel_game_over.SetActive (true);
			StartCoroutine(FadeIn(image_game_over, 3, 1));
		}

	}
	/// <summary>
	/// Toggles the pause menu and freezes or resumes time to match.
	/// </summary>
	public void pause_game () {
		if (panel_pause_menu.activeInHierarchy) {
			panel_pause_menu.SetActive (false);
			Time.timeScale = 1;
		} else {
			panel_pause_menu.SetActive (true);
			Time.timeScale = 0;
		}
	}
	public void set_txt_game_over (string txt) {
		txt_game_over.text = txt;
	}
	public void restart_lvl(){
		// Reloads the current scene by build index; Awake then restores the time scale that FadeIn
		// set to 0.
		SceneManager.LoadSceneAsync (SceneManager.GetActiveScene().buildIndex);
	}
	public void back_to_main_menu(){
		SceneManager.LoadSceneAsync (0);
	}
	/// <summary>
	/// WaitForSeconds runs on scaled time, so the delay only ends while time is running. Alpha is
	/// set directly from the elapsed fraction, so it starts near 0 whatever the image had. Example:
	/// fadeTime 3 gives alpha 0.5 after 1.5 seconds. Once the fade is done, the text and buttons
	/// appear and time stops.
	/// </summary>
	IEnumerator FadeIn(Image image, float fadeTime,float delay) {
		yield return new WaitForSeconds (delay);
		float elapsedTime = 0.0f;
		Color c = image.color;
		while (elapsedTime < fadeTime) {
			yield return fadeInstruction;
			elapsedTime += Time.deltaTime;
			c.a = Mathf.Clamp01(elapsedTime / fadeTime);
			image.color = c;
		}
		txt_game_over.gameObject.SetActive (true);
		btn_back_to_menu.SetActive (true);
		btn_restart_lvl.SetActive (true);
		Time.timeScale = 0;
	}
	/// <summary>
	/// Opening the tutorial closes the action panel, draws the current step and pauses. Closing it
	/// reverses both.
	/// </summary>
	public void show_panel_toturial(){
		if (panel_tutorial.activeInHierarchy) {
			panel_tutorial.SetActive (false);
			open_panel_action ();
			Time.timeScale = 1;
		} else {
			panel_tutorial.SetActive (true);
			close_panel_action ();
			show_number_tut ();
			Time.timeScale = 0;
		}
	}
	/// <summary>
	/// Steps forward without going past max_nm_toturial.
	/// </summary>
	public void next_tut(){
		if (nm_toturial < max_nm_toturial) {
			nm_toturial += 1;
			show_number_tut ();
		}
	}
	/// <summary>
	/// Steps back without going below 0.
	/// </summary>
	public void older_tut(){
		if (nm_toturial > 0) {
			nm_toturial -= 1;
			show_number_tut ();
		}
	}
	/// <summary>
	/// Dims every tutorial image except index 13, hides entry 9 and clears the text. The step's
	/// case then sets its text and highlights one element with dif_color. Indices go up to 18, so
	/// the list needs at least 19 entries. Entries activated by earlier steps stay active, apart
	/// from 13, which case 7 hides. Cases 8 to 10 set only text, and steps above 10 leave the text
	/// empty.
	/// </summary>
	public void show_number_tut(){
		for (int i = 0; i < list_toturial_obj.Length; i++) {
			if (i != 13) {
				list_toturial_obj [i].GetComponent<Image> ().color = dis_color;
			}
			// Reset on every pass so that only step 6 shows txt_follow highlighted.
			txt_follow.color = dis_color;
		}
		list_toturial_obj [9].SetActive (false);
		txt_tozih.text = string.Empty;
		switch (nm_toturial) {
		case 0:
			txt_tozih.text = "با اين دکمه منوي فرمان باز ميشود";
			list_toturial_obj [7].SetActive (true);
			list_toturial_obj [7].GetComponent<Image> ().color = dif_color;
			break;
		case 1:
			txt_tozih.text = "با اين دکمه نيروها بدون دودزا منطقه را پاکسازي ميکنند";
			list_toturial_obj [13].SetActive (true);
			list_toturial_obj [14].SetActive (true);
			list_toturial_obj [14].GetComponent<Image> ().color = dif_color;
			break;
		case 2:
			txt_tozih.text = "با اين دکمه نيروها بوسيله ي دودزا منطقه را پاکسازي ميکنند";
			list_toturial_obj [13].SetActive (true);
			list_toturial_obj [15].SetActive (true);
			list_toturial_obj [15].GetComponent<Image> ().color = dif_color;
			break;
		case 3:
			txt_tozih.text = "با اين دکمه نيروها نقطه مورد نظر شما را پوشش ميدهند";
			list_toturial_obj [13].SetActive (true);
			list_toturial_obj [16].SetActive (true);
			list_toturial_obj [16].GetComponent<Image> ().color = dif_color;
			break;
		case 4:
			txt_tozih.text = "با اين دکمه نيروها فرد تسليم شده را دست بند ميزنند";
			list_toturial_obj [13].SetActive (true);
			list_toturial_obj [17].SetActive (true);
			list_toturial_obj [17].GetComponent<Image> ().color = dif_color;
			break;
		case 5:
			txt_tozih.text = "با اين دکمه نيروها به نقطه ي مورد نظر شما ميروند";
			list_toturial_obj [13].SetActive (true);
			list_toturial_obj [18].SetActive (true);
			list_toturial_obj [18].GetComponent<Image> ().color = dif_color;
			break;
		case 6:
			txt_tozih.text = "با اين دکمه نيروها اگر مشغول کاري نباشند به دنبال شما مي آيند";
			list_toturial_obj [13].SetActive (true);
			txt_follow.color = dif_color;
			break;
		case 7:
			txt_tozih.text = "با گرفتن نشانه روي افراد و فشردن اين دکمه ميتوانيد افراد را تسليم کنيد";
			list_toturial_obj [13].SetActive (false);
			list_toturial_obj [11].SetActive (true);
			list_toturial_obj [11].GetComponent<Image> ().color = dif_color;
			break;
		case 8:
			txt_tozih.text = "در طول ماموریت گروگان ها یا نیروهای خودی را زخمی نکنید";
			break;
		case 9:
			txt_tozih.text = "برای رفتن به مناطق جدید بایستی منطقه ی قبلی را پاکسازی کنید";
			break;
		case 10:
			txt_tozih.text = "تمام افراد را تسلیم و دست بند بزنید.شما میتوانید به افراد مسلح شلیک کنید";
			break;
		}
	}
	/// <summary>
	/// Ignored once the player is dead. Opening raises the canvas sortingOrder to 4, hides the
	/// settings and sound panels, and pauses. Closing drops the order to -1, resumes, and reopens
	/// the action panel.
	/// </summary>
	public void open_panel_edit(){
		if (player.dead==false) {
			if (panel_customize.activeInHierarchy == false) {
				gameObject.GetComponent<Canvas> ().sortingOrder = 4;
				setting_panel.SetActive (false);
				panel_sound.SetActive (false);
				Time.timeScale = 0;
				panel_customize.SetActive (true);
			} else {
				gameObject.GetComponent<Canvas> ().sortingOrder = -1;
				Time.timeScale = 1;
				panel_customize.SetActive (false);
				open_panel_action();
			}
		}
	}
	/// <summary>
	/// Works like open_panel_edit but does not pause. If the customize panel was open, its pause is
	/// undone before that panel is hidden.
	/// </summary>
	public void open_panel_sound(){
		if (player.dead==false) {
			if (panel_sound.activeInHierarchy == false) {
				gameObject.GetComponent<Canvas> ().sortingOrder = 4;
				setting_panel.SetActive (false);
				if (panel_customize.activeInHierarchy) Time.timeScale = 1;
				panel_customize.SetActive (false);
				panel_sound.SetActive (true);
			} else {
				gameObject.GetComponent<Canvas> ().sortingOrder = -1;
				panel_sound.SetActive (false);
				open_panel_action();
			}	
		}
	}
	/// <summary>
	/// Asks every editable button to return to its default position.
	/// </summary>
	public void reset_edit(){
		for (int i = 0; i < all_editable_btn.Length; i++) {
			all_editable_btn [i].Reset_pos ();
		}
	}
	/// <summary>
	/// Asks every editable button to place itself from its saved position; Start calls this.
	/// </summary>
	public void set_up_key_pos(){
		for (int i = 0; i < all_editable_btn.Length; i++) {
			all_editable_btn [i].setup_pos_key ();
		}
	}
	/// <summary>
	/// Reads each saved volume, or 0 if none was saved, into its slider. It then passes the value
	/// through the matching setter, which also applies it to the mixer.
	/// </summary>
	public void set_sld_snd(){
		sld_music.value=PlayerPrefs.GetFloat("musicvol");
		setvolmusic (sld_music.value);
		sld_sfx.value=PlayerPrefs.GetFloat("sfxvol");
		setvolsfx (sld_sfx.value);	
		sld_dialuge.value=PlayerPrefs.GetFloat("dialugevol");
		setvoldialuge (sld_dialuge.value);	
	}
	/// <summary>
	/// The slider value goes unchanged to the mixer parameter and to the pref of the same name. The
	/// sfx and dialogue setters below follow the same pattern.
	/// </summary>
	public void setvolmusic(float value){
		mixer.SetFloat ("musicvol", value);
		PlayerPrefs.SetFloat ("musicvol", value);
		PlayerPrefs.Save ();
	}
	public void setvolsfx(float value){
		mixer.SetFloat ("sfxvol", value);
		PlayerPrefs.SetFloat ("sfxvol", value);
		PlayerPrefs.Save ();
	}
	public void setvoldialuge(float value){
		mixer.SetFloat ("dialugevol", value);
		PlayerPrefs.SetFloat ("dialugevol", value);
		PlayerPrefs.Save ();
	}
	/// <summary>
	/// Sets the given slider to 0; any volume change then comes from whatever is wired to that
	/// slider.
	/// </summary>
	public void reset_sld_snd(Slider sld){
		sld.value = 0;
	}
}
