/*
 * Holds shared state for one NPC, flagged dozd or ally, and routes arrest and smoke calls to the
 * matching dozd_controler or ally component on the same object. It keeps the taslim, arested and
 * is_smoked flags those components read, and it times smoke with one restartable coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class arest_controller : MonoBehaviour {
    public bool dozd;
    public bool ally;
    public bool is_smoked;
    public bool taslim;
    public bool aresting;
    public bool arested;
    public bool dead;
    public GameObject dastband;
    public health_npc health_ctrl;
    IEnumerator courtine_smoke;
	
	public void taslim_ally()
    {
        GetComponent<ally>().taslim();
    }
	public void arest()
    {
        aresting = true;
        arested = true;
        if (dozd) {
            GetComponent<dozd_controler>().arest();
            // The dastband object appears 2.3 seconds after the arrest starts.
            StartCoroutine(delay_dastband());
        }
        if (ally) {

            GetComponent<ally>().arest();
            StartCoroutine(delay_dastband());
        }
    }

    public void smoked()
    {
        if (!dead)
        {
            is_smoked = true;
            if (dozd && !dead) GetComponent<dozd_controler>().smoked();
            if (ally && !dead) GetComponent<ally>().smoked();
            // Each call restarts the 27-second timer, because the earlier coroutine is stopped
            // first: smoked at 0 s and again at 10 s ends the smoke at 37 s.
            if (courtine_smoke == null) {
                courtine_smoke = smoke_time();
                StartCoroutine(courtine_smoke);
            }
            else {
                StopCoroutine(courtine_smoke);
                courtine_smoke = smoke_time();
                StartCoroutine(courtine_smoke);
            }
    }
    }
    IEnumerator smoke_time() {
        yield return new WaitForSeconds(27);
        smoked_end();
    }
    public void smoked_end()
    {
        is_smoked = false;
        if (dozd)
        {
            GetComponent<dozd_controler>().smoked_end();
           
        }
        if (ally)
        {
            GetComponent<ally>().smoked_end();

        }
    }
    IEnumerator delay_dastband() {
        yield return new WaitForSeconds(2.3f);
        dastband.SetActive(true);
    }
}
