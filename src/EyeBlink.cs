/*
 * Keeps a sprite animation blinking: Awake caches the UISpriteAnimation and Start triggers the
 * first blink. Each blink replays the animation from its first frame and schedules the next one 1
 * to 5 seconds later.
 */
using UnityEngine;

/// <summary>
/// 吹き出しの目を瞬きさせるためのもの
/// </summary>
public class EyeBlink : MonoBehaviour
{
    UISpriteAnimation uisaObj;

    void Awake()
    {
        uisaObj = gameObject.GetComponent<UISpriteAnimation>();
    }

    void Start()
    {
        blinkEye();
    }

    //何秒か後にまばたきする
    public void blinkEye()
    {
        uisaObj.enabled = true;
        //まばたきモーションの開始位置に戻して
        uisaObj.ResetToBeginning();
        //再生
        uisaObj.Play();

        const float fMinTime = 1f;
        const float fMaxTime = 5f;
        //２つ浮float型をのなかからランダムな値を返す
        float fTimeSeconds = Random.Range(fMinTime, fMaxTime);
        Invoke("blinkEye", fTimeSeconds);
    }
}
