/*
 * Makes the Button on this same GameObject non-interactable while DRILL_UNDER_TERRAIN reports
 * true, and interactable again when it reports false. Subscription lasts from Start until
 * OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonSettings : MonoBehaviour
{
    private Button buttonThis;

    private void Start()
    {
        Messenger<bool>.AddListener("DRILL_UNDER_TERRAIN", OnDrillUnderTerrain);

        buttonThis = GetComponent<Button>();
    }

    private void OnDestroy()
    {
        Messenger<bool>.RemoveListener("DRILL_UNDER_TERRAIN", OnDrillUnderTerrain);
    }

    private void OnDrillUnderTerrain(bool underTerrain)
    {
        if (underTerrain)
        {
            buttonThis.interactable = false;
        }
        else
        {
            buttonThis.interactable = true;
        }
    }
}
