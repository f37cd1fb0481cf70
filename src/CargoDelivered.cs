/*
 * Reports every object with CargoSettings that enters this trigger as one ACTION_DONE under its
 * key. It destroys the object only when destroyCargo is set and the key equals keyToDestroy;
 * re-entering reports again.
 */
using UnityEngine;

public class CargoDelivered : MonoBehaviour
{
    public string keyToDestroy;
    public bool destroyCargo = true;
    void OnTriggerEnter(Collider other)
    {
        CargoSettings cargoSettings =other.GetComponent<CargoSettings>();
        if (cargoSettings == null)
        {
            return;
        }else
        {
            Messenger<string, int>.Broadcast("ACTION_DONE", cargoSettings.key, 1, MessengerMode.DONT_REQUIRE_LISTENER);
            if (destroyCargo)
            {
                if (keyToDestroy == cargoSettings.key)
                Destroy (other.gameObject);
            }
        }
            
    }
    
}
