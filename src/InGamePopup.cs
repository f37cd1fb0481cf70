/*
 * Shows floating text at a world point; the text rises, faces the main camera and fades out. It
 * then goes back to the MonoPull pool under the Popup key.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

public class InGamePopup : MonoBehaviour
{

    public TextMesh text = null;
    public float TTL, speed;
    public float fade_time = 1f;

    private Color color;
    private float special_ttl;

    public void Show(Vector3 point, Color col, string val, float ttl = 0)
    {
        gameObject.SetActive(true);
        transform.position = point;
        text.color = col;
        text.text = val;
        color = col;
        // A ttl of 0 means the default TTL is used.
        special_ttl = ttl == 0 ? TTL : ttl;
        StartCoroutine("cr_Flash");
        text.GetComponent<Renderer>().sortingOrder = 10;
    }


    IEnumerator cr_Flash()
    {
        float t = 0f;
        Color col = color;

        while (t < special_ttl)
        {
            yield return null;
            transform.LookAt(Camera.main.transform);
            // Keeps only the yaw and turns it half round from the camera-facing direction, so the
            // text stays upright.
            transform.rotation = Quaternion.Euler(0, transform.eulerAngles.y + 180, 0);

            t += Time.deltaTime;
            transform.Translate(0, speed * Time.deltaTime, 0);
            // Alpha stays 1 until the last fade_time seconds and then falls linearly. For example,
            // with a TTL of 3 and fade_time of 1, alpha at t = 2.5 is 0.5.
            col.a = t < special_ttl - fade_time ? 1 : (special_ttl - t) / fade_time;
            text.color = col;
        }

        MonoPull.Instance.Return(gameObject, "Popup");
    }
}
