/*
 * Drives one ally NPC's reactions through the arest_controller on the same object. Smoke, taslim
 * and arrest each set an Animator bool and change the clip on src_dialuge. taslim starts a delayed
 * coroutine that stops the NavMeshAgent and flags arest_ctrl. smoked and smoked_end turn a looping
 * smoke clip on and off, and the taslim coroutine stops that clip when it takes over.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ally : MonoBehaviour {
    public Animator anim;
    public UnityEngine.AI.NavMeshAgent agent;
    public arest_controller arest_ctrl;
    public bool rnd_chk_taslim;
    public bool patrol;
    public bool is_smoked;
    public AudioSource src_dialuge;
    public AudioClip[] snds_smoke;
    public AudioClip snd_smoked;
    public AudioClip[] snd_taslim;
    // Start is called before the first frame update
    void Start() {

    }
    public void taslim() {
        // Neither an existing taslim nor a pending coroutine may start a second one, so repeated
        // calls during the delay do nothing.
        if (!arest_ctrl.taslim && !rnd_chk_taslim) {
            StartCoroutine(rnd_chk_taslim_enum());
        }
    }
    IEnumerator rnd_chk_taslim_enum() {
        rnd_chk_taslim = true;
        // Integer Random.Range excludes the upper bound, so the wait is 1 or 2 seconds.
        yield return new WaitForSeconds(Random.Range(1, 3));
        arest_ctrl.taslim = true;
        agent.isStopped = true;
        // Cancels every pending Invoke on this component before the taslim animation starts.
        CancelInvoke();
        anim.SetBool("taslim", true);

        src_dialuge.loop = false;
        if (src_dialuge.clip == snd_smoked) {
            src_dialuge.Stop();
        }
        if (snd_taslim != null && (!src_dialuge.isPlaying)) {
            src_dialuge.clip = snd_taslim[Random.Range(0, snd_taslim.Length)];
            src_dialuge.PlayDelayed(Random.Range(1f, 2f));
        }
        arest_ctrl.taslim = true;
        yield return new WaitForSeconds(3);
        rnd_chk_taslim = false;
        // Stops every coroutine on this component after rnd_chk_taslim has been cleared, which
        // leaves taslim callable again.
        StopAllCoroutines();
    }

    public void arest() {
        src_dialuge.loop = false;
        src_dialuge.Stop();
        anim.SetBool("arest", true);
    }
    /// <summary>
    /// Ignored while surrendered, arrested, or already smoked, so the loop is not restarted each
    /// call.
    /// </summary>
    public void smoked() {
        if (!arest_ctrl.taslim && (!arest_ctrl.arested) && (!is_smoked)) {
            is_smoked = true;
            anim.SetBool("is_smoked", true);
            snd_smoked = snds_smoke[Random.Range(0, snds_smoke.Length)];
            src_dialuge.clip = snd_smoked;
            src_dialuge.loop = true;
            src_dialuge.Play();
        }
    }
    public void smoked_end() {
        is_smoked = false;
        anim.SetBool("is_smoked", false);
        src_dialuge.loop = false;
        src_dialuge.Stop();
        if (src_dialuge.clip == snd_smoked) {
            src_dialuge.Stop();
        }
        src_dialuge.Stop();

    }
}
