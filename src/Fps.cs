/*
 * Caps the frame rate at 60 and shows an FPS reading on the attached Text. The reading is
 * refreshed every 0.5 s from a single frame's delta time; for example, 0.02 s gives 50.
 */
using UnityEngine;

public class Fps : MonoBehaviour
{

    float time;
    UnityEngine.UI.Text UI;

    void Awake()
    {
        // Cap the frame rate at 60  
        Application.targetFrameRate = 60;
    }
    void Start()
    {
        UI = GetComponent<UnityEngine.UI.Text>();
    }
    float FPS;
    // Use this for update  
    void Update()
    {
        if (Time.time > time)
        {
            FPS = 1.0f / Time.deltaTime;
            time = Time.time + 0.5f;
        }
    }

    void OnGUI()
    {
        int FPSR = Mathf.FloorToInt(FPS);
        string FPSX = string.Format("{0000}", FPSR);
        UI.text = " FPS : " + FPSX;
    }
}
