/*
 * Cycles through objects so only one is active and shows its name in text. NextCamera wraps
 * around, so with 3 objects index 2 goes to 0.
 */
using UnityEngine;
using UnityEngine.UI;
public class CameraSwitch : MonoBehaviour
{
    public GameObject[] objects;
    private int m_CurrentActiveObject;

    public Text text;

    private void OnEnable()
    {
        text.text = objects[m_CurrentActiveObject].name;
        
    }

    public void NextCamera()
    {
        int nextactiveobject = m_CurrentActiveObject + 1 >= objects.Length ? 0 : m_CurrentActiveObject + 1;

        for (int i = 0; i < objects.Length; i++)
        {
            objects[i].SetActive(i == nextactiveobject);
        }

        m_CurrentActiveObject = nextactiveobject;
        text.text = objects[m_CurrentActiveObject].name;
    }
}
