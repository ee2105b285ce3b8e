/*
 * Works out day or night from the sun. On the frame where that changes, it switches the survival
 * state's UI and shows the matching popup.
 */
using Common.Managers;
using States;
using static Gameplay.GlobalSettings;

namespace Gameplay
{
    public class SurvivalManager : Manager
    {
        public float survivedTime;
        /// <summary>
        /// Null until the first Update, so the phase at start counts as no change and shows no
        /// popup.
        /// </summary>
        private TimeOfDay? lastTimeOfDay;

        public TimeOfDay SurvivalTimeOfDay()
        {
            var sun = FindObjectOfType<SunController>();
            // Day runs from dayStartTime up to but not including nightStartTime. With 0.25 and
            // 0.75, 0.3 is DAY and 0.75 is NIGHT.
            return sun.dayStartTime <= sun.currentTimeOfDay && sun.currentTimeOfDay < sun.nightStartTime ? TimeOfDay.DAY : TimeOfDay.NIGHT;
        }

        void Update()
        {
            var timeOfDay = SurvivalTimeOfDay();
            if (lastTimeOfDay != null && timeOfDay != lastTimeOfDay)
            {
                var state = FindObjectOfType<SurvivalGameplayState>();
                if (timeOfDay == TimeOfDay.NIGHT)
                {
                    state.SetNightUI();
                    state.ShowNightPopup();
                }
                else
                {
                    state.SetDayUI();
                    state.ShowDayPopup();
                }
            }
            lastTimeOfDay = timeOfDay;
        }
    }
}
