/*
 * When this component starts, it loads the scene named in the shared AppManager instance.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadManager : MonoBehaviour
{
    private void Awake()
    {
        
    }
    void Start()
    {
        SceneManager.LoadScene(AppManager.instance.strLoadScene);       
    }
}
