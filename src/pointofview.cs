/*
 * Holds a point transform and a run flag; Start and Update do nothing.
 */
using UnityEngine;

public class pointofview : MonoBehaviour
{
	public Transform point;
	public bool run;

	void Start()
	{
		
	}

	void Update()
	{
	}
}
