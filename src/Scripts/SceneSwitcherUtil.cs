/*
 * Loads the scene named targetScene whenever the M key goes down, polling the current keyboard
 * every frame.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

public class SceneSwitcherUtil : MonoBehaviour
{
    public string targetScene = "TestMap1";

    void Update()
    {
        if (Keyboard.current.mKey.wasPressedThisFrame)
        {
            SwitchScene();
        }
    }

    void SwitchScene()
    {
        SceneManager.LoadScene(targetScene);
    }
}
