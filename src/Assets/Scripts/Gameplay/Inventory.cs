using UnityEngine;

namespace Gameplay
{
    public class Inventory : MonoBehaviour
    {
        public int[] quantities;
        public int currentSlot;

        public int GetCurrentItemQuantity() => quantities[currentSlot];
    }
}
