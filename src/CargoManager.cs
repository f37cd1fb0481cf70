/*
 * Moves a cargo object to the platform's position and rotation, activating it first if needed; a
 * null cargo is ignored.
 */
using UnityEngine;

public class CargoManager : MonoBehaviour, IManager
{

    [SerializeField] private GameObject platform;
    public void Initialize()
    {
        
    }

    public void Activate(GameObject cargo)
    {
        if (cargo != null)
        {
            if (!cargo.activeSelf)
            {
                cargo.SetActive(true);
            }
            cargo.transform.position = platform.transform.position;
            cargo.transform.rotation = platform.transform.rotation;
            
            
        }
    }
}
