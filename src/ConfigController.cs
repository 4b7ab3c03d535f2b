using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Keeps the first instance only; later copies leave _instance unchanged.
/// </summary>
public class ConfigController : MonoBehaviour
{
    public static ConfigController _instance;

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
    }

	// Use this for initialization
	void Start ()
    {
        Init();
    }
    public void Init()
    {

    }
    // Update is called once per frame
    void Update ()
    {
		
	}

}
