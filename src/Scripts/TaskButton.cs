using UnityEngine;

public class TaskButton : MonoBehaviour
{

    public Window window;

    private void Start()
    {


    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Only reactivates the GameObject. A window hidden through CanvasGroup alpha stays invisible.
    /// </summary>
    public void ReopenWindow()
    {
        window.gameObject.SetActive(true);
    }
}
