/*
 * In the editor only, a play session that reaches this scene within four seconds of startup
 * reloads scene 0; later arrivals just log the elapsed time.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EditorStartSceneController : MonoBehaviour
{
    private void Awake()
    {
        if (Application.isEditor)
        {
            if (Time.realtimeSinceStartup < 4)
            {
                SceneManager.LoadScene(0);
            }
            else
                Debug.Log(Time.realtimeSinceStartup);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
