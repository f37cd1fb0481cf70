/*
 * Tracks the active vehicle and whether it is in the Drive or NonDrive state. Activate enables the
 * vehicle returned by Managers.Game and picks the starting state from its type. ChangeDriveRegime
 * and Audio switch that vehicle's "All Audio Sources" child. StopPlayer holds the vehicle still
 * for a given time.
 */
using UnityEngine;
using System.Collections;

public class PlayerManager : MonoBehaviour, IManager
{
    public enum PlayerState
    {
        Drive,
        NonDrive
    }
    /// <summary>
    /// Set in Awake; if several instances exist, the last one to wake overwrites it.
    /// </summary>
    public static PlayerManager instance;

    public VehicleType currentType { get; private set; }

    public PlayerState driveRegime { get; private set; }

    public GameObject player;

	void Awake () {
        instance = this;
    }

     public void Initialize()
    {
       
    }

    public void Activate(VehicleType vehicleType)
    {
        player = Managers.Game.FindVehicle(vehicleType);
        if (!player.activeSelf)
        {
            player.SetActive(true);
        }        
        currentType = vehicleType;
        // ConcretePump and CraneTower start in Drive; every other type starts in NonDrive.
        if (currentType == VehicleType.ConcretePump ||
            currentType == VehicleType.CraneTower)
        {
            ChangeDriveRegime(PlayerState.Drive);
        } else
        {
            ChangeDriveRegime(PlayerState.NonDrive);
        }
    }

    public void ChangeDriveRegime (PlayerState state)
    {
        // The state is stored before the audio lookup, so it changes even when the vehicle has no
        // audio child.
        driveRegime = state;
        Transform rccAudios = FindRCCAudio();
        if (rccAudios == null)
        {
            return;
        }
        if (driveRegime == PlayerState.Drive)
        {
            rccAudios.gameObject.SetActive(true);
        } else
        {
            rccAudios.gameObject.SetActive(false);
        }
    }

    private Transform FindRCCAudio()
    {
        return player.transform.FindChild("All Audio Sources");
    }

    public void Audio(bool enable)
    {
        Transform rccAudios = FindRCCAudio();
        if (rccAudios == null)
        {
            return;
        }
        rccAudios.gameObject.SetActive(enable);        
    }

    public void StopPlayer(float time)
    {
        StartCoroutine(Stop(time));
    }

    /// <summary>
    /// Zeroes velocity in 0.02 s steps until time is used up; e.g. time 1 gives about 50 passes.
    /// Each wait lasts at least 0.02 s, so the hold can run longer than time.
    /// </summary>
    IEnumerator Stop(float time)
    {
        var duration = 0.02f;
        var timerTime = time;

        Rigidbody rigid = player.GetComponent<Rigidbody>();
        if (rigid != null)
        {
            while (timerTime > 0f)
            {
                timerTime -= duration;
                rigid.velocity = Vector3.zero;
                yield return new WaitForSeconds(duration);
            }
        }
    }

    public float CalculateVelocity()
    {
        Rigidbody playerRigid = player.GetComponent<Rigidbody>();
        if (playerRigid != null)
        {
            // Returns a magnitude, so direction is lost; the result is 0 without a Rigidbody.
            return playerRigid.velocity.magnitude;
        }
        return 0f;
    }
}
