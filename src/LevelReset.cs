/*
 * Reloads the first loaded scene, by name, when this UI element is clicked.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
public class LevelReset : MonoBehaviour,IPointerClickHandler
{
    public void OnPointerClick (PointerEventData data){
        SceneManager.LoadScene(SceneManager.GetSceneAt(0).name);
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
