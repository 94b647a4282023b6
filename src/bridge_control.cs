/*
 * The first entry of a tagged collider activates the children of pol_exit one by one, waiting
 * delay seconds after each. With 5 children and delay 0.1, child i appears at i × 0.1 s, so the
 * last one appears at 0.4 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class bridge_control : MonoBehaviour
{
    public charcontroller player;
    public bool is_opened;
    public GameObject pol_exit;
    public float delay = 0.1f;
    public string tags="Player";
    // Start is called before the first frame update
    void Start()
    {
        
    }
    public void action_pol()
    {
        StartCoroutine(pol_create());
    }
    IEnumerator pol_create()
    {
        var t = pol_exit.transform.childCount;
        for (int i = 0; i< t; i++)
        {
                pol_exit.transform.GetChild(i).gameObject.SetActive(true);
                yield return new WaitForSeconds(delay);
        }
        
    }
    private void OnTriggerEnter(Collider col)
    {
        
        if (!is_opened && col.gameObject.tag == tags)
        {
            is_opened = true;
            action_pol();
        }
    }

}
