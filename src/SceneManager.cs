using UnityEngine;

public class SceneManager : MonoBehaviour
{

    public static SceneManager instance;
    public GameObject player;

    // Use this for initialization
    void Start()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(instance);
        }

    }

    // Update is called once per frame
    void Update()
    {

    }
}
