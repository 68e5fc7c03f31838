using UnityEngine;

/// <summary>
/// Static wrappers over Unity's Debug log levels, callable without a component instance.
/// </summary>
public class DebugUtils : MonoBehaviour
{
    public static void Log(string value)
    {
        Debug.Log(value);
    }

    public static void LogError(string value)
    {
        Debug.LogError(value);
    }

    public static void LogWarning(string value)
    {
        Debug.LogWarning(value);
    }

    // Use this for initialization
    void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}
}
