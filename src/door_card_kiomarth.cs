/*
 * Shows ui while a Player-tagged collider stays in the trigger and hides it when any collider
 * exits. chk_card_avaible goes on to the next level through loader.Starter only when both
 * have_card_key and have_lebas are set. Otherwise it plays snd_need_card when the card is missing,
 * or snd_need_lebas when only lebas is missing.
 */
using UnityEngine;

public class door_card_kiomarth : MonoBehaviour
{
    public GameObject ui;

    public AudioSource src;
    public AudioClip snd_need_lebas;
    public AudioClip snd_need_card;
    public bool is_show;
    public int nm_mission;

    public bool have_card_key;
    public bool have_lebas;
    public loading_next_lvl loader;


    void OnTriggerStay(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            if (!is_show)
            {
                is_show = true;
                ui.SetActive(true);
            }
        }
    }
    void OnTriggerExit(Collider other)
    {
        ui.SetActive(false);
        is_show = false;
    }
    public void chk_card_avaible()
    {

        if (have_card_key)
        {
            if (have_lebas)
            {
                start_next_level();
            }
            else
            {
                src.clip = snd_need_lebas;
                src.Play();
            }
        }
        else
        {
            src.clip = snd_need_card;
            src.Play();
        }

    }
    public void start_next_level()
    {
        ui.SetActive(false);
        loader.Starter();
    }
}
