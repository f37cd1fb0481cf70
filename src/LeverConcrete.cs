using UnityEngine;
using UnityEngine.UI;

public class LeverConcrete : MonoBehaviour
{
    [SerializeField]
    private float leverValueCurrent;

    [SerializeField]
    private Scrollbar lever;
 
    [SerializeField]
    private bool firstPush;

    void Start()
    {
        lever = GetComponent<Scrollbar>();
        lever.value = 1.0f;
        leverValueCurrent = lever.value;
        firstPush = true;
    }

    /// <summary>
    /// Acts only on frames where the value differs from the last recorded one. The lever starts at
    /// 1. A change that lands below 0.5 while armed fires the event once and disarms; a change to
    /// 0.5 or above re-arms.
    /// </summary>
    void Update()
    {
        float result = lever.value;
        if (result == leverValueCurrent)
        {
            return;
        }
        else if (lever.value < 0.5f && firstPush)
        {
            Messenger<bool>.Broadcast("CONCRETE_LEVER_CLICKED",true,MessengerMode.DONT_REQUIRE_LISTENER);
            firstPush = false;
            leverValueCurrent = result;
        }
        else 
        {
            firstPush = result >= 0.5f;
            leverValueCurrent = result;
        }
    }
}
