using UnityEngine;

public class StartAppBackPlugin : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // When the ad overlay does not consume the back key, the quit dialog is shown.
            if (!StartApp.StartAppWrapper.onBackPressed(gameObject.name))
            {
                exit();
            }
        }
    }

    void exit()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.hatred.regret.Ryze");
        jc.CallStatic("oQuitDialog");
    }

}
