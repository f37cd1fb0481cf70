using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
/// <summary>
/// Класс, который позволяет управлять краном. Скрипт прикреплен к слайдерам управления краном.
/// Обьявлены 4 класса Scrollbar, которыми перемещаешь определенную шестеренку.
/// </summary>
public class ManipulatorScrollbar : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// 0.5 is the centred rest position. value follows the scrollbar only while it is pressed.
    /// </summary>
    public bool pressed;
    public float value = 0.5f;
    void Awake()
    {
        GetComponent<Scrollbar>().value = 0.5f;
        value = 0.5f;
        pressed = false;
    }

    void Update()
    {
        if (pressed == true)
        {
            value = GetComponent<Scrollbar>().value;
        }

    }

    public void OnPointerDown(PointerEventData eventData)
    {
        pressed = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        pressed = false;
        // On release the scrollbar springs back to 0.5.
        GetComponent<Scrollbar>().value = 0.5f;
    }

    void OnDisable()
    {
        pressed = false;
        GetComponent<Scrollbar>().value = 0.5f;
    }

}
