/*
 * Advances the time of day, a fraction that wraps at 1, by frame time divided by secondsInFullDay.
 */
using UnityEngine;

namespace Gameplay
{
    public class SunController : MonoBehaviour
    {
        public float currentTimeOfDay, dayStartTime, nightStartTime, secondsInFullDay;

        void Update() => currentTimeOfDay = (currentTimeOfDay + Time.deltaTime / secondsInFullDay) % 1;
    }
}
