/*
 * Toggles the button's image between the drive and non-drive sprites on each click. It changes
 * only the picture.
 */
using UnityEngine;
using UnityEngine.UI;

public class SwitchRegimeButton : MonoBehaviour {

    public Sprite driveRegime;
    public Sprite nondriveRegime;

    Image currentImage;

	public void Start ()
    {
        currentImage = GetComponent<Image>();
	}

    public void Click()
    {
        // Any sprite other than the drive sprite, including an unset one, switches to the drive
        // sprite.
        if (currentImage.sprite == driveRegime)
            currentImage.sprite = nondriveRegime;
        else
            currentImage.sprite = driveRegime;
    }
}
