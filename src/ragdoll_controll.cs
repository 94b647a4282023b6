/*
 * Pushes one body of a ragdoll when it spawns. Unless dozd is set, a gun hit also attaches a
 * bullet object to that body at the local point pointhit. The push is direction times 12000 at the
 * body's own position, so a direction of (0,0,1) gives 12000 along z.
 */
using UnityEngine;

public class ragdoll_controll : MonoBehaviour
{
	/// <summary>
	/// Index into list of the body that takes the hit and the force.
	/// </summary>
	public int nmrb;
	public Vector3 pointhit;
	public Vector3 direction;
	public Rigidbody[] list;
	public float[] masses;
	public GameObject bullet;
	private float duration =2f;
	public bool healthly = false;
	public Material sik_mat;
	public Material healthly_mat;
	public SkinnedMeshRenderer rend ;
	public float lerp;
	public float delay = 5;
	public SkinnedMeshRenderer face;
	public SkinnedMeshRenderer lebas ;
	public SkinnedMeshRenderer shalvar ;
	public SkinnedMeshRenderer kafsh;
	public bool dozd;
	public bool hit_by_gun;

	void Start()
	{
		if (dozd == false && hit_by_gun == true) {
			GameObject bul = Instantiate (bullet);
			bul.transform.SetParent (list [nmrb].transform);
			bul.transform.localPosition = pointhit;
		}
		list [nmrb].AddForceAtPosition (direction * 12000, list[nmrb].transform.position);
	}
}
