// Stand-in for NGUI (a paid asset): the widgets, containers and helpers the scripts call. The art
// (atlases, textures, fonts) lives in the engine's files, so a widget only keeps its values.
using System.Collections.Generic;
using UnityEngine;

// Abstract, so that asking a placeholder for one adds no bare widget.
public abstract class UIWidget : MonoBehaviour
{
    public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);

    public int depth { get; set; }
}

public abstract class UIBasicSprite : UIWidget
{
    float fill = 1f;

    // Kept within 0..1, as the scripts add and subtract from it freely.
    public float fillAmount
    {
        get { return fill; }
        set { fill = value < 0f ? 0f : (value > 1f ? 1f : value); }
    }
}

public class UISprite : UIBasicSprite
{
    public UIAtlas atlas { get; set; }

    // Kept in a serialized field, as a prefab's sprite is, so a copy of the prefab shows it too.
    [SerializeField] string mSpriteName;
    public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
}

public class UILabel : UIWidget
{
    public string text { get; set; }
}

public class UITexture : UIBasicSprite
{
    public Texture mainTexture { get; set; }

    // The widget's size is not kept, so there is nothing to fit to the texture.
    public void MakePixelPerfect()
    {
    }
}

public class UIAtlas : MonoBehaviour
{
}

public class UIGrid : MonoBehaviour
{
    // The child transforms, in order.
    public List<Transform> GetChildList()
    {
        return new List<Transform>(transform.children);
    }

    // Layout is not shown, so there is nothing to place.
    public void Reposition()
    {
    }
}

public class UICenterOnChild : MonoBehaviour
{
    // Scrolling is not shown, so there is nothing to move.
    public void CenterOn(Transform target)
    {
    }
}

public class UIScrollView : MonoBehaviour
{
    // Scrolling is not shown, so there is nothing to move.
    public void ResetPosition()
    {
    }
}

public class UISpriteAnimation : MonoBehaviour
{
    public string namePrefix { get; set; }

    // The frames are sprites of the atlas, which the engine's files hold, so there are none to step.
    public void ResetToBeginning()
    {
    }

    public void Play()
    {
    }
}

public class UIButtonColor : MonoBehaviour
{
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null) listener = go.AddComponent<UIEventListener>();
        return listener;
    }

    void OnClick()
    {
        if (onClick != null) onClick(gameObject);
    }
}

public static class NGUITools
{
    // A copy of the prefab under the parent, at the parent's origin, unscaled.
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = (GameObject)Object.Instantiate(prefab);
        go.transform.parent = parent.transform;
        go.transform.localPosition = new Vector3(0f, 0f, 0f);
        go.transform.localScale = Vector3.one;
        return go;
    }

    public static void Destroy(Object obj)
    {
        Object.Destroy(obj);
    }

    // Both ends included.
    public static int RandomRange(int min, int max)
    {
        return Random.Range(min, max + 1);
    }
}
