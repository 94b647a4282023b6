/*
 * Restores a scene's saved progress from PlayerPrefs when the scene starts, or clears one level's
 * saved flags instead. Start can first zero every listed key, then uses nmlvl to pick one action_
 * method (restore) or one reseter_ method (clear). Each action_ method reads integer flags, moves
 * the player to a stored spawn point, hides collected pickups or sets have_key on doors, and then
 * writes its own start flag and an area return marker such as lvl_last7 or lvl_last11. The next
 * scene in the same area reads that marker to choose where the player appears, and hub scenes set
 * it back to 0 after reading it. Level 4, 6_1, 11_2_farman, 16 and 19 also run timed coroutines
 * that hide the UI during a cutscene and restore it afterwards.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using ArabicSupport;

/// <summary>
/// One instance per scene, set up in the inspector: nmlvl selects the scene's branch, and the
/// public fields grouped under each Header are the scene objects that branch uses. Only the group
/// for the selected level has to be assigned for that scene.
/// </summary>
public class sv_mngr : MonoBehaviour
{
    /// <summary>
    /// Scene number used by both switches. Valid values are 1 to 48 for restoring and 1 to 41 for
    /// clearing. Any other value makes Start do nothing beyond the optional full wipe, because
    /// neither switch has a default case.
    /// </summary>
    public int nmlvl;
    /// <summary>
    /// When true, Start clears this scene's flags through set_lvl_reseter and restores nothing.
    /// </summary>
    public bool reseter;
    /// <summary>
    /// When true, Start zeroes all listed progress keys before it dispatches on nmlvl.
    /// </summary>
    public bool reset_all_save;
    /// <summary>
    /// Unity calls this once, before the first frame of the scene. The full wipe runs first, so the
    /// branch that follows already sees the zeroed values.
    /// </summary>
    void Start()
    {
        // With reset_all_save on and reseter off, the restore runs on zeroed flags and takes each
        // level's default branch. For nmlvl 3, for example, lvl_3_1_start and lvl_last3 both read
        // 0, so the player is placed at lvl3_pos_start1.
        if (reset_all_save)
        {
            reset_all();
        }
            
        // The two paths are exclusive: a scene either rebuilds its state from the save or erases
        // that state, never both in one Start.
        if (!reseter)
            set_lvl_setting();
        else
            set_lvl_reseter();
    }
    /// <summary>
    /// Maps the inspector number to a restore method. The numbers count scenes in play order, not
    /// level names. Case 4 is sub-scene 3_1, and case 17 is level 8 because level 7 has five
    /// sub-scenes before it. From case 21 onward, each sub-scene writes its own case number as its
    /// return marker. action_lvl_11_1 is case 21 and writes 21 to lvl_last11, and action_lvl_17_1
    /// is case 38 and writes 38 to lvl_last17.
    /// </summary>
    public void set_lvl_setting()
    {
        // No default branch: a number outside 1 to 48 calls nothing and writes nothing to
        // PlayerPrefs.
        switch (nmlvl)
        {
            case 1:
                action_lvl_1();
                break;
            case 2:
                action_lvl_2();
                break;
            case 3:
                action_lvl_3();
                break;
            // Case 4 runs sub-scene 3_1, and case 5 runs level 4, so every later case is offset
            // from its level name.
            case 4:
                action_lvl_3_1();
                break;
            case 5:
                action_lvl_4();
                break;
            case 6:
                action_lvl_4_1();
                break;
            case 7:
                action_lvl_5();
                break;
            case 8:
                action_lvl_6();
                break;
            case 9:
                action_lvl_6_1();
                break;
            case 10:
                action_lvl_6_2();
                break;
            case 11:
                action_lvl_7();
                break;
            case 12:
                action_lvl_7_1();
                break;
            case 13:
                action_lvl_7_2();
                break;
            case 14:
                action_lvl_7_3();
                break;
            case 15:
                action_lvl_7_4();
                break;
            case 16:
                action_lvl_7_5();
                break;
            // Case 17 is level 8: the sixteen cases before it include the 3_1, 4_1, 6_x and 7_x
            // sub-scenes.
            case 17:
                action_lvl_8();
                break;
            case 18:
                action_lvl_9();
                break;
            case 19:
                action_lvl_10();
                break;
            case 20:
                action_lvl_11();
                break;
            case 21:
                action_lvl_11_1();
                break;
            case 22:
                action_lvl_11_1_1();
                break;
            case 23:
                action_lvl_11_1_2();
                break;
            case 24:
                action_lvl_11_2();
                break;
            case 25:
                action_lvl_11_2_anbari();
                break;
            case 26:
                action_lvl_11_2_farman();
                break;
            case 27:
                action_lvl_11_2_herasat();
                break;
            case 28:
                action_lvl_12();
                break;
            case 29:
                action_lvl_13();
                break;
            case 30:
                action_lvl_13_1();
                break;
            case 31:
                action_lvl_13_2();
                break;
            case 32:
                action_lvl_13_2_1();
                break;
            case 33:
                action_lvl_14();
                break;
            case 34:
                action_lvl_14_1();
                break;
            case 35:
                action_lvl_15();
                break;
            case 36:
                action_lvl_16();
                break;
            case 37:
                action_lvl_17();
                break;
            case 38:
                action_lvl_17_1();
                break;
            case 39:
                action_lvl_18();
                break;
            case 40:
                action_lvl_18_1();
                break;
            case 41:
                action_lvl_19();
                break;
            // Cases 42 to 45 only write 42 to 45 into lvl_last15. Cases 46 to 48 write 46 to 48
            // into lvl_last11, and only 48 is read back, by action_lvl_11_2_farman.
            case 42:
                action_polici1();
                break;
            case 43:
                action_polici2();
                break;
            case 44:
                action_polici3();
                break;
            case 45:
                action_polici4();
                break;
                case 46:
                action_lvl_kiomarth1();
                break;
                case 47:
                action_lvl_kiomarth2();
                break;
                case 48:
                action_lvl_kiomarth3();
                break;
        }
    }
    /// <summary>
    /// Uses the same numbering as set_lvl_setting, but only for 1 to 41. Numbers 42 to 48 reach no
    /// case, so those scenes have nothing to clear.
    /// </summary>
    public void set_lvl_reseter()
    {
        // Each reseter_ method zeroes the keys of one scene and saves. Other scenes' keys and
        // lvl_loading are left as they are.
        switch (nmlvl)
        {
            case 1:
                reseter_lvl_1();
                break;
            case 2:
                reseter_lvl_2();
                break;
            case 3:
                reseter_lvl_3();
                break;
            case 4:
                reseter_lvl_3_1();
                break;
            case 5:
                reseter_lvl_4();
                break;
            case 6:
                reseter_lvl_4_1();
                break;
            case 7:
                reseter_lvl_5();
                break;
            case 8:
                reseter_lvl_6();
                break;
            case 9:
                reseter_lvl_6_1();
                break;
            case 10:
                reseter_lvl_6_2();
                break;
            case 11:
                reseter_lvl_7();
                break;
            case 12:
                reseter_lvl_7_1();
                break;
            case 13:
                reseter_lvl_7_2();
                break;
            case 14:
                reseter_lvl_7_3();
                break;
            case 15:
                reseter_lvl_7_4();
                break;
            case 16:
                reseter_lvl_7_5();
                break;
            case 17:
                reseter_lvl_8();
                break;
            case 18:
                reseter_lvl_9();
                break;
            case 19:
                reseter_lvl_10();
                break;
            case 20:
                reseter_lvl_11();
                break;
            case 21:
                reseter_lvl_11_1();
                break;
            case 22:
                reseter_lvl_11_1_1();
                break;
            case 23:
                reseter_lvl_11_1_2();
                break;
            case 24:
                reseter_lvl_11_2();
                break;
            case 25:
                reseter_lvl_11_2_anbari();
                break;
            case 26:
                reseter_lvl_11_2_farman();
                break;
            case 27:
                reseter_lvl_11_2_herasat();
                break;
            case 28:
                reseter_lvl_12();
                break;
            case 29:
                reseter_lvl_13();
                break;
            case 30:
                reseter_lvl_13_1();
                break;
            case 31:
                reseter_lvl_13_2();
                break;
            case 32:
                reseter_lvl_13_2_1();
                break;
            case 33:
                reseter_lvl_14();
                break;
            case 34:
                reseter_lvl_14_1();
                break;
            case 35:
                reseter_lvl_15();
                break;
            case 36:
                reseter_lvl_16();
                break;
            case 37:
                reseter_lvl_17();
                break;
            case 38:
                reseter_lvl_17_1();
                break;
            case 39:
                reseter_lvl_18();
                break;
            case 40:
                reseter_lvl_18_1();
                break;
            case 41:
                reseter_lvl_19();
                break;



        }
    }
    /// <summary>
    /// Sets keys to 0 rather than deleting them. PlayerPrefs.GetInt returns 0 for a missing key, so
    /// both read the same afterwards. Only the keys named here are touched, and each write goes to
    /// the in-memory store until the Save at the end.
    /// </summary>
    public void reset_all()
    {
        // Zeroes camera_0 through camera_99, one hundred keys. No other method in this class reads
        // them.
        for (int i=0; i < 100;i++)
        {
            PlayerPrefs.SetInt("camera_" + i, 0);
        }
        // all_camera is the first value that crt_string reads.
        PlayerPrefs.SetInt("all_camera", 0);
        // Zeroing lvl_loading makes action_lvl_4 play its cinematic on the next entry, because
        // that method compares lvl_loading with 4.
        PlayerPrefs.SetInt("lvl_loading", 0); 
        PlayerPrefs.SetInt("lvl_1_start", 0);
        PlayerPrefs.SetInt("lvl_1_report", 0);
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

        // Writes all the zeroed values to disk at once, instead of waiting for the application to
        // quit.
        PlayerPrefs.Save();

    }
    /// <summary>
    /// Reads the progress keys in a fixed order and joins their integer values into one local
    /// string, with a star between each pair. The result has no leading or trailing separator. For
    /// example, all_camera 0, lvl_loading 7 and lvl_1_start 1 make the string begin "0*7*1*". The
    /// camera_ keys are not included.
    /// </summary>
    public void crt_string()
    {
        string a = string.Empty;
        // The first value replaces the empty starting string. Every later value is added after a
        // star separator.
        a = PlayerPrefs.GetInt("all_camera").ToString();
        a +="*";
        a += PlayerPrefs.GetInt("lvl_loading").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl_1_start").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl_1_report").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl_2_start").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl_2_magazine").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl_3_1_start").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl_3_sandogh").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl3_kifpool").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl_last3").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl_3_1_paper").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl_3_1_maftoolbor").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl_3_1_start").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl_3_1_fuse").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl_4_1_circle").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl_4_door_herasat").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl_4_door202_key").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl_4_safebox").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl4_daftarche").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl_4_1_start").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl_last4").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl_5_start").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl_5_mobile").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl_6_start").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl_last6").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl_6_2_giji").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl_6_1_start").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl6_1_parvandeye1").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl6_1_parvandeye2").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl_6_2_start").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl_6_2_giji").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl_6_2_giji_boss_fight").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl_6_2_rooh").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl_7_start").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl_7_3_circle1").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("keshabilvl7_chekced").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl7_circle_door_puted").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl_7_1_start").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl_7_1_paper").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl_last7").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("first_boz").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl_7_2_start").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl_7_2_pc1").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl_7_2_pc2").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl_7_2_pc3").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl_7_2_pc4").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl_7_2_paper").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl_7_3_start").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl_7_3_kit1").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl_7_3_kit2").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl_7_3_kit3").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl_7_3_circle1").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl_7_3_info1").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl_7_3_info2").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl_7_4_start").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl_7_4_kart1").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl_7_5_start").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl_7_5_kart1").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl_7_5_info1").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl_8_start").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl_9_start").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl_10_start").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl_11_start").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl_last11").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl11_sarbaz_alive").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl11_sarbaz_dead").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl11_loh_ihave").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl11_loh_puted").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl11_cart_go_to_12").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl_11_1_start").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl_11_2_start").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl11_2_key_herasat").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl11_info_saat1").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl_11_2_saats_solved").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl_11_2_herasat_start").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl11_card_door_11_1").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl11_card_door_11_1_1").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl11_info_saat2").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl_11_2_herasat_ghofl_taki").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl11_2_herasat_boos_idcard").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl11_2_key_anbari").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl_11_2_herasat_pc").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl_11_2_herasat_ghofl_taki_kilid").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl11_2_farman_muse_boos_card").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl11_1_1_kilide_11_2_herasat_door_boos").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl11_2_herasat_boos_idcard_put").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl11_2_farman_muse_boos_card_put").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl11_info_saat3").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl11_1_1_circle").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl11_1_1_tabar").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("tabar_show").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl_11_2_farman_start").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl11_2_farman_safebox_cricle_put").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl11_2_farman_safebox_cricle").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl11_2_farman_safbox_solved").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("kiomarth_end").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl11_info_saat4").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("pelak_mar").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl_last13").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl_13_2_1_dialuge_start").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl13_hard_get").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl13_hard_put").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl13_hard_end").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl13_flash1").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl13_flash2").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl13_flash3").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl13_flash4").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl13_flash5").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl13_flash6").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl13_flash1_end").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl13_flash2_end").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl13_flash3_end").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl13_flash4_end").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl13_flash5_end").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl13_flash6_end").ToString();
        a += "*";  
        a += PlayerPrefs.GetInt("lvl_14_start").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl_last13").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl13_hard_get").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl13_hard_put").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl13_hard_end").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("door14_1").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl_14_1_paper_hard").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl_15_start").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl_last15").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl_17_start").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl_last17").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl17_ahrom").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl17_ahrom_puted").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl17_ahrom_solved").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl_17_1_start").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl_18_start").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl_18last").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("poisen_pump1").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("poisen_pump2").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("poisen_pump3").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("poisen_pump4").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("poisen_pump5").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("poisen_pump6").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl_18_1_start").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl18_door_felezi").ToString();
        a += "*";
        a += PlayerPrefs.GetInt("lvl_19_start").ToString();
    }

    //1
    public void reseter_lvl_1()
    {
        // Clears level 1's two flags. lvl_loading keeps its last value.
        PlayerPrefs.SetInt("lvl_1_start", 0);
        PlayerPrefs.SetInt("lvl_1_report", 0);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Runs on every load of level 1. The cinematic canvas is switched on whatever the save holds,
    /// and only the report pickup depends on a flag.
    /// </summary>
    public void action_lvl_1()
    {
        lvl1_cv_cinematic.SetActive(true);
        // This class only ever writes 0 to lvl_1_report, so a 1 here comes from outside these
        // methods.
        if (PlayerPrefs.GetInt("lvl_1_report") == 1)
        {
            // Hides the collected report and sets shart to true on lvl_1_2_asansor, so the scene
            // starts as it was after the pickup.
            lvl_1_1_report.SetActive(false);
            lvl_1_2_asansor.shart = true;
        }
        // lvl_loading holds the number of the main level loaded most recently. Level 4 compares it
        // with 4 to decide whether its cinematic plays.
        PlayerPrefs.SetInt("lvl_loading", 1);
        PlayerPrefs.SetInt("lvl_1_start", 1);
        PlayerPrefs.Save();
    }
    [Header("----[ LVL 1 ]----")]
    public GameObject lvl_1_1_report;
    /// <summary>
    /// The asansor component whose shart flag is set to true once the report has been collected.
    /// </summary>
    public asansor lvl_1_2_asansor;
    public cinematic_delay_first lvl1_cinematic;
    public GameObject lvl1_cv_cinematic;
    public GameObject lvl1_inviroment;

    //2
    public void reseter_lvl_2()
    {
        // Clears the start flag and the magazine flag, so lvl2_magazine is shown again on the next
        // load.
        PlayerPrefs.SetInt("lvl_2_start", 0);
        PlayerPrefs.SetInt("lvl_2_magazine", 0);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// If the magazine was collected, hides lvl2_magazine and sets have_key on the keypad, then
    /// records level 2 as loaded.
    /// </summary>
    public void action_lvl_2()
    {
        if (PlayerPrefs.GetInt("lvl_2_magazine") == 1)
        {
            lvl2_magazine.SetActive(false);
            lvl2_password_board.have_key = true;
        }
        // Written after the restore, so the value another scene sees is the one from this load.
        PlayerPrefs.SetInt("lvl_loading", 2);
        PlayerPrefs.SetInt("lvl_2_start", 1);
        PlayerPrefs.Save();
    }
    [Header("----[ LVL 2 ]----")]
    public GameObject lvl2_magazine;
    public keypad lvl2_password_board;

    //3
    public void reseter_lvl_3()
    {
        PlayerPrefs.SetInt("lvl_3_1_start", 0);
        PlayerPrefs.SetInt("lvl_3_sandogh", 0);
        PlayerPrefs.SetInt("lvl_3_1_maftoolbor", 0);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Chooses the player's start point and door state from three flags. lvl_3_1_start, written by
    /// sub-scene 3_1, is checked first. lvl_3_sandogh and lvl_last3 are used only when
    /// lvl_3_1_start is not 1.
    /// </summary>
    public void action_lvl_3()
    {
        // Once 3_1 has been entered, both branches below end with return. They skip the writes at
        // the end of the method, so lvl_loading is not set to 3 and lvl_last3 keeps its current
        // value on these paths.
        if (PlayerPrefs.GetInt("lvl_3_1_start") == 1)
        {
            // With lvl_3_1_maftoolbor also at 1, the collider into 3_1 is disabled as well, and
            // have_key is set on lvl3_door_zanjirdar.
            if(PlayerPrefs.GetInt("lvl_3_1_maftoolbor") == 1)
            {
                lvl3_player.transform.position = lvl3_pos_start2.transform.position;
                lvl3_player.transform.rotation = lvl3_pos_start2.transform.rotation;
                lvl3_door_to_3_1.enabled = false;
                lvl3_door_vorodi_resturan.enabled = false;
                lvl3_door_zanjirdar.have_key = true;
                return;
            }
            else
            {
                // Without lvl_3_1_maftoolbor, only the restaurant entrance collider is disabled.
                // The door to 3_1 stays usable.
                lvl3_player.transform.position = lvl3_pos_start2.transform.position;
                lvl3_player.transform.rotation = lvl3_pos_start2.transform.rotation;
                lvl3_door_vorodi_resturan.enabled = false;
                return;
            }
            
        } 
        else
        {
            // When lvl_3_sandogh is 1: disables the sandogh collider, hides its alert, the zombie
            // and the kifpool object, then sets have_key on the restaurant door and calls open().
            // src is set to null before open() is called.
            if (PlayerPrefs.GetInt("lvl_3_sandogh") == 1)
            {
                lvl3_sandogh.enabled = false;
                lvl3_sandogh_alert.SetActive(false);
                lvl3_zombie.SetActive(false);
                lvl3_kifpool.SetActive(false);
                lvl3_door_resturan.have_key = true;
                lvl3_door_resturan.src = null;
                lvl3_door_resturan.open();
            }
            // lvl_last3 0 means the player did not come back from 3_1 and gets lvl3_pos_start1. A
            // value of 1, written by action_lvl_3_1, gives lvl3_pos_start2. Any other value leaves
            // the scene's default placement.
            if (PlayerPrefs.GetInt("lvl_last3") == 0)
            {
                lvl3_player.transform.position = lvl3_pos_start1.transform.position;
                lvl3_player.transform.rotation = lvl3_pos_start1.transform.rotation;
            }
            if (PlayerPrefs.GetInt("lvl_last3") == 1)
            {
                lvl3_player.transform.position = lvl3_pos_start2.transform.position;
                lvl3_player.transform.rotation = lvl3_pos_start2.transform.rotation;
            }
        }
        // These writes happen only on the path where lvl_3_1_start is not 1.
        PlayerPrefs.SetInt("lvl_3_start", 1);
        PlayerPrefs.SetInt("lvl_loading", 3);
        // Zeroing lvl_last3 after reading it means a later reload uses lvl3_pos_start1 unless 3_1
        // sets the marker to 1 again.
        PlayerPrefs.SetInt("lvl_last3", 0);
        PlayerPrefs.Save();
    }
    [Header("----[ LVL 3 ]----")]
    public GameObject lvl3_player;
    public GameObject lvl3_pos_start1;
    public GameObject lvl3_pos_start2;
    public Collider lvl3_sandogh;
    public GameObject lvl3_sandogh_alert;
    public GameObject lvl3_zombie;
    public GameObject lvl3_kifpool;
    public door_animated_controller lvl3_door_resturan;
    public Collider lvl3_door_to_3_1;
    public Collider lvl3_door_vorodi_resturan;
    public door_ghofl_ctrl lvl3_door_zanjirdar;
    //3_1
    public void reseter_lvl_3_1()
    {
        // Clears all four 3_1 flags. lvl_last3 is left as it is.
        PlayerPrefs.SetInt("lvl_3_1_start", 0);
        PlayerPrefs.SetInt("lvl_3_1_maftoolbor", 0);
        PlayerPrefs.SetInt("lvl_3_1_fuse", 0);
        PlayerPrefs.SetInt("lvl_3_1_paper", 0);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// The lvl_3_1_fuse branch is checked first, so when both fuse and maftoolbor are 1, only the
    /// fuse branch runs and the method returns early.
    /// </summary>
    public void action_lvl_3_1()
    {
        // Hides the paper pickup whatever happens below.
        if (PlayerPrefs.GetInt("lvl_3_1_paper") == 1)
        {
            lvl3_1_paper.SetActive(false);
        }
        // Removes the maftoolbor object by disabling its activator, hiding its canvas and calling
        // Destroy, which Unity carries out at the end of the current frame. It then places the
        // player at the fuse point and calls solve_puzzle.
        if (PlayerPrefs.GetInt("lvl_3_1_fuse") == 1)
        {
            lvl3_1_maftoolbor.activator_maftoolbor.enabled = false;
            lvl3_1_maftoolbor.ui_canvas.SetActive(false);
            Destroy(lvl3_1_maftoolbor.gameObject);
            lvl3_1_player.transform.position = lvl3_1_pos_fuse.transform.position;
            lvl3_1_player.transform.rotation = lvl3_1_pos_fuse.transform.rotation;
            lvl3_1_fuse.solve_puzzle();
            lvl3_1_zombie_activator.enabled = false;
            // Returns before the writes below, so lvl_last3 is not set to 1 on this path.
            return;
        }
       else if (PlayerPrefs.GetInt("lvl_3_1_maftoolbor") == 1)
        {
            // Only maftoolbor is collected: places the player at the fuse point and calls pick_up
            // on the maftoolbor component.
            lvl3_1_player.transform.position = lvl3_1_pos_fuse.transform.position;
            lvl3_1_player.transform.rotation = lvl3_1_pos_fuse.transform.rotation;
            lvl3_1_maftoolbor.pick_up();
        }
        // lvl_3_1_start 1 makes action_lvl_3 take its first branch on the next load.
        PlayerPrefs.SetInt("lvl_3_1_start", 1);
        // Marker 1 makes level 3 place the player at lvl3_pos_start2 when the player returns
        // there.
        PlayerPrefs.SetInt("lvl_last3", 1);
        PlayerPrefs.Save();
    }
    [Header("----[ LVL 3_1 ]----")]
    public GameObject lvl3_1_player;
    public maftol_bor_ctrl lvl3_1_maftoolbor;
    public GameObject lvl3_1_pos_fuse;
    public fuse_ctrl lvl3_1_fuse;
    public Collider lvl3_1_zombie_activator;
    public GameObject lvl3_1_paper;


    ////////////////////////////4
    public void reseter_lvl_4()
    {
        // Clears level 4's own flags, including the circle from 4_1. lvl_4_1_start is left as it
        // is.
        PlayerPrefs.SetInt("lvl_4_start", 0);
        PlayerPrefs.SetInt("lvl_last4", 0);
        PlayerPrefs.SetInt("lvl_4_1_circle", 0);
        PlayerPrefs.SetInt("lvl_4_door_herasat", 0);
        PlayerPrefs.SetInt("lvl_4_door202_key", 0);
        PlayerPrefs.SetInt("lvl_4_safebox", 0);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Flags are checked from the latest stage back: lvl_4_door202_key first, then
    /// lvl_4_door_herasat, then the default path. The two flag branches each return early, so only
    /// the default path writes lvl_loading 4 and saves at the end.
    /// </summary>
    public void action_lvl_4()
    {
        // Latest stage: places the player at lvl4_pos_after_key202, opens door_to_herasat with src
        // set to null, sets have_key on lvl4_door202 and hides the key and the circle alert.
        if (PlayerPrefs.GetInt("lvl_4_door202_key") == 1)
        {
            // lvl_last4 is set to 0 here without a Save call, because the method returns before
            // its closing Save.
            PlayerPrefs.SetInt("lvl_last4", 0);
            lvl4_base_sotoon_activator.enabled = false;
            lvl4_player.transform.position = lvl4_pos_after_key202.transform.position;
            lvl4_player.transform.rotation = lvl4_pos_after_key202.transform.rotation;
            door_to_herasat.src = null;
            door_to_herasat.have_key = true;
            door_to_herasat.open();
            lvl4_door202.have_key = true;
            lvl4_key202.SetActive(false);
            lvl4_cv_alert_circle.SetActive(false);
            lvl4_activator_door_go_to_4_1.enabled = false;
            return;
        }
        else if (PlayerPrefs.GetInt("lvl_4_door_herasat") == 1)
        {
            // Middle stage: the player is placed after the sotoon. have_key is set on the sotoon's
            // door, the circle is activated and silent_open is called on lvl4_base_circle_sotoon.
            PlayerPrefs.SetInt("lvl_last4", 0);
            lvl4_player.transform.position = lvl4_pos_after_sotoon.transform.position;
            lvl4_player.transform.rotation = lvl4_pos_after_sotoon.transform.rotation;
            lvl4_base_sotoon_activator.enabled = false;
            lvl4_base_sotoon.door_with_key.have_key = true;
            lvl4_base_circle_sotoon.circle.SetActive(true);
            lvl4_base_circle_sotoon.silent_open();
            lvl4_activator_door_go_to_4_1.enabled = false;
            lvl4_cv_alert_circle.SetActive(false);
            return;
        }
        else
        {

            // Default path. lvl_last4 1 means the player came back from 4_1, so the player is
            // placed at lvl4_pos_backfrom4_1 and lvl4_asansor is opened.
            if (PlayerPrefs.GetInt("lvl_last4") == 1)
            {
                lvl4_player.transform.position = lvl4_pos_backfrom4_1.transform.position;
                lvl4_player.transform.rotation = lvl4_pos_backfrom4_1.transform.rotation;
                lvl4_asansor.opened = true;
                lvl4_asansor.open();
            } 
            // The circle from 4_1 sets have_key on lvl4_base_circle_sotoon and disables the
            // trigger back to 4_1. Its lvl_last4 write is saved at once.
            if(PlayerPrefs.GetInt("lvl_4_1_circle") == 1)
            {
                PlayerPrefs.SetInt("lvl_last4", 0);
                PlayerPrefs.Save();
                lvl4_player.transform.position = lvl4_pos_backfrom4_1.transform.position;
                lvl4_player.transform.rotation = lvl4_pos_backfrom4_1.transform.rotation;
                lvl4_base_circle_sotoon.have_key = true;
                lvl4_activator_door_go_to_4_1.enabled = false;
                Debug.Log("have it");
            }
            // Example: arriving from level 3 leaves lvl_loading at 3, so the 34-second cinematic
            // plays. action_lvl_4_1 does not change lvl_loading, so coming back from 4_1 reads 4
            // and skips it.
            if (PlayerPrefs.GetInt("lvl_loading") != 4)
            {
                StartCoroutine(lvl4_enum());
            }
            else
            {
                // On a repeat load, the player is always placed at lvl4_pos_backfrom4_1, whatever
                // lvl_last4 held.
                lvl4_player.transform.position = lvl4_pos_backfrom4_1.transform.position;
                lvl4_player.transform.rotation = lvl4_pos_backfrom4_1.transform.rotation;
                lvl4_asansor.opened = true;
                lvl4_asansor.open();
            }
        }
        // Setting lvl_loading to 4 only after the comparison above is what stops the cinematic on
        // later loads.
        PlayerPrefs.SetInt("lvl_loading", 4);
        PlayerPrefs.SetInt("lvl_4_start", 1);
        PlayerPrefs.SetInt("lvl_last4", 0);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Level 4 cinematic. It hides the environment and mutes the background, waits 34 seconds, then
    /// undoes each change and starts both loaders. skip_lvl4_cinematic performs the same final
    /// steps.
    /// </summary>
    IEnumerator lvl4_enum()
    {
        // The environment stays hidden for the whole cinematic and is switched back on at the end.
        lvl4_inviroment.SetActive(false);
        // Waits 0.2 seconds before the UI panel is closed.
        yield return new WaitForSeconds(0.2f);
        lvl4_player.GetComponent<charcontroller>().ui.close_panel_action();
        lvl4_asansor.auto_open = false;
        // Stores the current volume in lvl4_tmp_vol before muting it. This is the only place the
        // field is written, and both the end of this coroutine and the skip method read it back.
        lvl4_tmp_vol = lvl4_bg_src.volume;
        lvl4_bg_src.volume = 0;
        lvl_4_cinematic.SetActive(true);
        lvl_4_cv_cinematic.SetActive(true);
       
        // 34 seconds is the fixed length of the cinematic. The skip method can cut it short.
        yield return new WaitForSeconds(34);
        lvl4_inviroment.SetActive(true);
        lvl4_bg_src.volume = lvl4_tmp_vol;
        lvl4_asansor.opened = true;
        
        // opened is set to true before open() is called. The same order is used in action_lvl_4
        // and skip_lvl4_cinematic.
        lvl4_asansor.open();
        lvl_4_cinematic.SetActive(false);
        lvl_4_cv_cinematic.SetActive(false);
        lvl4_player.GetComponent<charcontroller>().ui.open_panel_action();
        // Both loaders are started only once the cinematic ends, whether by waiting or by
        // skipping.
        lvl4_loadingctrl_asansor.starter();
        lvl4_loadingctrl_asansor2.starter();
    }

    /// <summary>
    /// Ends the cinematic early by running the final steps of lvl4_enum itself. If lvl4_enum is not
    /// running, the same steps still apply.
    /// </summary>
    public void skip_lvl4_cinematic()
    {
        // Stops every coroutine that this component started, which stops lvl4_enum before it can
        // run its final steps a second time.
        StopAllCoroutines();
        lvl4_inviroment.SetActive(true);
        // Restores the volume saved in lvl4_tmp_vol. If lvl4_enum had not yet reached its muting
        // step, this uses whatever value the field already held.
        lvl4_bg_src.volume = lvl4_tmp_vol;
        lvl4_asansor.opened = true;
        lvl4_asansor.open();
        lvl_4_cinematic.SetActive(false);
        lvl_4_cv_cinematic.SetActive(false);
        lvl4_player.GetComponent<charcontroller>().ui.open_panel_action();
        lvl4_loadingctrl_asansor.starter();
        lvl4_loadingctrl_asansor2.starter();
    }
    [Header("----[ LVL 4 ]----")]
    public GameObject lvl4_player;
    public Collider lvl4_activator_door_go_to_4_1;
    public GameObject lvl4_pos_backfrom4_1;
    public GameObject lvl4_cv_alert_circle;
    public GameObject lvl4_pos_after_sotoon;
    public GameObject lvl4_pos_after_key202;
    public GameObject lvl4_key202;
    //diff doors
    public door_animated_controller door_to_herasat;
    public door_taki_animated lvl4_door202;
    public soton_with_cricle lvl4_base_circle_sotoon;
    public sotoon_ctrl lvl4_base_sotoon;
    public Collider lvl4_base_sotoon_activator;
    public loadin_ctrl lvl4_loadingctrl_asansor;
    public loadin_ctrl lvl4_loadingctrl_asansor2;
    public asansor lvl4_asansor;
    public GameObject lvl_4_cinematic;
    public GameObject lvl_4_cv_cinematic;
    public AudioSource lvl4_bg_src;
    /// <summary>
    /// Public field used as scratch storage for the background volume while the cinematic keeps it
    /// at 0.
    /// </summary>
    public float lvl4_tmp_vol;
    public GameObject lvl4_inviroment;
    //4_1
    public void reseter_lvl_4_1()
    {
        // Zeroes lvl_last4 as well, so level 4 no longer treats the next load as a return from
        // 4_1.
        PlayerPrefs.SetInt("lvl_last4", 0);
        PlayerPrefs.SetInt("lvl_4_1_start", 0);
        PlayerPrefs.SetInt("lvl_4_1_circle", 0);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Writes and saves the marker before reading anything. The circle check below is only about
    /// placement.
    /// </summary>
    public void action_lvl_4_1()
    {
        // lvl_last4 1 makes action_lvl_4 place the player at lvl4_pos_backfrom4_1 and open
        // lvl4_asansor on return.
        PlayerPrefs.SetInt("lvl_4_1_start", 1);
        PlayerPrefs.SetInt("lvl_last4", 1);
        PlayerPrefs.Save();
        // If the circle was taken, the player starts at the circle's spot and the circle object is
        // hidden.
        if(PlayerPrefs.GetInt("lvl_4_1_circle") == 1)
        {
            lvl_4_1_player.transform.position = lvl_4_1_pos_circle.transform.position;
            lvl_4_1_player.transform.rotation = lvl_4_1_pos_circle.transform.rotation;
            lvl_4_1_circle.SetActive(false);
        }
    }
    [Header("----[ LVL 4_1 ]----")]
    public GameObject lvl_4_1_circle;
    public GameObject lvl_4_1_pos_circle;
    public GameObject lvl_4_1_player;

    ////////////////////////////5
    public void reseter_lvl_5()
    {
        PlayerPrefs.SetInt("lvl_5_start", 0);
        PlayerPrefs.SetInt("lvl_5_mobile", 0);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Records the level first, then disables the mobile trigger and hides its alert if the mobile
    /// was already used.
    /// </summary>
    public void action_lvl_5()
    {
        PlayerPrefs.SetInt("lvl_5_start", 1);
        PlayerPrefs.SetInt("lvl_loading", 5);
        PlayerPrefs.Save();
        // The flags are saved before this check. The collider and alert changes last only for the
        // current scene.
        if (PlayerPrefs.GetInt("lvl_5_mobile") == 1)
        {
            lvl5_mobile_activator.enabled = false;
            lvl5_mobile_alert.SetActive(false);
        }
    }
    [Header("----[ LVL 5 ]----")]
    //mobile;
    public BoxCollider lvl5_mobile_activator;
    public GameObject lvl5_mobile_alert;

    ////////////////////////
    public void reseter_lvl_6()
    {
        // Clears lvl_6_2_giji as well, which is the flag that changes both level 6 and 6_1.
        PlayerPrefs.SetInt("lvl_6_start", 0);
        PlayerPrefs.SetInt("lvl_6_2_giji", 0);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Level 6 is the hub for 6_1 and 6_2. It writes lvl_last6 0 but does not read it, so its
    /// placement depends only on lvl_6_2_giji.
    /// </summary>
    public void action_lvl_6()
    {
        PlayerPrefs.SetInt("lvl_6_start", 1);
        PlayerPrefs.SetInt("lvl_loading", 6);
        // The sub-scenes write 1 and 2 to lvl_last6. This zero is written before anything else
        // runs.
        PlayerPrefs.SetInt("lvl_last6", 0);
        PlayerPrefs.Save();
        // After giji: the player is moved, the zombie is removed, the blocker at the giji door is
        // shown, that door's collider is disabled and shart is set to true on the asansor.
        if(PlayerPrefs.GetInt("lvl_6_2_giji") ==1)
        {
            lvl6_player.transform.position = lvl6_pos_after_giji.transform.position;
            lvl6_player.transform.rotation = lvl6_pos_after_giji.transform.rotation;
            // DestroyImmediate removes the zombie at once, rather than at the end of the frame as
            // Destroy would.
            DestroyImmediate(lvl6_zombie);
            lvl6_door_to_giji_blocker.SetActive(true);
            lvl6_doorl_to_giji.enabled = false;
            lvl6_asansor_activator.shart = true;
        }
    }
    [Header("----[ LVL_6 ]----")]
    public GameObject lvl6_player;
    public BoxCollider lvl6_doorl_to_giji;
    public GameObject lvl6_door_to_giji_blocker;
    public asansor lvl6_asansor_activator;
    public GameObject lvl6_pos_after_giji;
    public GameObject lvl6_zombie;

    //6_1;
    public void reseter_lvl_6_1()
    {
        PlayerPrefs.SetInt("lvl_6_1_start", 0);
        PlayerPrefs.SetInt("lvl_6_2_giji", 0);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// The same lvl_6_2_giji flag turns 6_1 into its later state and starts the delay_giji
    /// cutscene.
    /// </summary>
    public void action_lvl_6_1()
    {
        PlayerPrefs.SetInt("lvl_6_1_start", 1);
        PlayerPrefs.SetInt("lvl_last6", 1);
        PlayerPrefs.Save();
        // Swaps the player camera for lvl6_1_camera_After_giji, hides the parvande and samsunet
        // alerts, the zombie and both triggers, and triggers "open" on the samsunet animator.
        if (PlayerPrefs.GetInt("lvl_6_2_giji") == 1)
        {
            lvl6_1_camera_After_giji.SetActive(true);
            lvl6_1_player.GetComponent<charcontroller>().cam.SetActive(false);
            lvl6_1_alert_parvande.SetActive(false);
            lvl6_1_alert_samsunet.SetActive(false);
            lvl6_1_zombie.SetActive(false);
            lvl6_1_parvande_activator.enabled = false;
            lvl6_1_samsunet_activator.enabled = false;
            lvl6_1_player.transform.position = lvl6_1_pos_after_giji.transform.position;
            lvl6_1_player.transform.rotation = lvl6_1_pos_after_giji.transform.rotation;
            lvl6_1_samsunetctrl.anim.SetTrigger("open");
            lvl6_1_door_exit.have_key = true;
            // Started last, so the camera swap and placement above are already done when the
            // coroutine runs its first steps.
            StartCoroutine(delay_giji());
        }

    }
    /// <summary>
    /// Timed cutscene of 16.5 seconds in total: 4 seconds of video, 5.5 seconds of animated camera,
    /// 5 seconds before the dialogue appears and 2 seconds before the TV canvas is hidden.
    /// </summary>
    IEnumerator delay_giji()
    {
        // Setting RenderSettings.skybox to null makes the scene render without a skybox from this
        // point on. The coroutine does not restore it.
        RenderSettings.skybox = null;
        lvl6_1_tv.Play();
        lvl6_1_player.GetComponent<charcontroller>().iseecutsce = true;
        // Needs an object tagged "ui" that carries a uictrl component. If no such object exists,
        // FindGameObjectWithTag returns null and the GetComponent call throws.
        uictrl ui = GameObject.FindGameObjectWithTag("ui").GetComponent<uictrl>();
        ui.close_panel_action();
        // After 4 seconds, the cutscene2 and poisen2 animator bools are set on the player, and the
        // camera's "run" bool is set.
        yield return new WaitForSeconds(4);
        lvl6_1_player.GetComponent<charcontroller>().anim.SetBool("cutscene2", true);
        lvl6_1_player.GetComponent<charcontroller>().anim.SetBool("poisen2", true);
        lvl6_1_camera_After_giji.GetComponent<Animator>().SetBool("run", true);
        // 5.5 seconds later, the bools are cleared, the player camera takes over again and player
        // control and the UI come back.
        yield return new WaitForSeconds(5.5f);
        lvl6_1_player.GetComponent<charcontroller>().cam.SetActive(true);
        lvl6_1_camera_After_giji.SetActive(false);
        lvl6_1_player.GetComponent<charcontroller>().anim.SetBool("poisen2", false);
        lvl6_1_player.GetComponent<charcontroller>().anim.SetBool("cutscene2", false);
        lvl6_1_player.GetComponent<charcontroller>().iseecutsce=false;
        ui.open_panel_action();

        // The dialogue appears 5 seconds after control returns. The TV canvas is hidden 2 seconds
        // after that.
        yield return new WaitForSeconds(5);
        lvl6_1_dialuge.SetActive(true);
        yield return new WaitForSeconds(2);
        lvl6_1_tv_canvas.SetActive(false);
    }
    [Header("----[ LVL_6_1 ]----")]
    public GameObject lvl6_1_player;
    public GameObject lvl6_1_zombie;
    public BoxCollider lvl6_1_parvande_activator;
    public GameObject lvl6_1_alert_parvande;
    public GameObject lvl6_1_parvande_safebox;
    public BoxCollider lvl6_1_samsunet_activator;
    public samsunet_ctrl lvl6_1_samsunetctrl;
    public GameObject lvl6_1_alert_samsunet;
    public door_ghofl_ctrl lvl6_1_door_exit;
    public GameObject lvl6_1_camera_After_giji;
    public GameObject lvl6_1_pos_after_giji;
    public VideoPlayer lvl6_1_tv;
    public GameObject lvl6_1_tv_canvas;
    public GameObject lvl6_1_dialuge;
    //6_2;
    public void reseter_lvl_6_2()
    {
        // Clears every 6_2 flag, lvl_6_2_giji included.
        PlayerPrefs.SetInt("lvl_6_2_start", 0);
        PlayerPrefs.SetInt("lvl_6_2_giji", 0);
        PlayerPrefs.SetInt("lvl_6_2_giji_boss_fight", 0);
        PlayerPrefs.SetInt("lvl_6_2_rooh", 0);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Writes marker 2 and saves, then applies the two placement flags in order.
    /// </summary>
    public void action_lvl_6_2()
    {
        PlayerPrefs.SetInt("lvl_6_2_start", 1);
        PlayerPrefs.SetInt("lvl_last6", 2);
        PlayerPrefs.Save();
        // The player is placed at the boss-fight point if that fight was reached.
        if (PlayerPrefs.GetInt("lvl_6_2_giji_boss_fight") == 1)
        {
            lvl6_2_player.transform.position = lvl6_2_pos_player_for_boos_fight.transform.position;
            lvl6_2_player.transform.rotation = lvl6_2_pos_player_for_boos_fight.transform.rotation;
        }
        // The lvl_6_2_rooh block runs after the boss-fight block. With both flags at 1, this
        // placement is the one that stays.
        if (PlayerPrefs.GetInt("lvl_6_2_rooh") == 1)
        {
            // Swaps which colliders are active: khoroji, the light activator and activator_vorodi
            // are disabled; vorodi and activator_khoroji are enabled. lvl6_2_house replaces
            // lvl6_2_before.
            lvl6_2_khoroji.enabled = false;
            lvl6_2_vorodi.enabled = true;
            lvl6_2_light_activator.enabled = false;
            lvl6_2_activator_vorodi.enabled = false;
            lvl6_2_activator_khoroji.enabled = true;
            lvl6_2_house.SetActive(true);
            lvl6_2_before.SetActive(false);
            lvl6_2_player.transform.position = lvl6_2_pos_player.transform.position;
            lvl6_2_player.transform.rotation = lvl6_2_pos_player.transform.rotation;
        }
    }
    [Header("----[ LVL_6_2 ]----")]
    public  BoxCollider lvl6_2_activator_vorodi;
    public  BoxCollider lvl6_2_vorodi;
    public  BoxCollider lvl6_2_khoroji;
    public  BoxCollider lvl6_2_activator_khoroji;
    public  GameObject lvl6_2_house;
    public  GameObject lvl6_2_before;
    public  BoxCollider lvl6_2_light_activator;
    public  GameObject lvl6_2_pos_player;
    public  GameObject lvl6_2_pos_player_for_boos_fight;
    public  GameObject lvl6_2_player;

    //7
    public void reseter_lvl_7()
    {
        // Clears the hub flags and the 7_1 paper. The pc, kit and kart flags belong to 7_2 to 7_5
        // and are cleared by their own reseters.
        PlayerPrefs.SetInt("lvl_7_start", 0);
        PlayerPrefs.SetInt("lvl_7_1_start", 0);
       
        PlayerPrefs.SetInt("lvl_7_1_paper", 0);
        PlayerPrefs.SetInt("lvl_7_3_circle1", 0);
        PlayerPrefs.SetInt("keshabilvl7_chekced", 0);
        PlayerPrefs.SetInt("lvl7_circle_door_puted", 0);
        PlayerPrefs.SetInt("lvl_last7", 0);
        PlayerPrefs.SetInt("first_boz", 0);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Hub for 7_1 to 7_5. lvl_last7 tells which sub-scene the player just left, and the pc and
    /// paper flags set have_key on the doors of later sub-scenes.
    /// </summary>
    public void action_lvl_7()
    {
        // Marker 0 means the player did not come from a sub-scene. The loader starts and the
        // opening dialogue is shown 3 seconds later.
        if (PlayerPrefs.GetInt("lvl_last7") == 0)
        {
            lvl7_loading_ctrl1.starter();
            StartCoroutine(delay_7());
        }
                               
        // Markers 1 to 5 are written by 7_1 to 7_5 in that order. For example, leaving 7_3 writes
        // 3, and here that places the player at lvl7_pos_after_library. Each branch compares the
        // same value, so at most one matches.
        if (PlayerPrefs.GetInt("lvl_last7") == 1)
        {
            lvl7_player.transform.position = lvl7_pos_after_anbari.transform.position;
            lvl7_player.transform.rotation = lvl7_pos_after_anbari.transform.rotation;
        }
        if (PlayerPrefs.GetInt("lvl_last7") == 2)
        {
            lvl7_player.transform.position = lvl7_pos_after_computer_room.transform.position;
            lvl7_player.transform.rotation = lvl7_pos_after_computer_room.transform.rotation;
        }
        if ( PlayerPrefs.GetInt("lvl_last7") == 3)
        {
            lvl7_player.transform.position = lvl7_pos_after_library.transform.position;
            lvl7_player.transform.rotation = lvl7_pos_after_library.transform.rotation;
        }
        if (PlayerPrefs.GetInt("lvl_last7") == 4)
        {
            lvl7_player.transform.position = lvl7_pos_after_morabi.transform.position;
            lvl7_player.transform.rotation = lvl7_pos_after_morabi.transform.rotation;
        }
        if (PlayerPrefs.GetInt("lvl_last7") == 5)
        {
            lvl7_player.transform.position = lvl7_pos_after_boxer.transform.position;
            lvl7_player.transform.rotation = lvl7_pos_after_boxer.transform.rotation;
        }
        // Once 7_1 has been entered, the lone zombie trigger is disabled and lvl7_ghafase is
        // shown.
        if (PlayerPrefs.GetInt("lvl_7_1_start")==1)
        {
            lvl7_zombie_alone_activator.enabled = false;
            lvl7_ghafase.SetActive(true);
        }
        // The keys form a chain: the 7_1 paper unlocks the computer room, pc1 the library, pc2
        // morabi and pc3 boxer.
        if (PlayerPrefs.GetInt("lvl_7_1_paper") == 1)
        {
            lvl7_door_computer_room.have_key = true;
        }
        if (PlayerPrefs.GetInt("lvl_7_2_pc1") == 1)
        {
            lvl7_door_library.have_key = true;
        }
        if (PlayerPrefs.GetInt("lvl_7_2_pc2") == 1)
        {
            lvl7_door_morabi.have_key = true;
        }
        if (PlayerPrefs.GetInt("lvl_7_2_pc3") == 1)
        {
            lvl7_door_boxer.have_key = true;
        }
        PlayerPrefs.SetInt("lvl_loading", 7);
        PlayerPrefs.SetInt("lvl_7_start", 1);
        // Zeroed after use, so the next load is treated as a fresh arrival unless a sub-scene
        // writes its marker again.
        PlayerPrefs.SetInt("lvl_last7", 0);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Waits 3 seconds after the loader starts before the level 7 dialogue object is switched on.
    /// </summary>
    IEnumerator delay_7()
    {
        yield return new WaitForSeconds(3);
        lvl_7_dialuge.SetActive(true);
    }
        
    [Header("----[ LVL 7 ]----")]
    public GameObject lvl7_player;
    public GameObject lvl7_pos_after_anbari;
    public GameObject lvl7_pos_after_computer_room;
    public GameObject lvl7_pos_after_library;
    public GameObject lvl7_pos_after_boxer;
    public GameObject lvl7_pos_after_morabi;
    public BoxCollider lvl7_anbari_activator;
    public BoxCollider lvl7_computer_room_activator;
    public BoxCollider lvl7_library_activator;
    public BoxCollider lvl7_boxer_activator;
    public BoxCollider lvl7_morabi_activator;
    public BoxCollider lvl7_zombie_alone_activator;
    public GameObject lvl7_door_anbari_blocker;
    public GameObject lvl7_door_computer_room_blocker;
    public GameObject lvl7_door_library_blocker;
    public GameObject lvl7_door_boxer_blocker;
    public GameObject lvl7_door_morabi_blocker;
    public door_ghofl_ctrl lvl7_door_boxer;
    public door_ghofl_ctrl lvl7_door_morabi;
    public door_ghofl_ctrl lvl7_door_library;
    public door_ghofl_ctrl lvl7_door_computer_room;
    public GameObject lvl7_ghafase;
    public loadin_ctrl lvl7_loading_ctrl1;
    public GameObject lvl_7_dialuge;

    //7_1
    public void reseter_lvl_7_1()
    {
        PlayerPrefs.SetInt("lvl_7_1_start", 0);
        PlayerPrefs.SetInt("lvl_7_1_paper", 0);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// The two SetInt calls are only committed by the Save at the end, after the paper check.
    /// </summary>
    public void action_lvl_7_1()
    {
        PlayerPrefs.SetInt("lvl_7_1_start", 1);
        PlayerPrefs.SetInt("lvl_last7", 1);
        // With the paper taken, lvl7_1_paper is hidden and the exit door collider is enabled.
        if (PlayerPrefs.GetInt("lvl_7_1_paper") == 1)
        {
            lvl7_1_paper.SetActive(false);
            lvl7_1_door_exit.enabled = true;
        }
        PlayerPrefs.Save();
    }
    [Header("----[ LVL 7_1 ]----")]
    public GameObject lvl7_1_paper;
    public BoxCollider lvl7_1_door_exit;

    //7_2
    public void reseter_lvl_7_2()
    {
        PlayerPrefs.SetInt("lvl_7_2_start", 0);
        PlayerPrefs.SetInt("lvl_7_2_pc1", 0);
        PlayerPrefs.SetInt("lvl_7_2_pc2", 0);
        PlayerPrefs.SetInt("lvl_7_2_pc3", 0);
        PlayerPrefs.SetInt("lvl_7_2_pc4", 0);
        PlayerPrefs.SetInt("lvl_7_2_paper", 0);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Only writes the start flag and marker 2. The hub reads the pc flags, and this method does
    /// not.
    /// </summary>
    public void action_lvl_7_2()
    {
        PlayerPrefs.SetInt("lvl_7_2_start", 1);
        PlayerPrefs.SetInt("lvl_last7", 2);
        PlayerPrefs.Save();
    }
    [Header("----[ LVL 7_2 ]----")]
    public pc_ctrl lvl7_2_pc1;
    public pc_ctrl lvl7_2_pc2;
    public pc_ctrl lvl7_2_pc3;
    public pc_ctrl lvl7_2_pc4;
    public GameObject lvl7_2_paper;

    //7_3
    public void reseter_lvl_7_3()
    {
        PlayerPrefs.SetInt("lvl_7_3_start", 0);
        PlayerPrefs.SetInt("lvl_7_3_kit1", 0);
        PlayerPrefs.SetInt("lvl_7_3_kit2", 0);
        PlayerPrefs.SetInt("lvl_7_3_kit3", 0);
        PlayerPrefs.SetInt("lvl_7_3_circle1", 0);
        PlayerPrefs.SetInt("lvl_7_3_info1", 0);
        PlayerPrefs.SetInt("lvl_7_3_info2", 0);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Marker 3 places the player at lvl7_pos_after_library when the player returns to the hub.
    /// </summary>
    public void action_lvl_7_3()
    {
        PlayerPrefs.SetInt("lvl_7_3_start", 1);
        PlayerPrefs.SetInt("lvl_last7", 3);
        PlayerPrefs.Save();
    }


    //LVL_7_4
    public void reseter_lvl_7_4()
    {
        PlayerPrefs.SetInt("lvl_7_4_start", 0);
        PlayerPrefs.SetInt("lvl_7_4_kart1", 0);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Marker 4 is read by the hub. The kart pickup is hidden again if it was already taken.
    /// </summary>
    public void action_lvl_7_4()
    {
        PlayerPrefs.SetInt("lvl_7_4_start", 1);
        PlayerPrefs.SetInt("lvl_last7", 4);
        PlayerPrefs.Save();
        if (PlayerPrefs.GetInt("lvl_7_4_kart1") == 1)
        {
            lvl7_4_kart1.SetActive(false);
        }
    }
    [Header("----[ LVL 7_4 ]----")]
    public GameObject lvl7_4_kart1;

    //LVL_7_5
    public void reseter_lvl_7_5()
    {
        PlayerPrefs.SetInt("lvl_7_5_start", 0);
        PlayerPrefs.SetInt("lvl_7_5_kart1", 0);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Marker 5 places the player at lvl7_pos_after_boxer on return. The kart is hidden if it was
    /// taken.
    /// </summary>
    public void action_lvl_7_5()
    {
        PlayerPrefs.SetInt("lvl_7_5_start", 1);
        PlayerPrefs.SetInt("lvl_last7", 5);
        PlayerPrefs.Save();
        if (PlayerPrefs.GetInt("lvl_7_5_kart1") == 1)
        {
            lvl7_5_kart1.SetActive(false);
        }
    }
    [Header("----[ LVL 7_5 ]----")]
    public GameObject lvl7_5_kart1;



    //8
    public void reseter_lvl_8()
    {
        PlayerPrefs.SetInt("lvl_8_start", 0);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Levels 8, 9, 10 and 12 restore nothing: each only records its start flag and its lvl_loading
    /// number.
    /// </summary>
    public void action_lvl_8()
    {
        PlayerPrefs.SetInt("lvl_8_start", 1); 
        PlayerPrefs.SetInt("lvl_loading", 8);
        PlayerPrefs.Save();
    }
    

    //9
    public void reseter_lvl_9()
    {
        PlayerPrefs.SetInt("lvl_9_start", 0);
        PlayerPrefs.Save();
    }
    public void action_lvl_9()
    {
        PlayerPrefs.SetInt("lvl_9_start", 1);
        PlayerPrefs.SetInt("lvl_loading", 9);
        PlayerPrefs.Save();
    }
    
    //10
     public void reseter_lvl_10()
     {
         PlayerPrefs.SetInt("lvl_10_start", 0);
         PlayerPrefs.Save();
     }
   
      public void action_lvl_10()
     {
         PlayerPrefs.SetInt("lvl_10_start", 1);
         PlayerPrefs.SetInt("lvl_loading", 10);
         PlayerPrefs.Save();
     }
    

    //11
    public void reseter_lvl_11()
    {
        // Clears the hub flags, including lvl11_cart_go_to_12, so lvl11_door_kart_12 loses its
        // have_key on the next load.
        PlayerPrefs.SetInt("lvl_11_start", 0);
        PlayerPrefs.SetInt("lvl_last11", 0);
        PlayerPrefs.SetInt("lvl11_sarbaz_alive", 0);
        PlayerPrefs.SetInt("lvl11_sarbaz_dead", 0);
        PlayerPrefs.SetInt("lvl11_loh_ihave", 0);
        PlayerPrefs.SetInt("lvl11_loh_puted", 0);
        PlayerPrefs.SetInt("lvl11_cart_go_to_12", 0);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Hub for the 11_x scenes. Placement depends on lvl_last11, and then on lvl11_sarbaz_dead,
    /// which can move the player again.
    /// </summary>
    public void action_lvl_11()
    {
        // Marker 21 comes from 11_1 and marker 24 from 11_2. Other markers, such as 22, 27 or 48,
        // match neither, and the player keeps the scene's default position.
        if (PlayerPrefs.GetInt("lvl_last11") == 21)
        {
            lvl11_player.transform.position = lvl11_pos_after_11_1.transform.position;
            lvl11_player.transform.rotation = lvl11_pos_after_11_1.transform.rotation;
        }

        if (PlayerPrefs.GetInt("lvl_last11") == 24)
        {
            lvl11_player.transform.position = lvl11_pos_after_11_2.transform.position;
            lvl11_player.transform.rotation = lvl11_pos_after_11_2.transform.rotation;
        }

        // Runs after the marker checks, so with marker 21 and lvl11_sarbaz_dead 1, the player ends
        // at lvl11_pos_start_after_sarbaz. pos_start on the sarbaz is replaced before backtopos is
        // called.
        if (PlayerPrefs.GetInt("lvl11_sarbaz_dead") == 1)
        {
            // Calls GetComponent twice, so lvl11_sarbaz needs a sarbaz_ctrl component or these
            // lines throw.
            lvl11_sarbaz.GetComponent<sarbaz_ctrl>().pos_start = lvl11_pos_start_sarbaz;
            lvl11_sarbaz.GetComponent<sarbaz_ctrl>().backtopos();
            lvl11_player.transform.position = lvl11_pos_start_after_sarbaz.transform.position;
            lvl11_player.transform.rotation = lvl11_pos_start_after_sarbaz.transform.rotation;
        } 

        // Card flags become have_key on the kart_ctrl doors to 11_1 and to level 12.
        if (PlayerPrefs.GetInt("lvl11_card_door_11_1") == 1)
        {
            lvl11_door_kart_11_1.have_key = true;
        }

        if (PlayerPrefs.GetInt("lvl11_cart_go_to_12") == 1)
        {
            lvl11_door_kart_12.have_key = true;
        }

        PlayerPrefs.SetInt("lvl_loading", 11);
        PlayerPrefs.SetInt("lvl_11_start", 1);
        // Reset to 0 so that a plain reload of the hub does not reuse the last sub-scene's spawn
        // point.
        PlayerPrefs.SetInt("lvl_last11", 0);
        PlayerPrefs.Save();
    }
    [Header("----[ LVL 11 ]----")]
    public GameObject lvl11_player;
    public GameObject lvl11_pos_after_11_1;
    public GameObject lvl11_pos_after_11_2;
    public GameObject lvl11_pos_after_poisened;
    public kart_ctrl lvl11_door_kart_11_1;
    public kart_ctrl lvl11_door_kart_12;
    public GameObject lvl11_blocker_11_1;
    public GameObject lvl11_blocker_11_2;
    public GameObject lvl11_blocker_12;
    public GameObject lvl11_sarbaz;
    public GameObject lvl11_pos_start_sarbaz;
    public GameObject lvl11_pos_start_after_sarbaz;

    //11_1
    public void reseter_lvl_11_1()
    {
        PlayerPrefs.SetInt("lvl_11_1_start", 0);
        PlayerPrefs.Save();
    }
    
    /// <summary>
    /// Marker 22 comes from 11_1_1 and gives the point after acvarium. Marker 23 comes from 11_1_2
    /// and gives the point after khazandegan.
    /// </summary>
    public void action_lvl_11_1()
    {
        if (PlayerPrefs.GetInt("lvl_last11") == 22)
        {
            lvl11_1_player.transform.position = lvl11_1_pos_after_acvarium.transform.position;
            lvl11_1_player.transform.rotation = lvl11_1_pos_after_acvarium.transform.rotation;
        }
        if (PlayerPrefs.GetInt("lvl_last11") == 23)
        {
            lvl11_1_player.transform.position = lvl11_1_pos_after_khazandegan.transform.position;
            lvl11_1_player.transform.rotation = lvl11_1_pos_after_khazandegan.transform.rotation;
        }
        //door kilids;
        if (PlayerPrefs.GetInt("lvl11_card_door_11_1_2") == 1)
        {
            // The card flag for 11_1_2 sets have_key on the khazandegan door, and the flag for
            // 11_1_1 sets it on the acvarium door.
            lvl11_1_card_door_khazandegan.have_key = true;
        }
        if (PlayerPrefs.GetInt("lvl11_card_door_11_1_1") == 1)
        {
            lvl11_1_card_door_acvarium.have_key = true;
        }
        // Writes 21 after the reads above, so the marker from 11_1_1 or 11_1_2 is used once and
        // then replaced.
        PlayerPrefs.SetInt("lvl_11_1_start", 1);
        PlayerPrefs.SetInt("lvl_last11", 21);
        PlayerPrefs.Save();
    }
    [Header("----[ lvl_11_1 ]----")]
    public kart_ctrl lvl11_1_card_door_acvarium;
    public kart_ctrl lvl11_1_card_door_khazandegan;
    public GameObject lvl11_1_pos_after_acvarium;
    public GameObject lvl11_1_player;
    public GameObject lvl11_1_pos_after_khazandegan;

    //11_1_1
    public void reseter_lvl_11_1_1()
    {
        // Clears the tabar and circle flags as well. Those flags are also read by
        // action_lvl_11_2_anbari.
        PlayerPrefs.SetInt("lvl_11_1_1_start", 0);
        PlayerPrefs.SetInt("lvl_11_2_herasat_ghofl_taki_kilid", 0);
        PlayerPrefs.SetInt("lvl11_1_1_tabar", 0);
        PlayerPrefs.SetInt("tabar_show", 0);
        PlayerPrefs.SetInt("lvl11_1_1_circle", 0);
        PlayerPrefs.Save();
    }
    public void action_lvl_11_1_1()
    {

        // lvl_11_2_herasat_ghofl_taki_kilid 1 hides lvl11_1_1_kilid here and, in the herasat
        // scene, sets have_key on the ghofl_taki.
        if (PlayerPrefs.GetInt("lvl_11_2_herasat_ghofl_taki_kilid") == 1)
        {
            lvl11_1_1_kilid.SetActive(false);
        }
        // With lvl11_1_1_tabar at 1, the tabar_ctrl activator is disabled, its alert and tabar
        // objects are hidden, "down" is set on its glass animator and its circle is shown.
        if (PlayerPrefs.GetInt("lvl11_1_1_tabar") == 1)
        {
            lvl11_1_1_tabar.activator.enabled = false;
            lvl11_1_1_tabar.alert.SetActive(false);
            lvl11_1_1_tabar.tabar.SetActive(false);
            lvl11_1_1_tabar.anim_shishe.SetBool("down", true);
            lvl11_1_1_tabar.circle.SetActive(true);

        }
        // lvl11_1_1_circle is the same flag that hides lvl11_2_anbari_circle_tabar in the anbari
        // scene. Here it sets have_key on the tabar.
        if (PlayerPrefs.GetInt("lvl11_1_1_circle") == 1)
        {
            lvl11_1_1_tabar.have_key = true;
        }
        // Marker 22 makes action_lvl_11_1 use lvl11_1_pos_after_acvarium.
        PlayerPrefs.SetInt("lvl_11_1_1_start", 1);
        PlayerPrefs.SetInt("lvl_last11", 22);
        PlayerPrefs.Save();
    }
    [Header("----[ LVL 11_1_1 ]----")]
    public GameObject lvl11_1_1_kilid;
    public tabar_ctrl lvl11_1_1_tabar;

    //11_1_2
    public void reseter_lvl_11_1_2()
    {
        PlayerPrefs.SetInt("lvl_11_1_2_start", 0);
        PlayerPrefs.SetInt("lvl11_info_saat4", 0);
        PlayerPrefs.SetInt("pelak_mar", 0);
        PlayerPrefs.Save();
    }
    
    /// <summary>
    /// Hides the saat4 info object and the pelak object if their flags are 1, then writes marker
    /// 23.
    /// </summary>
    public void action_lvl_11_1_2()
    {
        if (PlayerPrefs.GetInt("lvl11_info_saat4") == 1)
        {
            lvl11_1_2_info_saat4.SetActive(false);
        }
        if (PlayerPrefs.GetInt("pelak_mar") == 1)
        {
            lvl11_1_2_pelak.SetActive(false);
        }


        // Marker 23 makes action_lvl_11_1 use lvl11_1_pos_after_khazandegan.
        PlayerPrefs.SetInt("lvl_11_1_2_start", 1);
        PlayerPrefs.SetInt("lvl_last11", 23);
        PlayerPrefs.Save();
    }
    [Header("----[ LVL 11_1_2 ]----")]
    public GameObject lvl11_1_2_pelak;
    public GameObject lvl11_1_2_info_saat4;
   
    //11_2
    public void reseter_lvl_11_2()
    {
        PlayerPrefs.SetInt("lvl_11_2_start", 0);
        PlayerPrefs.SetInt("lvl11_2_key_herasat", 0);
        PlayerPrefs.SetInt("lvl11_info_saat1", 0);
        PlayerPrefs.SetInt("lvl_11_2_saats_solved", 0);
        PlayerPrefs.Save();
    }
    
    /// <summary>
    /// Hub for anbari (25), farman (26) and herasat (27). Each sub-scene writes its number to
    /// lvl_last11 and this method picks the matching spawn point.
    /// </summary>
    public void action_lvl_11_2()
    {
        if (PlayerPrefs.GetInt("lvl_last11") == 25)
        {
            lvl11_2_player.transform.position = lvl11_2_pos_after_11_2_anbari.transform.position;
            lvl11_2_player.transform.rotation = lvl11_2_pos_after_11_2_anbari.transform.rotation;
        }
        if (PlayerPrefs.GetInt("lvl_last11") == 26)
        {
            lvl11_2_player.transform.position = lvl11_2_pos_after_11_2_farman.transform.position;
            lvl11_2_player.transform.rotation = lvl11_2_pos_after_11_2_farman.transform.rotation;
        }
        if (PlayerPrefs.GetInt("lvl_last11") == 27)
        {
            lvl11_2_player.transform.position = lvl11_2_pos_after_11_2_hersat.transform.position;
            lvl11_2_player.transform.rotation = lvl11_2_pos_after_11_2_hersat.transform.rotation;
        }

        //kilid
        if (PlayerPrefs.GetInt("lvl11_2_key_herasat") == 1)
        {
            // The herasat key sets have_key on the door, disables the taki door trigger and fires
            // the "open" trigger on lvl11_2_door_animated1.
            lvl11_2_door_herasat.have_key = true;
            lvl11_2_door_taki_activator.enabled = false;
            lvl11_2_door_animated1.SetTrigger("open");
        }
        if (PlayerPrefs.GetInt("lvl11_2_key_farman") == 1)
        {
            lvl11_2_door_farman.have_key = true;
        }
        if (PlayerPrefs.GetInt("lvl11_2_key_anbari") == 1)
        {
            lvl11_2_door_anbari.have_key = true;
        }
        // Marker 24 makes action_lvl_11 use lvl11_pos_after_11_2.
        PlayerPrefs.SetInt("lvl_11_2_start", 1);
        PlayerPrefs.SetInt("lvl_last11", 24);
        PlayerPrefs.Save();
    }
    [Header("----[ LVL 11_2 ]----")]
    public Animator lvl11_2_door_animated1;
    public Animator lvl11_2_door_animated2;
    public BoxCollider lvl11_2_door_taki_activator;
    public GameObject lvl11_2_player;
    public GameObject lvl11_2_pos_after_11_2_hersat;
    public GameObject lvl11_2_pos_after_11_2_farman;
    public GameObject lvl11_2_pos_after_11_2_anbari;

    public door_ghofl_ctrl lvl11_2_door_herasat;
    public door_ghofl_ctrl lvl11_2_door_farman;
    public door_ghofl_ctrl lvl11_2_door_anbari;

    //11_2_herasat
    public void reseter_lvl_11_2_herasat()
    {
        // Clears every flag that the herasat scene reads, including cards and keys that other
        // scenes also check.
        PlayerPrefs.SetInt("lvl_11_2_herasat_start", 0);
        PlayerPrefs.SetInt("lvl11_card_door_11_1", 0);
        PlayerPrefs.SetInt("lvl11_card_door_11_1_1", 0);
        PlayerPrefs.SetInt("lvl11_2_key_farman", 0);
        PlayerPrefs.SetInt("lvl11_info_saat2", 0);
        PlayerPrefs.SetInt("lvl11_2_key_anbari", 0);
        PlayerPrefs.SetInt("lvl_11_2_herasat_ghofl_taki", 0);
        PlayerPrefs.SetInt("lvl11_2_herasat_boos_card", 0);
        PlayerPrefs.SetInt("lvl_11_2_herasat_pc", 0);
        PlayerPrefs.SetInt("lvl_11_2_herasat_ghofl_taki_kilid", 0);
        PlayerPrefs.SetInt("lvl11_2_farman_muse_boos_card", 0);
        PlayerPrefs.SetInt("lvl11_2_herasat_boos_idcard", 0);
        PlayerPrefs.SetInt("lvl11_2_herasat_boos_idcard_put", 0);
        PlayerPrefs.SetInt("lvl11_2_farman_muse_boos_card_put", 0);
        PlayerPrefs.SetInt("lvl11_card_door_11_1_2", 0);
        PlayerPrefs.Save();
    }
    [Header("----[ LVL 11_2_herasat ]----")]
    public GameObject lvl11_2_herasat_card_to_11_1;
    public GameObject lvl11_2_herasat_card_to_11_1_1;
    public GameObject lvl11_2_herasat_info_saat_paper;
    public door_taki_animated lvl11_2_herasat_door_boss;
    public ghofl_taki lvl11_2_herasat_ghofle_taki;
    public id_card_ctrl lvl11_2_herasat_idcard1;
    public id_card_ctrl lvl11_2_herasat_idcard2;

    /// <summary>
    /// Rebuilds herasat from about a dozen flags. Pickups are hidden, the ghofl_taki opens, id
    /// cards are placed in their slots, and the third id card appears only in one case.
    /// </summary>
    public void action_lvl_11_2_herasat()
    {
        // Each collected pickup is hidden so it cannot be taken twice.
        if (PlayerPrefs.GetInt("lvl11_card_door_11_1") == 1)
        {
            lvl11_2_herasat_card_to_11_1.SetActive(false);
        }
        if (PlayerPrefs.GetInt("lvl11_card_door_11_1_1") == 1)
        {
            lvl11_2_herasat_card_to_11_1_1.SetActive(false);
        }
        if (PlayerPrefs.GetInt("lvl11_info_saat2") == 1)
        {
            lvl11_2_herasat_info_saat_paper.SetActive(false);
        }

        // The kilid from 11_1_1 sets have_key on the ghofl_taki.
        if (PlayerPrefs.GetInt("lvl_11_2_herasat_ghofl_taki_kilid") == 1)
        {
            lvl11_2_herasat_ghofle_taki.have_key = true;
        }
        // Opened ghofl_taki: turning off isKinematic hands its Rigidbody back to physics, the door
        // animator is opened, and its trigger and alert are switched off.
        if (PlayerPrefs.GetInt("lvl_11_2_herasat_ghofl_taki") == 1)
        {
            lvl11_2_herasat_ghofle_taki.rb.isKinematic = false;
            lvl11_2_herasat_ghofle_taki.anim_door.SetBool("open",true);
             lvl11_2_herasat_ghofle_taki.ghofl_activator.enabled = false;
            lvl11_2_herasat_ghofle_taki.alert.SetActive(false);
            // kilid_and_card is shown only while the boss id card has not been picked up, so a
            // taken card does not reappear.
            if (PlayerPrefs.GetInt("lvl11_2_herasat_boos_idcard") == 0)
            {
                lvl11_2_herasat_ghofle_taki.kilid_and_card.SetActive(true);
            }
        }

        // The boss id card sets have_key on slot 1. If it was also placed, the slot's trigger and
        // alert are removed and the placed card is shown.
        if (PlayerPrefs.GetInt("lvl11_2_herasat_boos_idcard") == 1)
        {
            lvl11_2_herasat_idcard1.have_key = true;
            if (PlayerPrefs.GetInt("lvl11_2_herasat_boos_idcard_put") == 1)
            {
                lvl11_2_herasat_idcard1.activator.enabled = false;
                lvl11_2_herasat_idcard1.my_idcard.SetActive(true);
                lvl11_2_herasat_idcard1.alert.SetActive(false);

            }
        }
        // Slot 2 follows the same pattern, using the farman_muse boss card and its put flag.
        if (PlayerPrefs.GetInt("lvl11_2_farman_muse_boos_card") == 1)
        {
            lvl11_2_herasat_idcard2.have_key = true;
            if (PlayerPrefs.GetInt("lvl11_2_farman_muse_boos_card_put") == 1)
            {
                lvl11_2_herasat_idcard2.activator.enabled = false;
                lvl11_2_herasat_idcard2.my_idcard.SetActive(true);
                lvl11_2_herasat_idcard2.alert.SetActive(false);
            }
        }

        //third idcard check
        if (PlayerPrefs.GetInt("lvl11_2_herasat_boos_idcard_put")==1 && PlayerPrefs.GetInt("lvl11_2_farman_muse_boos_card_put")==1 &&
            PlayerPrefs.GetInt("lvl11_card_door_11_1_2") == 0)
        {
            // Shown only when both cards are placed and the card for door 11_1_2 is still 0. For
            // example, puts 1 and 1 with card 0 shows it; once the card flag is 1, it stays
            // hidden.
            lvl11_2_herasat_idcard2.thrd_idcard.SetActive(true);
        }


        // The kilide flag from 11_1_1 sets have_key on the boss door.
        if (PlayerPrefs.GetInt("lvl11_1_1_kilide_11_2_herasat_door_boos") == 1)
        {
            lvl11_2_herasat_door_boss.have_key = true;
        }
        // Once the third card is taken, both slot triggers and alerts are switched off, even if
        // the put flags were never set.
        if (PlayerPrefs.GetInt("lvl11_card_door_11_1_2") ==1)
        {
            lvl11_2_herasat_idcard1.activator.enabled = false;
            lvl11_2_herasat_idcard1.alert.SetActive(false);

            lvl11_2_herasat_idcard2.activator.enabled = false;
            lvl11_2_herasat_idcard2.alert.SetActive(false);
        }
        // Marker 27 places the player at lvl11_2_pos_after_11_2_hersat in the 11_2 hub.
        PlayerPrefs.SetInt("lvl_11_2_herasat_start", 1);
        PlayerPrefs.SetInt("lvl_last11", 27);
        PlayerPrefs.Save();
    }

    //////////////////////kiomarth
    
    public void action_lvl_kiomarth1()
    {
        // Only writes marker 46 to lvl_last11. None of the other methods here compares against 46
        // or 47.
        PlayerPrefs.SetInt("lvl_last11", 46);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Writes marker 47. action_lvl_11 and action_lvl_11_2 ignore it, so those scenes use their
    /// default placement afterwards.
    /// </summary>
    public void action_lvl_kiomarth2()
    {
        PlayerPrefs.SetInt("lvl_last11", 47);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Marker 48 is the value action_lvl_11_2_farman checks before it plays the scene after
    /// kiomarth.
    /// </summary>
    public void action_lvl_kiomarth3()
    {
        PlayerPrefs.SetInt("lvl_last11", 48);
        PlayerPrefs.Save();
    }


    //11_2_farman
    public void reseter_lvl_11_2_farman()
    {
        // Clears the farman safe box flags and kiomarth_end, so the static after-kiomarth objects
        // are not shown again.
        PlayerPrefs.SetInt("lvl_11_2_farman_start", 0);
        PlayerPrefs.SetInt("lvl11_2_farman_safebox_cricle_put", 0);
        PlayerPrefs.SetInt("lvl11_2_farman_safebox_cricle", 0);
        PlayerPrefs.SetInt("lvl11_2_farman_safbox_solved", 0);
        PlayerPrefs.SetInt("kiomarth_end", 0);
        PlayerPrefs.Save();
    }
    [Header("----[ LVL 11_2_farman ]----")]
    public gavsandogh_with_break_circle lvl11_2_farman_safe_box;
    public GameObject lvl11_2_farman_card_and_kilid;
    public GameObject lvl11_2_farman_gas_static;
    public GameObject lvl11_2_farman_kiomarth;
    public GameObject lvl11_2_farman_door_komod_open;
    public GameObject lvl11_2_farman_door_komod_close;
    public GameObject lvl11_2_farman_player;
    public GameObject lvl11_2_farman_pos_player;
    public GameObject lvl11_2_farman_cam_after_kiomarth;
    public AudioClip lvl11_2_farman_snd_dialuge;


    /// <summary>
    /// The safe box is restored in nested stages: circle collected, then circle put, then solved.
    /// After that, kiomarth_end decides between the static after-kiomarth state and the scene
    /// played by the coroutine.
    /// </summary>
    public void action_lvl_11_2_farman()
    {
        // Card and kilid are hidden once the kilide flag is 1. The solved stage below checks the
        // same flag so it does not show them again.
        if (PlayerPrefs.GetInt("lvl11_1_1_kilide_11_2_herasat_door_boos") == 1)
        {
            lvl11_2_farman_card_and_kilid.SetActive(false);
        }
        // Each inner stage is restored only if the stage before it was reached. A solved flag has
        // no effect while the circle flag is 0.
        if (PlayerPrefs.GetInt("lvl11_2_farman_safebox_cricle") == 1)
        {
            lvl11_2_farman_safe_box.have_circle = true;
            if (PlayerPrefs.GetInt("lvl11_2_farman_safebox_cricle_put") == 1)
            {
                lvl11_2_farman_safe_box.circle.SetActive(true);
                // Solved safe box: the door animator is opened, the key trigger and alert are
                // switched off, and the card is shown unless it was already collected.
                if (PlayerPrefs.GetInt("lvl11_2_farman_safbox_solved") == 1)
                {
                    lvl11_2_farman_safe_box.anim_door.SetBool("open", true);
                    lvl11_2_farman_safe_box.key_activator.enabled = false;
                    lvl11_2_farman_safe_box.alert.SetActive(false);
                    if(PlayerPrefs.GetInt("lvl11_1_1_kilide_11_2_herasat_door_boos") != 1)
                    {
                        lvl11_2_farman_card_and_kilid.SetActive(true);
                    }
                }
            }
        }

        // Example: kiomarth3 writes 48 and kiomarth_end is 1, so the coroutine runs. The write of
        // 26 below then replaces 48, so the next load takes the static branch.
        if (PlayerPrefs.GetInt("lvl_last11") == 48)
        {
            if (PlayerPrefs.GetInt("kiomarth_end") == 1)
            {
                StartCoroutine(lvl11_2_farman_after_kiomarth());
            }

        }
        else
        {
            // Same final objects as the coroutine, without the camera, animation or dialogue.
            if (PlayerPrefs.GetInt("kiomarth_end") == 1)
            {
                lvl11_2_farman_gas_static.SetActive(true);
                lvl11_2_farman_kiomarth.SetActive(true);
                lvl11_2_farman_door_komod_open.SetActive(true);
                lvl11_2_farman_door_komod_close.SetActive(false);
            }
            
        }


        // Writing 26 makes action_lvl_11_2 use lvl11_2_pos_after_11_2_farman on return.
        PlayerPrefs.SetInt("lvl_11_2_farman_start", 1);
        PlayerPrefs.SetInt("lvl_last11", 26);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Shows the after-kiomarth objects, then plays a 9-second cutscene: 1 second of animation
    /// bools, 8 seconds more before control, the camera and the UI come back, then a dialogue clip.
    /// </summary>
    IEnumerator lvl11_2_farman_after_kiomarth()
    {
        lvl11_2_farman_gas_static.SetActive(true);
        lvl11_2_farman_kiomarth.SetActive(true);
        lvl11_2_farman_door_komod_open.SetActive(true);
        lvl11_2_farman_door_komod_close.SetActive(false);

        // Only the position is copied here. The rotation is left as it was.
        lvl11_2_farman_player.transform.position = lvl11_2_farman_pos_player.transform.position;
        // The player camera is switched off and lvl11_2_farman_cam_after_kiomarth is switched on.
        // At the end the two are swapped back.
        lvl11_2_farman_player.GetComponent<charcontroller>().cam.SetActive(false);
        lvl11_2_farman_cam_after_kiomarth.SetActive(true);
        lvl11_2_farman_player.GetComponent<charcontroller>().anim.SetBool("poisen2", true);
        lvl11_2_farman_player.GetComponent<charcontroller>().anim.SetBool("cutscene2", true);
        lvl11_2_farman_player.GetComponent<charcontroller>().iseecutsce = true;
        lvl11_2_farman_player.GetComponent<charcontroller>().ui.close_panel_action();
        // The two animator bools are cleared after 1 second. The other cutscene flags stay on.
        yield return new WaitForSeconds(1f);
        lvl11_2_farman_player.GetComponent<charcontroller>().anim.SetBool("poisen2", false);
        lvl11_2_farman_player.GetComponent<charcontroller>().anim.SetBool("cutscene2", false);
        // 8 seconds later, iseecutsce is set back to false, the UI and player camera return, and
        // the clip plays.
        yield return new WaitForSeconds(8f);
        lvl11_2_farman_player.GetComponent<charcontroller>().iseecutsce = false;
        lvl11_2_farman_player.GetComponent<charcontroller>().ui.open_panel_action();
        lvl11_2_farman_player.GetComponent<charcontroller>().cam.SetActive(true);
        lvl11_2_farman_cam_after_kiomarth.SetActive(false);
        // Replaces whatever clip src_dialuge held before calling Play.
        lvl11_2_farman_player.GetComponent<charcontroller>().src_dialuge.clip = lvl11_2_farman_snd_dialuge;
        lvl11_2_farman_player.GetComponent<charcontroller>().src_dialuge.Play();
    }
    ////////
    //11_2_anbari
    public void reseter_lvl_11_2_anbari()
    {
        // Clears lvl11_2_farman_safebox_cricle as well, which also resets the circle stage in the
        // farman scene.
        PlayerPrefs.SetInt("lvl_11_2_anbari_start", 0);
        PlayerPrefs.SetInt("lvl11_info_saat3", 0);
        PlayerPrefs.SetInt("lvl11_1_1_circle", 0);
        PlayerPrefs.SetInt("lvl11_1_1_tabar", 0);
        PlayerPrefs.SetInt("lvl11_2_farman_safebox_cricle", 0);
        PlayerPrefs.Save();
    }
    [Header("----[ lvl11_2_anbari ]----")]
    public GameObject lvl11_2_anbari_info_saat3;
    public GameObject lvl11_2_anbari_circle_tabar;
    public GameObject lvl11_2_anbari_daste_safebox;
    public door_ghofl_ctrl lvl11_2_anbari_door_with_zanjir;
    /// <summary>
    /// Hides pickups already taken and, if the tabar was taken, sets have_key on the zanjir door,
    /// then writes marker 25.
    /// </summary>
    public void action_lvl_11_2_anbari()
    {
        // Each flag hides its own object and is independent of the others.
        if (PlayerPrefs.GetInt("lvl11_info_saat3") == 1)
        {
            lvl11_2_anbari_info_saat3.SetActive(false);
        }
        if (PlayerPrefs.GetInt("lvl11_1_1_circle") == 1)
        {
            lvl11_2_anbari_circle_tabar.SetActive(false);
        }
        if (PlayerPrefs.GetInt("lvl11_2_farman_safebox_cricle") == 1)
        {
            lvl11_2_anbari_daste_safebox.SetActive(false);
        }
        // lvl11_1_1_tabar is written in 11_1_1 terms but also sets have_key on this door.
        if (PlayerPrefs.GetInt("lvl11_1_1_tabar") == 1)
        {
            lvl11_2_anbari_door_with_zanjir.have_key = true;
        }

        // Marker 25 makes action_lvl_11_2 use lvl11_2_pos_after_11_2_anbari.
        PlayerPrefs.SetInt("lvl_11_2_anbari_start", 1);
        PlayerPrefs.SetInt("lvl_last11", 25);
        PlayerPrefs.Save();
    }

    //12
    public void reseter_lvl_12()
    {
        PlayerPrefs.SetInt("lvl_12_start", 0);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Only records its start flag and lvl_loading 12.
    /// </summary>
    public void action_lvl_12()
    {
        PlayerPrefs.SetInt("lvl_12_start", 1);
        PlayerPrefs.SetInt("lvl_loading", 12);
        PlayerPrefs.Save();
    }

    //13
    public void reseter_lvl_13()
    {
        // Zeroes lvl_last13, so the next load of 13 starts its loader as on a fresh arrival.
        PlayerPrefs.SetInt("lvl_13_start", 0);
        PlayerPrefs.SetInt("lvl_last13", 0);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// lvl_last13 is the return marker for level 13 and its sub-scenes: 0 for 13 itself, 30 for
    /// 13_1, 31 for 13_2, 32 for 13_2_1, 33 for 14 and 34 for 14_1.
    /// </summary>
    public void action_lvl_13()
    {
        // Marker 0 means the player arrived from outside the 13 to 14 group and starts the loader.
        // Markers 30 and 31 place the player at the return point for 13_1 or 13_2. Markers 32 to
        // 34 change nothing here.
        if (PlayerPrefs.GetInt("lvl_last13") == 0)
        {
            lvl13_loading_ctrl1.starter();
        }
        if (PlayerPrefs.GetInt("lvl_last13") == 30)
        {
            lvl13_player.transform.position = lvl13_pos_player_after_13_1.transform.position;
            lvl13_player.transform.rotation = lvl13_pos_player_after_13_1.transform.rotation;
        }
        if (PlayerPrefs.GetInt("lvl_last13") == 31)
        {
            lvl13_player.transform.position = lvl13_pos_player_after_13_2.transform.position;
            lvl13_player.transform.rotation = lvl13_pos_player_after_13_2.transform.rotation;
        }
        // The marker is zeroed after use. Sub-scenes reached from here read 0 and pick their entry
        // points from 13.
        PlayerPrefs.SetInt("lvl_13_start", 1);
        PlayerPrefs.SetInt("lvl_loading", 13);
        PlayerPrefs.SetInt("lvl_last13", 0);
        PlayerPrefs.Save();
    }
    [Header("----[ LVL 13 ]----")]
    public GameObject lvl13_player;
    public GameObject lvl13_pos_player_after_13_1;
    public GameObject lvl13_pos_player_after_13_2;
    public loadin_ctrl lvl13_loading_ctrl1;

    //13_1
    public void reseter_lvl_13_1()
    {
        // Also clears flash1_end and flash2_end, which this class only writes and never reads.
        PlayerPrefs.SetInt("lvl_13_1_start", 0);
        PlayerPrefs.SetInt("lvl_last13", 0);
        PlayerPrefs.SetInt("lvl13_flash1_end", 0);
        PlayerPrefs.SetInt("lvl13_flash2_end", 0);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Marker 0 means entry from 13 and marker 33 means entry from 14. Other values leave the
    /// default placement.
    /// </summary>
    public void action_lvl_13_1()
    {
        if (PlayerPrefs.GetInt("lvl_last13") == 0)
        {
            lvl13_1_player.transform.position = lvl13_1_pos_player_after_13.transform.position;
            lvl13_1_player.transform.rotation = lvl13_1_pos_player_after_13.transform.rotation;
        }
        if (PlayerPrefs.GetInt("lvl_last13") == 33)
        {
            lvl13_1_player.transform.position = lvl13_1_pos_player_after_14.transform.position;
            lvl13_1_player.transform.rotation = lvl13_1_pos_player_after_14.transform.rotation;
        }
        PlayerPrefs.SetInt("lvl_13_1_start", 1);
        // Marker 30 makes level 13 use lvl13_pos_player_after_13_1 and level 14 use
        // lvl14_pos_player_after_13_1.
        PlayerPrefs.SetInt("lvl_last13", 30);
        PlayerPrefs.Save();
    }
    [Header("----[ LVL 13_1 ]----")]
    public GameObject lvl13_1_player;
    public GameObject lvl13_1_pos_player_after_13;
    public GameObject lvl13_1_pos_player_after_14;

    //13_2
    public void reseter_lvl_13_2()
    {
        // Clears the marker and flash3_end and flash4_end.
        PlayerPrefs.SetInt("lvl_13_2_start", 0);
        PlayerPrefs.SetInt("lvl_last13", 0);
        PlayerPrefs.SetInt("lvl13_flash3_end", 0);
        PlayerPrefs.SetInt("lvl13_flash4_end", 0);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Marker 0 gives entry from 13, 32 entry from 13_2_1 and 33 entry from 14.
    /// </summary>
    public void action_lvl_13_2()
    {
        if (PlayerPrefs.GetInt("lvl_last13") == 0)
        {
            lvl13_2_player.transform.position = lvl13_2_pos_player_after_13.transform.position;
            lvl13_2_player.transform.rotation = lvl13_2_pos_player_after_13.transform.rotation;
        }
        if (PlayerPrefs.GetInt("lvl_last13") == 32)
        {
            lvl13_2_player.transform.position = lvl13_2_pos_player_after_13_2_1.transform.position;
            lvl13_2_player.transform.rotation = lvl13_2_pos_player_after_13_2_1.transform.rotation;
        }
        if (PlayerPrefs.GetInt("lvl_last13") == 33)
        {
            lvl13_2_player.transform.position = lvl13_2_pos_player_after_14.transform.position;
            lvl13_2_player.transform.rotation = lvl13_2_pos_player_after_14.transform.rotation;
        }
        PlayerPrefs.SetInt("lvl_13_2_start", 1);
        // Marker 31 is what action_lvl_13_2_1 requires before it can show its dialogue.
        PlayerPrefs.SetInt("lvl_last13", 31);
        PlayerPrefs.Save();
    }
    [Header("----[ LVL 13_2 ]----")]
    public GameObject lvl13_2_player;
    public GameObject lvl13_2_pos_player_after_13;
    public GameObject lvl13_2_pos_player_after_13_2_1;
    public GameObject lvl13_2_pos_player_after_14;
    

    //13_2_1
    public void reseter_lvl_13_2_1()
    {
        // Clears the hard and flash flags shared by 13_2_1, 14 and 14_1.
        PlayerPrefs.SetInt("lvl_13_2_1_start", 0);
        PlayerPrefs.SetInt("lvl_13_2_1_dialuge_start", 0);
        PlayerPrefs.SetInt("lvl_last13", 0);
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
        PlayerPrefs.Save();
    }
    public void action_lvl_13_2_1()
    {
       // The dialogue needs three things at once: arrival straight from 13_2 (marker 31),
       // lvl13_hard_get at 1, and the dialogue not shown before. Example: marker 31, hard_get 1,
       // dialogue flag 0 shows it once.
       if (PlayerPrefs.GetInt("lvl_last13") == 31 && PlayerPrefs.GetInt("lvl13_hard_get") == 1)
        {
            if (PlayerPrefs.GetInt("lvl_13_2_1_dialuge_start") != 1)
            {
                lvl13_2_1_dialuge.SetActive(true);
                // Recorded right away, then saved by the Save at the end, so the dialogue does not
                // play again on reload.
                PlayerPrefs.SetInt("lvl_13_2_1_dialuge_start", 1);
            }


        } 
        PlayerPrefs.SetInt("lvl_13_2_1_start", 1);
        // Marker 32 makes 13_2 use lvl13_2_pos_player_after_13_2_1.
        PlayerPrefs.SetInt("lvl_last13", 32);
        PlayerPrefs.Save();
    }
    [Header("----[ LVL 13_2_1 ]----")]
    public GameObject lvl13_2_1_dialuge;

    //14
    public void reseter_lvl_14()
    {
        // Clears the hard flags and flash5_end and flash6_end along with the marker.
        PlayerPrefs.SetInt("lvl_14_start", 0);
        PlayerPrefs.SetInt("lvl_last13", 0);
        PlayerPrefs.SetInt("lvl13_hard_get", 0);
        PlayerPrefs.SetInt("lvl13_hard_put", 0);
        PlayerPrefs.SetInt("lvl13_hard_end", 0);
        PlayerPrefs.SetInt("lvl13_flash5_end", 0);
        PlayerPrefs.SetInt("lvl13_flash6_end", 0);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Marker 30 gives entry from 13_1, 31 from 13_2 and 34 from 14_1. Other values leave the
    /// default position.
    /// </summary>
    public void action_lvl_14()
    {
        if (PlayerPrefs.GetInt("lvl_last13") == 30)
        {
            lvl14_player.transform.position = lvl14_pos_player_after_13_1.transform.position;
            lvl14_player.transform.rotation = lvl14_pos_player_after_13_1.transform.rotation;
        }
        if (PlayerPrefs.GetInt("lvl_last13") == 31)
        {
            lvl14_player.transform.position = lvl14_pos_player_after_13_2.transform.position;
            lvl14_player.transform.rotation = lvl14_pos_player_after_13_2.transform.rotation;
        }
        if (PlayerPrefs.GetInt("lvl_last13") == 34)
        {
            lvl14_player.transform.position = lvl14_pos_player_after_14_1.transform.position;
            lvl14_player.transform.rotation = lvl14_pos_player_after_14_1.transform.rotation;
        }
        PlayerPrefs.SetInt("lvl_14_start", 1);
        // Marker 33 is read by both 13_1 and 13_2 to choose their entry from 14.
        PlayerPrefs.SetInt("lvl_last13", 33);
        PlayerPrefs.Save();
    }
    [Header("----[ LVL_14 ]----")]
    public GameObject lvl14_player;
    public GameObject lvl14_pos_player_after_13_1;
    public GameObject lvl14_pos_player_after_13_2;
    public GameObject lvl14_pos_player_after_14_1;

    //14_1
    public void reseter_lvl_14_1()
    {
        // Clears door14_1 and the paper flag along with the hard flags.
        PlayerPrefs.SetInt("lvl_14_1_start", 0);
        PlayerPrefs.SetInt("lvl_last13", 0);
        PlayerPrefs.SetInt("lvl13_hard_get", 0);
        PlayerPrefs.SetInt("lvl13_hard_put", 0);
        PlayerPrefs.SetInt("lvl13_hard_end", 0);
        PlayerPrefs.SetInt("door14_1", 0);
        PlayerPrefs.SetInt("lvl_14_1_paper_hard", 0);
        PlayerPrefs.Save();
    }
    public void action_lvl_14_1()
    {
        // Writes marker 34 and saves before the pickup checks, so lvl14_pos_player_after_14_1 is
        // used on return whatever happens below.
        PlayerPrefs.SetInt("lvl_14_1_start", 1);
        PlayerPrefs.SetInt("lvl_last13", 34);
        PlayerPrefs.Save();
        // The paper flag hides both lvl14_1_paper_hard and lvl14_1_sag.
        if (PlayerPrefs.GetInt("lvl_14_1_paper_hard") == 1)
        {
            lvl14_1_paper_hard.SetActive(false);
            lvl14_1_sag.SetActive(false);
        }
        // lvl13_hard_get 1 means the hard object has been taken, so its copy in 14_1 is hidden.
        if (PlayerPrefs.GetInt("lvl13_hard_get") == 1)
            lvl14_1_hard.SetActive(false);
    }
    [Header("----[ LVL 14_1 ]----")]
    public GameObject lvl14_1_paper_hard;
    public GameObject lvl14_1_hard;
    public GameObject lvl14_1_sag;

    //15
    public void reseter_lvl_15()
    {
        // Clears the marker and both swat flags.
        PlayerPrefs.SetInt("lvl_15_start", 0);
        PlayerPrefs.SetInt("lvl_last15", 0);
        PlayerPrefs.SetInt("swat_started", 0);
        PlayerPrefs.SetInt("swat_end", 0);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Writes marker 0 on arrival. The police scenes write 42 to 45 into the same key.
    /// </summary>
    public void action_lvl_15()
    {
        PlayerPrefs.SetInt("lvl_15_start", 1);
        PlayerPrefs.SetInt("lvl_loading", 15);
        PlayerPrefs.SetInt("lvl_last15", 0);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Each police scene writes its own case number, 42 to 45, into lvl_last15 and saves. Nothing
    /// else changes.
    /// </summary>
    public void action_polici1()
    {
        PlayerPrefs.SetInt("lvl_last15", 42);
        PlayerPrefs.Save();
    }
    public void action_polici2()
    {
        PlayerPrefs.SetInt("lvl_last15", 43);
        PlayerPrefs.Save();
    }
    public void action_polici3()
    {
        PlayerPrefs.SetInt("lvl_last15", 44);
        PlayerPrefs.Save();
    }
    public void action_polici4()
    {
        PlayerPrefs.SetInt("lvl_last15", 45);
        PlayerPrefs.Save();
    }


    //16
    public void reseter_lvl_16()
    {
        // Only lvl_16_start is cleared.
        PlayerPrefs.SetInt("lvl_16_start", 0);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// The coroutine is started before the flags are written. Unity runs it right away up to its
    /// first wait, so the camera and UI changes happen before the save.
    /// </summary>
    public void action_lvl_16()
    {
        StartCoroutine(lvl16_after_police());
        PlayerPrefs.SetInt("lvl_16_start", 1);
        PlayerPrefs.SetInt("lvl_loading", 16);
        PlayerPrefs.Save();
    }
    [Header("----[ LVL 16 ]----")]

    public GameObject lvl16_player;
    public GameObject lvl16_ui_player;
    public GameObject lvl16_cam_after_polici;
    public loadin_ctrl lvl16_load_type1;
    public loadin_ctrl lvl16_load_type2;
    /// <summary>
    /// A 9-second cutscene: the after-police camera is shown, the animator bools are cleared after
    /// 1 second, and 8 seconds later both loaders start and control returns.
    /// </summary>
    IEnumerator lvl16_after_police()
    {
        // The after-police camera is switched on without switching off the player camera. Both are
        // switched back at the end.
        lvl16_cam_after_polici.SetActive(true);
        lvl16_player.GetComponent<charcontroller>().anim.SetBool("poisen2", true);
        lvl16_player.GetComponent<charcontroller>().anim.SetBool("cutscene2", true);
        lvl16_player.GetComponent<charcontroller>().iseecutsce = true;
        lvl16_ui_player.GetComponent<uictrl>().close_panel_action();
        // poisen2 and cutscene2 stay true for 1 second only.
        yield return new WaitForSeconds(1f);
        lvl16_player.GetComponent<charcontroller>().anim.SetBool("poisen2", false);
        lvl16_player.GetComponent<charcontroller>().anim.SetBool("cutscene2", false);
        yield return new WaitForSeconds(8f);
        // The loaders start at the same point as control returns, 9 seconds after the scene began.
        lvl16_load_type1.starter();
        lvl16_load_type2.starter();
        lvl16_player.GetComponent<charcontroller>().iseecutsce = false;
        lvl16_ui_player.GetComponent<uictrl>().open_panel_action();
        lvl16_player.GetComponent<charcontroller>().cam.SetActive(true);
        lvl16_cam_after_polici.SetActive(false);
    }




    //17
    public void reseter_lvl_17()
    {
        // Clears the marker and the three ahrom flags.
        PlayerPrefs.SetInt("lvl_17_start", 0);
        PlayerPrefs.SetInt("lvl_last17", 0);
        PlayerPrefs.SetInt("lvl17_ahrom", 0);
        PlayerPrefs.SetInt("lvl17_ahrom_puted", 0);
        PlayerPrefs.SetInt("lvl17_ahrom_solved", 0);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Marker 38, written by 17_1, places the player at lvl17_pos_after_17_1. Any other value keeps
    /// the default position.
    /// </summary>
    public void action_lvl_17()
    {
        if (PlayerPrefs.GetInt("lvl_last17") == 38)
        {
            lvl17_player.transform.position = lvl17_pos_after_17_1.transform.position;
            lvl17_player.transform.rotation = lvl17_pos_after_17_1.transform.rotation;
        }
        // Zeroed right after reading, so only the first load after 17_1 uses the return point.
        PlayerPrefs.SetInt("lvl_last17", 0);
        PlayerPrefs.SetInt("lvl_17_start", 1);
        PlayerPrefs.SetInt("lvl_loading", 17);
        PlayerPrefs.Save();
    }
    [Header("----[ LVL 17 ]----")]
    public GameObject lvl17_player;
    public GameObject lvl17_pos_after_17_1;
    public keshab_with_ahrom_ctrl lvl17_door_with_ahrom;

    //17_1
    public void reseter_lvl_17_1()
    {
        PlayerPrefs.SetInt("lvl_17_1_start", 0);
        PlayerPrefs.SetInt("lvl_last17", 0);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Writes marker 38 and saves, then hides lvl17_1_ahrom if it was taken.
    /// </summary>
    public void action_lvl_17_1()
    {
        PlayerPrefs.SetInt("lvl_17_1_start", 1);
        PlayerPrefs.SetInt("lvl_last17", 38);
        PlayerPrefs.Save();
        if (PlayerPrefs.GetInt("lvl17_ahrom") == 1)
        {
            lvl17_1_ahrom.SetActive(false);
        }
    }

    [Header("----[ LVL 17_1 ]----")]
    public GameObject lvl17_1_ahrom;


    //18
    public void reseter_lvl_18()
    {
        PlayerPrefs.SetInt("lvl_18_start", 0);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Placement is checked in order: the return from 18_1, then the six pumps. The pump placement
    /// comes later and replaces the return point when both apply.
    /// </summary>
    public void action_lvl_18()
    {
        // Marker 40 is written by action_lvl_18_1. The key is lvl_18last, not lvl_last18.
        if (PlayerPrefs.GetInt("lvl_18last") == 40)
        {
            lvl18_player.transform.position = lvl18_pos_after_18_1.transform.position;
            lvl18_player.transform.rotation = lvl18_pos_after_18_1.transform.rotation;
        }
        // lvl18_door_felezi is cleared only by reseter_lvl_18_1, not by this level's reseter.
        if (PlayerPrefs.GetInt("lvl18_door_felezi") == 1)
        {
            lvl18_door_felezi.SetBool("open", true);
        }
        // All six poisen_pump flags must be 1. If even one is 0, the player stays where the
        // earlier steps put them.
        if (PlayerPrefs.GetInt("poisen_pump1") == 1 &&
            PlayerPrefs.GetInt("poisen_pump2") == 1 &&
            PlayerPrefs.GetInt("poisen_pump3") == 1 &&
            PlayerPrefs.GetInt("poisen_pump4") == 1 &&
            PlayerPrefs.GetInt("poisen_pump5") == 1 &&
            PlayerPrefs.GetInt("poisen_pump6") == 1)
        {
            lvl18_player.transform.position = lvl18_pos_after_capsull.transform.position;
            lvl18_player.transform.rotation = lvl18_pos_after_capsull.transform.rotation;
            // The "open" and "close" bools are both set to true on the door animator in this case.
            lvl18_door_felezi.SetBool("open", true);
            lvl18_door_felezi.SetBool("close", true);
        }
        PlayerPrefs.SetInt("lvl_18_start", 1);
        PlayerPrefs.SetInt("lvl_loading", 18);
        // Zeroed after use, so the return point from 18_1 applies only once.
        PlayerPrefs.SetInt("lvl_18last", 0);
        PlayerPrefs.Save();
    }
    [Header("----[ LVL 18 ]----")]
    public Animator lvl18_door_felezi;
    public GameObject lvl18_player;
    public GameObject lvl18_pos_after_18_1;
    public GameObject lvl18_pos_after_capsull;

    //18_1
    public void reseter_lvl_18_1()
    {
        PlayerPrefs.SetInt("lvl18_door_felezi", 0);
        PlayerPrefs.SetInt("lvl_18_1_start", 0);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Only writes marker 40 and the start flag. Nothing in 18_1 is restored.
    /// </summary>
    public void action_lvl_18_1()
    {
        PlayerPrefs.SetInt("lvl_18_1_start", 1);
        PlayerPrefs.SetInt("lvl_18last", 40);
        PlayerPrefs.Save();
    }
    //19
    public void reseter_lvl_19()
    {
        // Also clears game_ended. No other method in this class writes it.
        PlayerPrefs.SetInt("lvl_19_start", 0);
        PlayerPrefs.SetInt("game_ended", 0);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// The save is written before the 72-second opening coroutine starts, so the level counts as
    /// reached even if the cinematic is interrupted.
    /// </summary>
    public void action_lvl_19()
    {
        PlayerPrefs.SetInt("lvl_19_start", 1);
        PlayerPrefs.SetInt("lvl_loading", 19);
        PlayerPrefs.Save();
        StartCoroutine(lvl19_play_cinematic_before());
    }
    [Header("----[ LVL 19 ]----")]
    public charcontroller lvl19_player;
    public AudioClip lvl19_player_dialuge1;
    public AudioClip lvl19_player_dialuge2;
    public AudioSource lvl19_snd_mngr;
    public GameObject lvl19_girl;
    public GameObject lvl19_ui;
    public GameObject lvl19_cinematic_before;
    public GameObject lvl19_ui_cinematic_before;
    /// <summary>
    /// Timeline: the player is locked and the music muted for 57 seconds of cinematic, then the
    /// music plays at 0.1 and lvl19_girl appears; 2 seconds later the first line plays and 13
    /// seconds after that the second.
    /// </summary>
    IEnumerator lvl19_play_cinematic_before()
    {
        // iseecutsce is set back to false only after the 57-second wait.
        lvl19_player.iseecutsce = true;
        lvl19_player.ui.close_panel_action();
        lvl19_ui_cinematic_before.SetActive(true);
        lvl19_cinematic_before.SetActive(true);
        // Setting the volume to 0 and also calling Stop means that, when the cinematic ends, Play
        // starts the clip from its beginning.
        lvl19_snd_mngr.volume = 0;
        lvl19_snd_mngr.Stop();
        yield return new WaitForSeconds(57);
        // 0.1 is a fixed value, not the volume the source had before the cinematic.
        lvl19_snd_mngr.volume = 0.1f;
        lvl19_snd_mngr.Play();
        lvl19_cinematic_before.SetActive(false);
        lvl19_ui_cinematic_before.SetActive(false);
        lvl19_player.iseecutsce = false;
        lvl19_player.ui.open_panel_action();
        lvl19_girl.SetActive(true);
        // lvl19_girl appears as control returns, and the first dialogue plays 2 seconds later.
        yield return new WaitForSeconds(2);
        lvl19_player.src_dialuge.clip = lvl19_player_dialuge1;
        lvl19_player.src_dialuge.Play();
        // The second clip replaces the first on the same source after 13 seconds, stopping the
        // first if it is still playing.
        yield return new WaitForSeconds(13);
        lvl19_player.src_dialuge.clip = lvl19_player_dialuge2;
        lvl19_player.src_dialuge.Play();

    }
}
