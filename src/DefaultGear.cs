/*
 * Resets the gear display to drive whenever the object is enabled or disabled. The D object, image
 * and button are turned on, and the R object, image and button are turned off, so both events
 * leave the same state.
 */
using UnityEngine;
using UnityEngine.UI;

public class DefaultGear : MonoBehaviour
{
    [SerializeField] GameObject gearD;
    [SerializeField] GameObject gearR;
    [SerializeField] Image gearDImage;
    [SerializeField] Image gearRImage;
    [SerializeField] Button gearDButton;
    [SerializeField] Button gearRButton;

    private void OnEnable()
    {
        gearD.SetActive(true);
        gearDImage.enabled = true;
        gearDButton.enabled = true;

        gearR.SetActive(false);       
        gearRButton.enabled = false;
        gearRImage.enabled = false;
    }
    private void OnDisable()
    {
        gearD.SetActive(true);
        gearDImage.enabled = true;
        gearDButton.enabled = true;

        gearR.SetActive(false);
        gearRButton.enabled = false;
        gearRImage.enabled = false;
    }
}
