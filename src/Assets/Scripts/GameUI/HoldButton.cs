/*
 * Tracks whether a pointer is held on the button: pressed turns true on press and false on
 * release.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace GameUI
{
    public class HoldButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public bool pressed;

        public void OnPointerDown(PointerEventData eventData) => pressed = true;
        public void OnPointerUp(PointerEventData eventData) => pressed = false;
    }
}
