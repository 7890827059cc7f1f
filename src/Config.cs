using UnityEngine;
using System.Globalization;
using Ini;

/// <summary>
/// Game tuning values read from the INI text asset m_ConfigFile in Resources. The first Config
/// loaded keeps Instance and survives scene loads; later copies remove themselves.
/// </summary>
public class Config : MonoBehaviour
{
    public delegate void ConfigUpdated();

    /// <summary>
    /// Raised once the values are loaded, from Start so every listener's Awake has run.
    /// </summary>
    public static event ConfigUpdated OnConfigUpdated;

    public static Config Instance = null;

    public string m_ConfigFile = "Config";

    private IniFile m_Ini;

    void Awake()
    {
        if (Instance != null)
        {
            Destroy(this);
            return;
        }

        Instance = this;
        // Only root objects outlive a scene load.
        transform.parent = null;
        DontDestroyOnLoad(gameObject);
        Load();
    }

    void Start()
    {
        if (OnConfigUpdated != null)
            OnConfigUpdated();
    }

    void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
    }

    public void Load()
    {
        TextAsset file = (TextAsset)Resources.Load(m_ConfigFile);
        m_Ini = new IniFile(file.text);
    }

    public string GetValue(string section, string key)
    {
        return m_Ini.IniReadValue(section, key);
    }

    /// <summary>
    /// A missing or unreadable value gives 0.
    /// </summary>
    public float GetFloatValue(string section, string key)
    {
        float value;
        float.TryParse(GetValue(section, key), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        return value;
    }

    public int GetIntValue(string section, string key)
    {
        int value;
        int.TryParse(GetValue(section, key), NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
        return value;
    }
}
