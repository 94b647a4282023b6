/*
 * Runs a four-character code panel. openpanel swaps the enter panel for the code panel, gated on
 * have_key when needkey is set. addchar and delchar edit the typed string and mirror it to
 * viewver. ck compares it with goal and, on a match, runs the action chosen by nm_action; its only
 * case starts loading. keypad_activator assigns player, which openpanel and close_panel
 * dereference.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class keypad : MonoBehaviour
{
    public int nm_action;
    public string goal;
    public string currect;
    public Text viewver;
    public loading_next_lvl loading;
    public GameObject panel_pass;
    public GameObject panel_enter;
    public charcontroller player;
    public bool canvas_opened;
    public string tags = "Player";
    public bool needkey;
    public bool have_key;

    public AudioSource src;
    public AudioClip snd_needkey;
    public AudioClip snd_type;
    public AudioClip snd_mistake;
    public AudioClip snd_correct;



    // Start is called before the first frame update
    void Start()
    {

    }

    /// <summary>
    /// When needkey is set and have_key is false, only snd_needkey plays, and both panels and the
    /// action UI stay as they were.
    /// </summary>
    public void openpanel()
    {
        if (needkey)
        {
            if (have_key)
            {
                panel_enter.SetActive(false);
                panel_pass.SetActive(true);
                player.ui.close_panel_action();
            }
            else
            {
                src.clip = snd_needkey;
                src.Play();
            }


        }
        else
        {
            panel_enter.SetActive(false);
            panel_pass.SetActive(true);
            player.ui.close_panel_action();
        }


    }

    public void close_panel()
    {
        panel_enter.SetActive(true);
        panel_pass.SetActive(false);
        player.ui.open_panel_action();
    }

    public void action()
    {
        switch (nm_action)
        {
            case 0:

                action_nm0();

                break;
        }

    }

    public void action_nm0()
    {
        src.clip = snd_correct;
        src.Play();
        panel_pass.SetActive(false);
        panel_enter.SetActive(false);
        loading.Starter();
    }

    /// <summary>
    /// Accepts input only while fewer than 4 characters are held. At the limit, the mistake sound
    /// starts only if the source is idle, so repeated presses do not restart it.
    /// </summary>
    public void addchar(string m)
    {
        if (currect.Length < 4)
        {
            src.clip = snd_type;
            src.Play();
            currect += m;
            viewver.text = currect;
        }
        else
        {
            if (!src.isPlaying)
            {
                src.clip = snd_mistake;
                src.Play();
            }

            Debug.Log("cnat");
        }


    }

    public void delchar()
    {
        if (currect.Length > 0)
        {
            currect = currect.Remove(currect.Length - 1);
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
    /// An exact string comparison. On failure the input is cleared, but viewver shows Error until
    /// the next addchar or delchar rewrites it. On success the typed code is kept.
    /// </summary>
    public void ck()
    {
        if (currect == goal)
        {
            viewver.text = "Correct";
            action();
        }
        else
        {
            src.clip = snd_mistake;
            src.Play();
            viewver.text = "Error";
            currect = string.Empty;
        }


    }
}
