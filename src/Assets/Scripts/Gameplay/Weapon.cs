/*
 * Keeps the player's weapons and the index of the current one. Switching wraps around the list and
 * leaves only the chosen weapon's object active. Shooting sets the trigger flag on the current
 * weapon.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Gameplay
{
    public class Weapon : MonoBehaviour
    {
        public bool triggerPressed;
    }

    public class Grenade : MonoBehaviour
    {
        public float radius;
    }

    public class ArmedPlayer : MonoBehaviour
    {
        public List<Weapon> weapons = new();
        public int current;

        public bool HasMoreThan1Weapons() => weapons.Count > 1;
        public void SwitchToNextWeapon() => SwitchTo((current + 1) % weapons.Count);
        /// <summary>
        /// Adding Count first keeps the index from going negative: with current 0 of 2, (0 + 2 - 1)
        /// % 2 = 1. An empty list makes the modulo throw.
        /// </summary>
        public void SwitchToPreviousWeapon() => SwitchTo((current + weapons.Count - 1) % weapons.Count);
        public void OnShootPress(bool pressed) => weapons[current].triggerPressed = pressed;

        void SwitchTo(int index)
        {
            current = index;
            for (var i = 0; i < weapons.Count; i++)
                weapons[i].gameObject.SetActive(i == current);
        }
    }
}
