/*
 * Awake fills swats with every swat_ai_controler in the scene when it is empty or its first entry
 * is null.
 */
using System.Collections.Generic;
using UnityEngine;

public class brain_swat_ai : MonoBehaviour
{
    public swat_ai_controler[] swats;
    public List<dozd_controler> dozds;
    public List<ally> allys;

    private void Awake() {
        if (swats == null || swats.Length == 0 || swats[0]== null) { swats = FindObjectsOfType<swat_ai_controler>(); }
    }
}
