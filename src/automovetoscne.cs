using UnityEngine;
using UnityEngine.SceneManagement;
/// <summary>
/// Loads build index 49 as soon as this object starts.
/// </summary>
public class automovetoscne : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        SceneManager.LoadScene(49);
    }
}
