/*
 * Plain data components for health, armor and an inventory whose current count is read by slot
 * index. VehicleController only marks an object as a vehicle.
 */
using UnityEngine;

namespace Gameplay
{
    public class Health : MonoBehaviour
    {
        public int hp, maxHp;
    }

    public class Armor : MonoBehaviour
    {
        public int value, maxValue;
    }

    public class Inventory : MonoBehaviour
    {
        public int[] quantities;
        public int currentSlot;

        public int GetCurrentItemQuantity() => quantities[currentSlot];
    }

    public class VehicleController : MonoBehaviour { }
}
