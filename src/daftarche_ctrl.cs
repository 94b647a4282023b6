/*
 * Shows canvas_daftarche while an object tagged tags stays in the trigger, and handles that
 * canvas's buttons. OnTriggerStay opens it once per entry, with is_opened as the guard, and stores
 * the charcontroller that the open and close methods use to hide and restore its action panel.
 * first_paper saves lvl4_daftarche and hides paper2; next_paper shows paper2 and safebox_alerter.
 */
using UnityEngine;

public class daftarche_ctrl : MonoBehaviour
{
    public charcontroller player;
    public bool is_opened;
    public GameObject canvas_daftarche;
    public GameObject panel_enter;
    public GameObject panel_daftarche;
    public GameObject paper2;
    public GameObject alerter;
    public GameObject safebox_alerter;
    public BoxCollider daftarche_activator;
    public BoxCollider safebox;
    public string tags = "Player";
    // Use this for initialization
    void Start()
    {
        // Moves the canvas to the scene root so it no longer follows this object's transform or
        // active state.
        canvas_daftarche.transform.SetParent(null);
    }
    public void open_panel_daftarche()
    {
        panel_daftarche.SetActive(true);
        panel_enter.SetActive(false);
        player.ui.close_panel_action();
    }
    public void first_paper()
    {
        PlayerPrefs.SetInt("lvl4_daftarche", 1);
        PlayerPrefs.Save();
        paper2.SetActive(false);
    }
    public void next_paper()
    {
        paper2.SetActive(true);
        safebox_alerter.SetActive(true);
    }
    public void close_panel_daftarche()
    {
        panel_daftarche.SetActive(false);
        panel_enter.SetActive(true);
        player.iseecutsce = false;
        player.ui.open_panel_action();
    }
    private void OnTriggerStay(Collider col)
    {
        if (col.gameObject.tag == tags && !is_opened)
        {
            is_opened = true;
            canvas_daftarche.SetActive(true);
            player = col.GetComponent<charcontroller>();
        }
    }
    private void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag == tags)
        {
            is_opened = false;
            canvas_daftarche.SetActive(false);
        }
    }
}
