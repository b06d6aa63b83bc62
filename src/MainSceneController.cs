using UnityEngine;

public class MainSceneController : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // The ad component is set up only once this scene starts.
        Admob.singleton.DelayInit();
    }

    void FixedUpdate()
    {

    }

    void OnPostRender()
    {

    }
}
