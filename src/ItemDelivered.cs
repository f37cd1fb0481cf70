/*
 * Delivery point. When an object with itemTag enters while this object's collider is a trigger, it
 * adds 1 to mission progress, destroys the delivered object, optionally deactivates itself and
 * optionally applies a new material.
 */
using UnityEngine;
/// <summary>
/// Класс, отвечающий за доставку груза, вызывает триггер Change Mission Progress.
/// </summary>
public class ItemDelivered : MonoBehaviour
{
    [SerializeField]
    private string itemTag;
    [SerializeField]
    private bool selfDectruction;
    [SerializeField]
    private bool changeMaterial;
    void OnTriggerEnter(Collider other)
    {
        // If this collider's isTrigger is off, entries are no longer counted as deliveries.
        if (other.CompareTag(itemTag) && gameObject.GetComponent<Collider>().isTrigger)
        {
            Managers.Missions.ChangeMissionProgress(1);
            Destroy(other.gameObject);
            gameObject.SetActive(!selfDectruction);

            if (changeMaterial)
            {
                ChangeMaterial materialChanger = GetComponent<ChangeMaterial>();
                if (materialChanger != null)
                {
                    materialChanger.ApllyNewMaterail();
                }
            }
        }
    }
}
