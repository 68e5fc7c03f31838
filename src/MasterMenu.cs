using UnityEngine;

/// <summary>
/// No behaviour; it only holds a component slot.
/// </summary>
public class MasterMenu : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
