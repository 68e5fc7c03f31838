/*
 * Applies the player's chosen store materials on Start: for helmet, clothes, bat and guards it
 * asks the DataController singleton for the material at the inspector-set index and puts it on the
 * matching object's Renderer, keeping the existing material whenever the lookup returns null.
 */
using UnityEngine;

public class CustomSkinLoader : MonoBehaviour
{

    [SerializeField]
    int helmetIndex;
    [SerializeField]
    int clothIndex;
    [SerializeField]
    int guardIndex;
    [SerializeField]
    int batIndex;
    [SerializeField]
    GameObject helmet;
    [SerializeField]
    GameObject player;
    [SerializeField]
    GameObject protections;
    [SerializeField]
    GameObject bat;

    // Use this for initialization
    void Start()
    {
        // All four lookups run before any assignment, and each target object needs a Renderer
        // component, since a null from GetComponent would make the assignment throw.
        Material helmetmaterial =  SingleTon<DataController>.Instance.GetMaterial(STORE_CATEGORY.HELMET, helmetIndex);
        Material clothmaterial = SingleTon<DataController>.Instance.GetMaterial(STORE_CATEGORY.CLOTHES, clothIndex);
        Material batmaterial = SingleTon<DataController>.Instance.GetMaterial(STORE_CATEGORY.BAT, batIndex);
        Material gardmaterial = SingleTon<DataController>.Instance.GetMaterial(STORE_CATEGORY.GUARDS, guardIndex);

        if (helmetmaterial != null)
        {
            helmet.GetComponent<Renderer>().material = helmetmaterial;
        }

        if (clothmaterial != null)
        {
            player.GetComponent<Renderer>().material = clothmaterial;
        }

        if (batmaterial != null)
        {
            bat.GetComponent<Renderer>().material = batmaterial;
        }

        if (gardmaterial != null)
        {
            protections.GetComponent<Renderer>().material = gardmaterial;
        }
    }
}
