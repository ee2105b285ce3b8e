/*
 * Keeps the on-screen analog and attack button it is given. SetActive switches this component's
 * updates and the analog object together, so SetAnalog must come first.
 */
using GameUI;
using UnityEngine;

namespace Gameplay
{
    public class SurvivalAnalogInput : MonoBehaviour
    {
        public GameObject analog;
        public HoldButton attackButton;

        public void SetAnalog(GameObject analog, HoldButton attackButton) => (this.analog, this.attackButton) = (analog, attackButton);

        public void SetActive(bool active)
        {
            enabled = active;
            analog.SetActive(active);
        }
    }
}
