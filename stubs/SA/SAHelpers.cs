// Stand-in for the native-plugin kit helpers the SA_* scripts use: click buttons, singleton, level loader, bounds.
using UnityEngine;

public class DefaultPreviewButton : MonoBehaviour
{
    protected virtual void OnClick()
    {
    }

    private void OnMouseUpAsButton()
    {
        OnClick();
    }
}

public class SAOnClickAction : MonoBehaviour
{
    protected virtual void OnClick()
    {
    }

    private void Awake()
    {
        UnityEngine.UI.Button button = GetComponent<UnityEngine.UI.Button>();
        if (button != null)
        {
            button.onClick.AddListener(OnClick);
        }
    }

    private void OnMouseUpAsButton()
    {
        OnClick();
    }
}

public class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T s_Instance;

    public static T instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType<T>() ?? new GameObject(typeof(T).Name).AddComponent<T>();
            }
            return s_Instance;
        }
    }
}

public class SALevelLoader : SA_Singleton<SALevelLoader>
{
    public void LoadLevel(string levelName)
    {
        Application.LoadLevel(levelName);
    }
}

public static class PreviewScreenUtil
{
    public static Rect getObjectBounds(GameObject go)
    {
        Vector3 size = go.transform.lossyScale;
        SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
        if (sr != null && sr.sprite != null)
        {
            size.x *= sr.sprite.rect.width / sr.sprite.pixelsPerUnit;
            size.y *= sr.sprite.rect.height / sr.sprite.pixelsPerUnit;
        }
        Camera cam = Camera.main;
        Vector3 min = cam.WorldToScreenPoint(go.transform.position - size * 0.5f);
        Vector3 max = cam.WorldToScreenPoint(go.transform.position + size * 0.5f);
        return new Rect(Mathf.Min(min.x, max.x), Mathf.Min(min.y, max.y), Mathf.Abs(max.x - min.x), Mathf.Abs(max.y - min.y));
    }
}
