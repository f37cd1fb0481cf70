/*
 * Attaches a copy of a cargo object to a crane or vehicle hook. Grabb instantiates the given
 * object just below the hook and turns the copy into a solid, gravity-driven rigid body on the
 * cargo layer. It then parents the copy to the hook, orients it by its CargoSettings cargo type,
 * and pins it to the hook's Rigidbody with a FollowTarget and a FixedJoint. Only one cargo is held
 * at a time: while objectAttached is set, further calls do nothing.
 */
using UnityEngine;

/// <summary>
/// Класс отвечает за подъем грузов на определенные транспортные средства. Кран/определенные виды машин.
/// Инстанцирует груз, присваивает материал (если необходимо). Возможно следует распределить ответсвенность по 
/// разным классам
/// </summary>
public class HookController : MonoBehaviour
{
    /// <summary>
    /// Within this class it is only reset to false in Start.
    /// </summary>
    public bool correctZone;

    // reference to attached loadings object
    public GameObject objectAttached;

    // reference to loadings object
    public GameObject objectToGrabb;

    [SerializeField]
    private GameObject hook;

    [SerializeField]
    private Material materialWhenGrabb;

    [SerializeField]
    private Material materialWhenGrabbFloor;

    /// <summary>
    /// Layer name that LayerMask.NameToLayer resolves for the attached copy.
    /// </summary>
    [SerializeField]
    private string cargoLayer;

    void Start()
    {
        correctZone = false;
    }

    /// <summary>
    /// The parameter shadows the field of the same name, and only the parameter is read.
    /// </summary>
    public void Grabb(GameObject objectToGrabb)
    {
        if (objectToGrabb != null)
        {
            if (objectAttached == null)
            {
                // The source object stays where it is; the copy starts 0.9 units below the hook in
                // world space, with no rotation.
                objectAttached = Instantiate(objectToGrabb, hook.transform.position - 0.9f * Vector3.up, Quaternion.identity);
                objectAttached.layer = LayerMask.NameToLayer(cargoLayer);
                // The source must have a Collider; the copy's collider is made solid so the cargo
                // collides while it is carried.
                objectAttached.GetComponent<Collider>().isTrigger = false;
                Rigidbody objectRigidBody = objectAttached.GetComponent<Rigidbody>();

                // A Rigidbody is added if absent, so gravity and the joint below can act on the
                // copy.
                if (objectRigidBody == null)
                {
                    objectRigidBody = objectAttached.AddComponent<Rigidbody>();
                }

                objectRigidBody.useGravity = true;
                objectRigidBody.isKinematic = false;
                objectAttached.transform.SetParent(hook.transform);
                // Read from the source object, which must carry a CargoSettings component.
                CargoSettings.CargoType cargoType = objectToGrabb.GetComponent<CargoSettings>().cargoType;

                // Each case rotates and shifts the copy in world space after it is parented.
                // Example: Pile is turned 90 degrees about world X, then moved 2 along world X and
                // -0.18 along world Z, while Panel and PanelVertical copy the source rotation
                // instead. Types with no case keep the spawn pose.
                switch (cargoType)
                {
                    case CargoSettings.CargoType.Pile:
                        // Only Pile, PanelVertical and Floor get a replacement material; the other
                        // types keep their own.
                        objectAttached.GetComponent<MeshRenderer>().material = materialWhenGrabb;
                        objectAttached.transform.Rotate(90f, 0, 0, Space.World);
                        objectAttached.transform.Translate(2f, 0f, -0.18f, Space.World);
                        break;
                    case CargoSettings.CargoType.Panel:
                        objectAttached.transform.rotation = objectToGrabb.transform.rotation;
                        break;
                    case CargoSettings.CargoType.PanelVertical:
                        objectAttached.GetComponent<MeshRenderer>().material = materialWhenGrabb;
                        objectAttached.transform.rotation = objectToGrabb.transform.rotation;
                        objectAttached.transform.Translate(0f, 0.3f, -2f, Space.World);
                        break;
                    case CargoSettings.CargoType.Floor:
                        objectAttached.GetComponent<MeshRenderer>().material = materialWhenGrabbFloor;
                        objectAttached.transform.Rotate(270f, 60, 0, Space.World);
                        objectAttached.transform.Translate(0f, 0f, 0f, Space.World);
                        break;
                    case CargoSettings.CargoType.Tube:
                        objectAttached.transform.Rotate(270f, 0f, 0f, Space.World);
                        objectAttached.transform.Translate(0f, 0f, -1.5f, Space.World);
                        break;
                    case CargoSettings.CargoType.TubeSmall:
                        objectAttached.transform.Rotate(270f, 0f, 0f, Space.World);
                        objectAttached.transform.Translate(0f, 0f, 0f, Space.World);
                        break;
                    case CargoSettings.CargoType.Beam:
                        objectAttached.transform.Rotate(270f, 0f, 0f, Space.World);
                        objectAttached.transform.Translate(0f, 0f, -1.6f, Space.World);
                        break;
                    case CargoSettings.CargoType.Road:
                        objectAttached.transform.Rotate(270f, 0f, 0f, Space.World);
                        objectAttached.transform.Translate(0f, 0f, -0.3f, Space.World);
                        break;
                    case CargoSettings.CargoType.RoadPerpendicular:
                        objectAttached.transform.Rotate(270f, 90f, 0f, Space.World);
                        objectAttached.transform.Translate(0f, 0f, -0.3f, Space.World);
                        break;
                    case CargoSettings.CargoType.BeamPerpendicular:
                        objectAttached.transform.Rotate(270f, 90f, 0f, Space.World);
                        objectAttached.transform.Translate(0f, 0f, -1.6f, Space.World);
                        break;
                    default:
                        break;
                }

                // These are added after the pose is set, so the joint binds the cargo in its final
                // position relative to the hook.
                FollowTarget followTarget = objectAttached.AddComponent<FollowTarget>();
                followTarget.target = hook;
                FixedJoint fixedJoint = objectAttached.AddComponent<FixedJoint>();
                // The hook must have a Rigidbody for the joint to connect to.
                fixedJoint.connectedBody = hook.GetComponent<Rigidbody>();
            }
        }
        else
        {
            // A null argument is only logged, and nothing is attached.
            Debug.Log("No cargo to lift");
        }
    }
}
