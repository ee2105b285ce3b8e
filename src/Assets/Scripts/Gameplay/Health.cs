using UnityEngine;

namespace Gameplay
{
    public class Health : MonoBehaviour
    {
        public int hp;
        public int maxHp;
    }

    public class Armor : MonoBehaviour
    {
        public int value;
        public int maxValue;
    }

    public class VehicleController : MonoBehaviour { }
}
