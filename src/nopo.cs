/*
 * Sets up a character's Animator in Awake from inspector values and shows the gun when have_gun is
 * set. Start then calls rnd every five seconds, after a first delay of 3 or 4 seconds, to pick a
 * new "nm_talk" value.
 */
using UnityEngine;

public class nopo : MonoBehaviour
{
    public Animator anim;
    public GameObject gun;
    public bool have_gun;
    public int nm;
    public int nmtalk;
    public bool idle_static;
    public int nm_static;
    void Awake()
    {
        if (have_gun)
        {
            gun.SetActive(true);

        }
        if (!idle_static)
        {
            anim.SetInteger("nm", nm);
            anim.SetInteger("nm_talk", nmtalk);

        }
        else
        {
            anim.SetBool("static", true);
            anim.SetInteger("nm_static", nm_static);

        }

    }

    public void hi(){ anim.SetTrigger("hi"); }
    public void rnd() 
    {
        // Integer Random.Range excludes its upper bound, so nmtalk is 0, 1 or 2.
        nmtalk = Random.Range(0, 3);
        anim.SetInteger("nm_talk", nmtalk);
    }

    void Start()
    {
        InvokeRepeating("rnd", Random.Range(3, 5), 5);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
