using UnityEngine;
using UnityEngine.SceneManagement;

public class go_to_next : MonoBehaviour
{

    public string tags;
    public int nm;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == tags)
        {
            // nm is a build index. The scene loads at once on any matching entry, with nothing
            // saved first.
            SceneManager.LoadScene(nm);
        }
    }
}
