/*
 * MenuSceneLoader creates a copy of menuUI on Awake. SceneAndURLLoader finds a PauseMenu on itself
 * or its children, turns that menu off before loading a scene by name, and opens links through
 * Application.OpenURL.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class MenuSceneLoader : MonoBehaviour
{

    public GameObject menuUI;

    private GameObject m_Go;

    private void Awake()
    {
        if (m_Go == null)
        {
            m_Go = Instantiate(menuUI);
        }
    }

}


public class SceneAndURLLoader : MonoBehaviour{
       private PauseMenu m_PauseMenu;

   private void Awake()
    {
        m_PauseMenu = GetComponentInChildren<PauseMenu>();

    }
    
    public void SceneLoad(string sceneName)
    {
        
        m_PauseMenu.MenuOff();
        SceneManager.LoadScene(sceneName);
    }

     public void LoadURL(string url)
    {
        Application.OpenURL(url);
    }



}
