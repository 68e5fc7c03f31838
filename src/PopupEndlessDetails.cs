using UnityEngine;

/// <summary>
/// No behaviour yet; it only holds a component slot.
/// </summary>
public class PopupEndlessDetails : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    
}
