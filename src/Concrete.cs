/*
 * Fills a concrete volume: each Pour call grows its local y scale by speedPouring per second and
 * shows the object on the first pour. From maxPouring on it stops growing, and the stop flag lets
 * ACTION_DONE go out once. For example, speed 0.5 and max 1 take about two seconds from zero.
 */
using UnityEngine;

public class Concrete : MonoBehaviour
{
    [SerializeField]private string keyFinishPouring;
    [SerializeField]private GameObject concrete;
    [SerializeField] private float speedPouring;
    [SerializeField] private float maxPouring = 1f;
    private bool stop;
    private void Start()
    {
        stop = false;
    }

    public void Pour()
    {
        if (concrete.transform.localScale.y >= maxPouring)
        {
            if (!stop)
            {
                stop = true;
                Messenger<string, int>.Broadcast("ACTION_DONE", keyFinishPouring, 1, MessengerMode.DONT_REQUIRE_LISTENER);
            }
            return;
        }
        if (!concrete.activeSelf)
        {
            concrete.SetActive(true);
        }
        concrete.transform.localScale += new Vector3(0, speedPouring * Time.deltaTime, 0);
    }
}
