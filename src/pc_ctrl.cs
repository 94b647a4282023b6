/*
 * Drives a password-locked terminal whose progress is saved in PlayerPrefs. On Start, check reads
 * the saved flags for the terminal chosen by nm_action and decides whether it is lit, whether its
 * trigger and alert are enabled, and whether the player holds the part it needs. Starter then
 * applies those choices to the material, activator and alert. Standing in the trigger shows the
 * canvas, and open leads to a "need part" cutscene or to set_kit and the password panel. Keypad
 * input builds currect, ck compares it with goal, and a match saves this terminal's flag through
 * action.
 */
using UnityEngine;
using UnityEngine.UI;

public class pc_ctrl : MonoBehaviour
{
    /// <summary>
    /// Assigned by OnTriggerStay from the entering collider; open, close_panel and the coroutines
    /// all dereference it, so they rely on the player having entered the trigger first.
    /// </summary>
    public charcontroller player;
    public string tags = "Player";
    public bool is_opened;
    public GameObject canvas_pc;
    public GameObject panel_enter;
    public GameObject panel_password;
    public GameObject cam;
    public GameObject kit;
    public GameObject alert;
    /// <summary>
    /// goal is the code to match. currect is the typed buffer: addchar stops appending once it
    /// holds six or more characters, and ck clears it only on a wrong code.
    /// </summary>
    public string goal,
        currect;
    public Text viewver,mode;
    /// <summary>
    /// have_key is set by check. put_kit records that the install cutscene has run, so set_kit_enum
    /// skips that cutscene afterwards.
    /// </summary>
    public bool have_kit,have_key,put_kit;
    /// <summary>
    /// showing is true while either coroutine runs, so extra presses during a cutscene start
    /// nothing.
    /// </summary>
    public bool showing,is_on,is_active;
    /// <summary>
    /// Values 0 to 3 pick the pc1 to pc4 keys in check and action. Any other value changes no
    /// flags, and Starter just applies the inspector values.
    /// </summary>
    public int nm_action;
    public Material on,off;
    public AudioSource src;
    public BoxCollider activator;
    public AudioClip snd_need_key,snd_put_kit,snd_mistake,snd_correct,snd_type1,snd_type2;
    private void Start()
    {
        check();
    }
    /// <summary>
    /// Must run after check has set is_on and is_active, because it only mirrors them onto the
    /// renderer, collider and alert.
    /// </summary>
    private void Starter()
    {
        if (is_on == true)
        {
            GetComponent<MeshRenderer>().material = on;
        }
        else
        {
            GetComponent<MeshRenderer>().material = off;
        }
        if(is_active==true)
        {
            activator.enabled = true;
            alert.SetActive(true);
        }
        else
        {
            activator.enabled = false;
            alert.SetActive(false);
        }
    }
    /// <summary>
    /// Each later terminal waits on the one before it. For example, with nm_action 2, a saved pc3
    /// means solved: lit, kit shown, inactive. A saved kit2 means the part is held: unlit but
    /// active. Otherwise it becomes active only once pc2 is saved, and if pc2 is not saved
    /// is_active keeps its earlier value.
    /// </summary>
    public void check()
    {
        switch (nm_action)
        {
            case 0:
                // Terminal 0 needs no part and is lit in both branches; it stays active until its
                // own flag is saved.
                if (PlayerPrefs.GetInt("lvl_7_2_pc1") == 1)
            {
                is_on = true;
                is_active = false;
            }
            else
            {
                is_on = true;
                is_active = true;
            }
                break;

            case 1:
                if (PlayerPrefs.GetInt("lvl_7_2_pc2") == 1)
                {
                    is_on = true;
                    kit.SetActive(true);
                    is_active = false;
                }
                else if (PlayerPrefs.GetInt("lvl_7_3_kit1") == 1)
                {
                    is_on = false;
                    is_active = true;
                    have_key = true;
                }
                else
                {
                    is_on = false;
                    if (PlayerPrefs.GetInt("lvl_7_2_pc1") == 1)
                    {
                        is_active = true;
                    }
                    have_key = false;
                }
                break;
            case 2:
                if (PlayerPrefs.GetInt("lvl_7_2_pc3") == 1)
                {
                    is_on = true;
                    kit.SetActive(true);
                    is_active = false;
                }
                else if (PlayerPrefs.GetInt("lvl_7_3_kit2") == 1)
                {
                    is_on = false;
                    is_active = true;
                    have_key = true;
                }
                else
                {
                    is_on = false;
                    if (PlayerPrefs.GetInt("lvl_7_2_pc2") == 1)
                    {
                        is_active = true;
                    }
                    have_key = false;
                }
                break;
            case 3:
                if (PlayerPrefs.GetInt("lvl_7_2_pc4") == 1)
                {
                    is_on = true;
                    kit.SetActive(true);
                    is_active = false;
                }
                else if (PlayerPrefs.GetInt("lvl_7_3_kit3") == 1 && PlayerPrefs.GetInt("lvl_7_2_pc3") == 1)
                {
                    is_on = false;
                    is_active = true;
                    have_key = true;
                }
                else
                {
                    is_on = false;
                    if (PlayerPrefs.GetInt("lvl_7_2_pc3") == 1)
                    {
                        is_active = true;
                    }
                    have_key = false;
                }
                break;
            default:
                break;
        }
        Starter();
    }
    /// <summary>
    /// When have_kit is false but have_key is true, put_kit is forced true before set_kit, so the
    /// install cutscene is skipped and the password panel opens directly. With neither flag, the
    /// only effect is that the action panel has been closed.
    /// </summary>
    public void open()
    {
        player.ui.close_panel_action();
        if (have_kit == true)
        {
            if (have_key == true)
            {
                set_kit();
            }
            else
            {
                show_empty_kit();
            }
        }
        else
        {
            if (have_key == true)
            {
                put_kit = true;
                set_kit();
            }
            else
            {

            }
        }        
    }
    /// <summary>
    /// Returns control to the player and resets the panels to the entry view. The typed buffer is
    /// left as it was.
    /// </summary>
    public void close_panel()
    {
        player.ui.open_panel_action();
        player.iseecutsce = false;
        panel_password.SetActive(false);
        panel_enter.SetActive(true);
    }
    public void show_empty_kit()
    {
        if (showing == false)
        {
            StartCoroutine(show_empty_kit_enum());
        }
    }
    /// <summary>
    /// Swaps to the terminal camera for two seconds and blocks player input through iseecutsce,
    /// then restores everything in reverse order.
    /// </summary>
    System.Collections.IEnumerator show_empty_kit_enum()
    {
        showing = true;
        cam.SetActive(true);
        player.cam.SetActive(false);
        player.iseecutsce = true;
        player.ui.close_panel_action();
        src.clip = snd_need_key;
        src.Play();
        panel_enter.SetActive(false);        
        yield return new WaitForSeconds(2f);
        panel_enter.SetActive(true);
        player.cam.SetActive(true);
        cam.SetActive(false);
        player.iseecutsce = false;
        player.ui.open_panel_action();
        showing = false;
    }
    public void set_kit()
    {
        if (showing == false)
        {
            StartCoroutine(set_kit_enum());
        }
    }
    /// <summary>
    /// On the first run this waits 2 s, shows the kit and lights the screen, then waits 2 s more.
    /// That branch returns the camera but leaves iseecutsce set and the action panel closed until
    /// close_panel or solve clears them.
    /// </summary>
    System.Collections.IEnumerator set_kit_enum()
    {
        showing = true;
        panel_enter.SetActive(false);
        if (put_kit == false)
        {
            put_kit = true;
            cam.SetActive(true);
            player.cam.SetActive(false);
            player.iseecutsce = true;
            player.ui.close_panel_action();
            yield return new WaitForSeconds(2f);
            kit.SetActive(true);
            GetComponent<MeshRenderer>().material = on;
            src.clip = snd_put_kit;
            src.Play();
            yield return new WaitForSeconds(2f);
            player.cam.SetActive(true);
            cam.SetActive(false);
        }
        canvas_pc.SetActive(true);
        panel_enter.SetActive(false);
        panel_password.SetActive(true);
        showing = false;
    }
    /// <summary>
    /// Length is checked before appending. For example, "12345" accepts one more key and becomes
    /// "123456", and the next key only plays the mistake sound.
    /// </summary>
    public void addchar(string m)
    {
        if (currect.Length < 6)
        {
            src.clip = snd_type1;
            src.Play();
            currect += m;
            viewver.text = currect;
        }
        else
        {
            src.clip = snd_mistake;
            src.Play();
            Debug.Log("cnat");
        }
    }
    public void delchar()
    {
        if (currect.Length > 0)
        {
            src.clip = snd_type2;
            src.Play();
            // The length guard matters here, because Remove(-1) on an empty string would throw.
            currect=currect.Remove(currect.Length-1);
            viewver.text = currect;
        }
        else
        {
            src.clip = snd_mistake;
            src.Play();
            Debug.Log("cnat");
        }
    }
    /// <summary>
    /// Exact string comparison. On success the buffer is kept and the success text is shown. On
    /// failure the buffer is emptied, so the next attempt starts blank.
    /// </summary>
    public void ck()
    {
        if(currect==goal)
        {           
            mode.text = "دسترسی آزاد";
            viewver.text ="درست";
            StartCoroutine(delay_solve());
        }
        else
        {
            src.clip = snd_mistake;
            src.Play();
            mode.text = "دسترسی محدود";
            viewver.text = "!خطا";
            currect = string.Empty;
        }
    }
    /// <summary>
    /// The activator is disabled before the one-second wait, so the trigger cannot fire again while
    /// the success sound plays.
    /// </summary>
    System.Collections.IEnumerator delay_solve()
    {
        src.clip = snd_correct;
        src.Play();
        activator.enabled = false;
        yield return new WaitForSeconds(1f);
        solve();
    }
    public void solve()
    {
        canvas_pc.SetActive(false);
        panel_enter.SetActive(true);
        panel_password.SetActive(false);
        player.iseecutsce = false;
        player.ui.open_panel_action();
        action();
    }
    /// <summary>
    /// Save persists the flag at once. The terminal with nm_action one higher reads this key in its
    /// check to become active the next time it loads. The alert is hidden for every nm_action,
    /// including the default.
    /// </summary>
    public void action()
    {
        switch (nm_action)
        {
            case 0:
                PlayerPrefs.SetInt("lvl_7_2_pc1", 1);
                PlayerPrefs.Save();
                break;
            case 1:
                PlayerPrefs.SetInt("lvl_7_2_pc2", 1);
                PlayerPrefs.Save();
                break;
            case 2:
                PlayerPrefs.SetInt("lvl_7_2_pc3", 1);
                PlayerPrefs.Save();
                break;
            case 3:
                PlayerPrefs.SetInt("lvl_7_2_pc4", 1);
                PlayerPrefs.Save();
                break;
            default:
                break;
        }
        alert.SetActive(false);
    }
    
    /// <summary>
    /// OnTriggerStay fires on every physics step; is_opened makes the canvas show and the player be
    /// captured once per entry, until OnTriggerExit resets it.
    /// </summary>
    private void OnTriggerStay(Collider col)
    {
        if ((col.gameObject.tag == tags) && (is_opened == false))
        {
            is_opened = true;
            canvas_pc.SetActive(true);
            player = col.GetComponent<charcontroller>();
        }
    }
    /// <summary>
    /// Hides the whole canvas, including an open password panel, but does not reset the panels or
    /// the typed buffer.
    /// </summary>
    private void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag == tags)
        {
            is_opened = false;
            canvas_pc.SetActive(false);
        }
    }
}
