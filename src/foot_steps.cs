/*
 * Parameterless relay methods acting on an AudioSource and a charcontroller: step plays snd, and
 * the other pairs toggle the player's act flag or its eynak objects.
 */
using UnityEngine;

public class foot_steps : MonoBehaviour
{
    public charcontroller player;

    public AudioSource src;
    public AudioClip snd;

    public void step()
    {
        src.clip = snd;
        src.PlayOneShot(snd);
    }

    public void rest()
    {
        player.rest_off();
    }



    public void act_on()
    {

        player.act = true;

    }

    public void act_off()
    {
        player.act = false;
    }


    /// <summary>
    /// The head pair also sets use_glass, so the flag follows whether eynak_head is shown; the hand
    /// pair changes only the object.
    /// </summary>
    public void eynak_head_on()
    {
        player.eynak_head.SetActive(true);
        player.use_glass = true;
    }

    public void eynak_head_off()
    {
        player.eynak_head.SetActive(false);
        player.use_glass = false;
    }


    public void eynak_hand_on()
    {
        player.eynak_hand.SetActive(true);
    }

    public void eynak_hand_off()
    {
        player.eynak_hand.SetActive(false);
    }
}
