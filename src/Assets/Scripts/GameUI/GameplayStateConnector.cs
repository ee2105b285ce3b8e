/*
 * Holds the gameplay HUD references and turns values into what the HUD shows. Counters appear as
 * value/max text on a child of each animator, the time of day appears as hh:mm, and action buttons
 * are addressed by enum value.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GameUI
{
    public enum GameplayActionButton { ADD_BUTTON, DIG_BUTTON, ATTACK_BUTTON, CHANGE_MOVE_MODE, FALL_BUTTON }

    public class GameplayStateConnector : MonoBehaviour
    {
        public GameObject HUDGO, hungerGO, crosshairDay, crosshairNight, shootingPanel, outOfRange;
        public GameObject popupDay, popupNight, iconSun, iconNight, grenadeIndicator, survivalAnalog;
        public Animator hpAnimator, armorAnimator, arrowsAnimator;
        public Image attackButtonImage, attackButtonCooldown, underwaterOverlay;
        public Button leftWeaponButton, rightWeaponButton, pauseButton, hideUIButton;
        public Button[] actionButtons;
        public CanvasGroup onHitOverlay;
        public Text hungerText, timeText;
        public Sprite tankHpSprite, defaultHpSprite;
        public HoldButton attackButton;

        /// <summary>
        /// Indexes by enum value, so actionButtons must hold one button per GameplayActionButton
        /// member, in enum order.
        /// </summary>
        public void SetButtonVisibility(GameplayActionButton button, bool visible) => actionButtons[(int)button].gameObject.SetActive(visible);
        /// <summary>
        /// Unlike SetButtonVisibility, this leaves the button shown and only changes whether it can
        /// be pressed.
        /// </summary>
        public void SetButtonAvaibility(GameplayActionButton button, bool available) => actionButtons[(int)button].interactable = available;
        public void UpdateHealth(int hp, int max) => ShowValue(hpAnimator, hp, max);
        public void UpdateArmor(int value, int max) => ShowValue(armorAnimator, value, max);
        public void UpdateArrows(int count, int max) => ShowValue(arrowsAnimator, count, max);
        /// <summary>
        /// Reads timeOfDay as a fraction of a day: 0.3 is 7.2 hours, shown as 07:12. Since hh shows
        /// only the hours part, a value of 1 or more drops the whole days.
        /// </summary>
        public void UpdateTime(float timeOfDay) => timeText.text = System.TimeSpan.FromDays(timeOfDay).ToString(@"hh\:mm");
        /// <summary>
        /// Needs a Text on the animator's object or below it, where the first one found gets the
        /// text.
        /// </summary>
        void ShowValue(Animator animator, int value, int max) => animator.GetComponentInChildren<Text>().text = value + "/" + max;
    }
}
