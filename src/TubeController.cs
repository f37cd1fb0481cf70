/*
 * Handles tube cargo. On entering a trigger with the attach tag it asks for an attachment by
 * broadcast. When the action whose key matches its cargo is done, it locks the cargo and detaches
 * it into the scene root.
 */
using UnityEngine;

public class TubeController : MonoBehaviour {

    public string tagToAttachCargo;

    CargoSettings cargo;


	// Use this for initialization
	void Start ()
    {
        cargo = GetComponent<CargoSettings>();
        Subscribe();
	}

    void OnDestroy()
    {
        Unsubscribe();
    }

    void Subscribe()
    {
        Messenger<string, int>.AddListener("ACTION_DONE", OnActionDone);
    }

    void Unsubscribe()
    {
        Messenger<string, int>.RemoveListener("ACTION_DONE", OnActionDone);
    }

    void OnActionDone(string key, int amount)
    {
        // Acts only while the cargo can still move, so a repeated ACTION_DONE with the same key
        // has no further effect.
        if(key == cargo.key && cargo.canMove)
        {
            cargo.canMove = false;
            transform.SetParent(null);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag(tagToAttachCargo))
        {
            // Sends the tube and the touched transform. The listener, if any, does the actual
            // attaching.
            Messenger<Transform, Transform>.Broadcast("ATTACH_TRY", transform, other.transform, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }
}
