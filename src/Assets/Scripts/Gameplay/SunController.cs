using UnityEngine;

namespace Gameplay
{
    public class SunController : MonoBehaviour
    {
        public float currentTimeOfDay;
        public float dayStartTime;
        public float nightStartTime;
        public float secondsInFullDay;

        void Update() => currentTimeOfDay = (currentTimeOfDay + Time.deltaTime / secondsInFullDay) % 1;
    }
}
