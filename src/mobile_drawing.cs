/*
 * Runs a connect-the-dots puzzle on a UI canvas. While the mouse button is held, each new Image
 * passed to add_touched is stored in selected and coloured green, and connection stretches a
 * pointer between the last two picks. On release, check_result compares selected with goal element
 * by element. A match while panel[0] is active calls reward, which saves "lvl_5_mobile" and shows
 * panel[1]. A mismatch turns the picks red, clears selected and moves the pointers back to where
 * they were at Start. open, close, next and back choose which single panel is active.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeMonkey.Utils;

public class mobile_drawing : MonoBehaviour
{
    [SerializeField]public charcontroller player;
    public GameObject panel_enter;
    public GameObject[] panel;
    public int nm_panel;
    public float x;
    public float y;
    public int nm;
    public Image[] selected;
    public Image[] goal;
    public Image[] pointer;
    public Vector2[] pointer_pos;
    public Color32 green;
    public Color32 red;
    public Color32 normal;
    public bool draw;
    public AudioClip snd_dialuge;
    public bool play_dialuge;
    void Start()
    {
        for (int i = 0; i < pointer.Length; i++)
        {
            // Stores each pointer's starting world position so that a failed stroke can put it
            // back. pointer_pos needs at least as many entries as pointer.
            pointer_pos[i] = pointer[i].transform.position;
        }
    }

    public void open()
    {
        // play_dialuge latches after the first open, so the dialogue clip plays only once per
        // instance.
        if (!play_dialuge)
        {
            player.src_dialuge.clip = snd_dialuge;
            player.src_dialuge.Play();
            play_dialuge = true;
        }

        player.ui.close_panel_action();
        panel_enter.SetActive(false);
        for (int i = 0; i < panel.Length; i++)
        {
            panel[i].SetActive(false);
        }
        panel[0].SetActive(true);
    }
    public void close()
    {
        for (int i = 0; i < panel.Length; i++)
        {
            panel[i].SetActive(false);
        }
        panel_enter.SetActive(true);
        player.ui.open_panel_action();
    }
    public void add_touched(Image touched)
    {
        if (draw)
        {
            // Skipping images already in selected stops one dot from being counted twice.
            if(!chk_array(touched))
            {
                touched.color = green;
                // nm counts the picks in the current stroke, and Update resets it to 0 on release.
                selected[nm] = touched;
                nm = nm + 1;
                connection();
            }

        }
    }

    public bool chk_array(Image img)
    {
        bool res = false;
        for (int i = 0; i < selected.Length; i++)
        {
            if (selected[i] == img)
            {
                res = true;
            }
        }
        return res;
    }

    public void connection()
    {
        // With integer division, nm / 2 is nonzero only from nm = 2 upward, so a pointer is placed
        // only once two dots exist.
        if (nm / 2 != 0 && nm > 0)
        {
            for (int i = 0; i < nm; i++)
            {
                Vector2 dir = (selected[nm - 1].rectTransform.anchoredPosition - selected[nm - 2].rectTransform.anchoredPosition).normalized;

                float dis = Vector2.Distance(selected[nm - 1].rectTransform.anchoredPosition, selected[nm - 2].rectTransform.anchoredPosition);
                // Puts pointer[nm - 2] at the midpoint between the two dots. For example, dots at
                // (0,0) and (100,0) give dir (1,0) and dis 100, so the pointer sits at (50,0) and
                // is rotated to the angle UtilsClass derives from dir.
                pointer[nm - 2].rectTransform.anchoredPosition = selected[nm - 2].rectTransform.anchoredPosition + dir * dis * 0.5f;

                pointer[nm - 2].rectTransform.localEulerAngles = new Vector3(0, 0, UtilsClass.GetAngleFromVectorFloat(dir));
                pointer[nm - 2].rectTransform.sizeDelta = new Vector2(x, y);
            }
        }
    }

    public bool check_result()
    {
        bool res = true;
        for (int i = 0; i < selected.Length; i++)
        {
            // Every slot must match goal in order, and unused null slots count too. goal needs at
            // least selected.Length entries.
            if(selected[i] != goal[i])
            {
                res = false;
            }
        }
        return res;
    }

    public void reward()
    {
        action_save();
        for (int i = 0; i < panel.Length; i++)
        {
            panel[i].SetActive(false);
        }
        panel[1].SetActive(true);
    }

    public void action_save()
    {
        PlayerPrefs.SetInt("lvl_5_mobile", 1);
        PlayerPrefs.Save();
    }
    // Update is called once per frame

    void Update()
    {
        if(Input.GetMouseButtonDown(0))
        {
            draw = true;
        }
        if (Input.GetMouseButtonUp(0))
        {
            draw = false;
            nm = 0;
            if(check_result())
            {
                // Requiring panel[0] to be active stops a correct pattern from rewarding while
                // another panel is shown.
                if (panel[0].activeInHierarchy)
                {
                    reward();
                }

            }
            else
            {
                for (int i = 0; i < pointer.Length; i++)
                {
                    pointer[i].transform.position = pointer_pos[i];
                }

               for(int i = 0; i < selected.Length; i++)
                {
                    if (selected[i] != null)
                    {
                        selected[i].color = red;
                    }

                    selected[i] = null;
                }

                Debug.Log("wrong");

            }
        }
    }
    public void next()
    {
        nm_panel++;
        // next wraps from the last panel to 0 and back wraps from 0 to the last, so nm_panel stays
        // a valid index into panel.
        if(nm_panel >= panel.Length)
        {
            nm_panel = 0;
        }
        for(int i= 0; i < panel.Length; i++)
        {
            panel[i].SetActive(false);
        }
        panel[nm_panel].SetActive(true);
    }
    
    public void back()
    {
        nm_panel--;
        if(nm_panel < 0)
        {
            nm_panel = panel.Length -1;
        }
        for (int i = 0; i < panel.Length; i++)
        {
            panel[i].SetActive(false);
        }
        panel[nm_panel].SetActive(true);

    }
}
