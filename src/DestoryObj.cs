/*
 * Destroys a given object, then unloads assets nothing references any longer.
 */
using UnityEngine;

public class DestoryObj : MonoBehaviour
{
    //使い終わったobj破壊
    public void destoryObj(GameObject t)
    {
        Destroy(t);
        t = null;
        Resources.UnloadUnusedAssets();
    }
}
