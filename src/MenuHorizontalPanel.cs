using UnityEngine;

/// <summary>
/// No behaviour; it only holds a component slot.
/// </summary>
public class MenuHorizontalPanel : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }
    
}
