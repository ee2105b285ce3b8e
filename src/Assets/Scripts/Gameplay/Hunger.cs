/*
 * Once activated, drains food from 1 toward 0 over secondsToStarve seconds and passes the level to
 * the survival state every frame.
 */
using States;
using UnityEngine;

namespace Gameplay
{
    public class Hunger : MonoBehaviour
    {
        public float secondsToStarve;
        public float food = 1;
        private bool activated;

        public void Activate() => activated = true;

        void Update()
        {
            if (!activated)
                return;
            food = Mathf.Clamp01(food - Time.deltaTime / secondsToStarve);
            FindObjectOfType<SurvivalGameplayState>().SetHungerProgress(food);
        }
    }
}
