/*
 * Runs the survival-mode HUD on top of the base gameplay state. Each frame it finds the player if
 * needed, using the Health component above the main camera, and passes the attack button state to
 * the player's weapon. Every half second it refreshes health, armor, arrows and the clock, and
 * adds sun progress to the survived time. Day/night calls swap crosshairs, icons, the shooting
 * panel and the analog stick. DisableWeaponsIfDay hides weapon controls in daytime and runs again
 * after start, pause, unfreeze and SetDayUI. Popups, the hit flash and the out-of-range text are
 * timed with Time.time or a coroutine.
 */
using Common.Managers;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Uniblocks;
using Common.Managers.States.UI;
using Common.Behaviours;
using Common.Managers.States;
using Common.Crosspromo;
using Common.Utils;
using Gameplay;
using GameUI;
 
namespace States
{
    public class SurvivalGameplayState : GameplayState
    {
        #region Private fields
 
        /// <summary>
        /// Seconds between HUD refreshes; survived time is also accumulated only at this interval.
        /// </summary>
        private const float UI_UPDATE_INTERVAL = 0.5f;
        /// <summary>
        /// Length of the hit-overlay fade; ShowOutOfRangeEx also uses it as the hold time before
        /// its text fades.
        /// </summary>
        private const float ON_HIT_FLASH_DURATION = 0.3f;
        /// <summary>
        /// Delay after StartState before UpdateState may open the tutorial.
        /// </summary>
        private const float TUTORIAL_AFTER_TIME = 2f;
 
        private GameObject player;
        private Weapon weapon;
        private Health health;
        private Armor armor;
        private Inventory inventory;
        private SurvivalAnalogInput playerAnalog;
        private float nextUIUpdate;
        /// <summary>
        /// Sun time at the last HUD refresh; the positive difference from it is added to survived
        /// time.
        /// </summary>
        private float previousDayProgress;
        /// <summary>
        /// Deadline checked by UpdateTime; both popups are hidden after it passes.
        /// </summary>
        private float popupDisableTime;
        private float onHitFlashStartTime;
        /// <summary>
        /// Starts true in StartState, so the tutorial cannot open until TryToGetPlayer recomputes
        /// it from the saved survived time.
        /// </summary>
        private bool hasShownTutorial;
        private float tutorialTime;
        private bool hasShownDayPopup;
        private bool hasShownNightPopup;
        private Sprite defaultShootButtonSprite;
 
        #endregion
 
        /// <summary>
        /// Read in StartState to show the hunger widget and in TryToGetPlayer to activate the
        /// player's Hunger.
        /// </summary>
        public bool hungerActivated;
        /// <summary>
        /// Controls both the arrows widget and whether UpdateHUD refreshes the inventory count.
        /// </summary>
        public bool arrowsActivated;
 
        #region Private & public methods
 
        public GameplayStateConnector GetConnector()
        {
            return connector;
        }
 
        public override void StartState(StartParameter parameter)
        {
            base.StartState(parameter);
            // Keeps the scene's original sprite so SetDefaultShootButtonSprite can restore it
            // after SetShootButtonSprite.
            defaultShootButtonSprite = connector.attackButtonImage.sprite;
            
            // All three flags start true, so no tutorial or long popup fires before a player is
            // found; TryToGetPlayer then sets them from survivedTime.
            hasShownTutorial = true;
            hasShownDayPopup = true;
            hasShownNightPopup = true;
 
            connector.HUDGO.SetActive(true);
            connector.hungerGO.SetActive(hungerActivated);
            connector.arrowsAnimator.gameObject.SetActive(arrowsActivated);
            connector.armorAnimator.gameObject.SetActive(false);
 
            EnableMoveModeChange(false);
 
            GlobalSettings.mode = GlobalSettings.MovingMode.WALKING;
 
            // The tutorial check in UpdateState compares against this absolute time.
            tutorialTime = Time.time + TUTORIAL_AFTER_TIME;
 
            connector.leftWeaponButton.onClick.AddListener(OnLeftWeapon);
            connector.rightWeaponButton.onClick.AddListener(OnRightWeapon);
            DisableWeaponsIfDay();
        }

        public void SetCrosshairSprite (Sprite sprite)
        {
            var image = connector.crosshairNight.GetComponentInChildren<Image>();
            image.sprite = sprite;
            // Resizes the image to the texture's pixel size; a null sprite clears the image and
            // keeps the old size.
            if (sprite != null)
                image.rectTransform.sizeDelta = new Vector2(sprite.texture.width, sprite.texture.height);
        }

        public void SetShootButtonSprite (Sprite sprite)
        {
            // A null sprite is ignored and the current one stays.
            if (sprite == null)
                return;
            connector.attackButtonImage.sprite = sprite;
        }

        public void SetDefaultShootButtonSprite ()
        {
            if (defaultShootButtonSprite != null)
                connector.attackButtonImage.sprite = defaultShootButtonSprite;
        }
        
        public void ShowGrenadeIndicator(Transform grenade)
        {
            var indicator = Instantiate(connector.grenadeIndicator);
            // Passing true keeps the prefab's world position while it moves under the canvas.
            indicator.transform.SetParent(Manager.Get<CanvasManager>().canvas.transform, true);

            var controller = indicator.GetComponent<GrenadeIndicatorController>();
            // Expects the player to be found already and the grenade to carry a Grenade component
            // for its radius.
            controller.Initialize(player.transform, grenade, grenade.GetComponent<Grenade>().radius);
        }

        public void UpdateLeftRightButtonAvaibility()
        {
            if (player == null)
                return;

            var armedPlayer = player.GetComponent<ArmedPlayer>();
            if (armedPlayer)
            {
                // Both arrows show only with more than one weapon; without ArmedPlayer the buttons
                // keep their current state.
                var isAvaible = armedPlayer.HasMoreThan1Weapons();
                connector.leftWeaponButton.gameObject.SetActive(isAvaible);
                connector.rightWeaponButton.gameObject.SetActive(isAvaible);
            }
        }

        void OnLeftWeapon ()
        {
            var armedPlayer = player.GetComponent<ArmedPlayer>();
            if (armedPlayer)
            {
                armedPlayer.SwitchToPreviousWeapon();
            }
        }

        void OnRightWeapon ()
        {
            var armedPlayer = player.GetComponent<ArmedPlayer>();
            if (armedPlayer)
            {
                armedPlayer.SwitchToNextWeapon();
            }
        }

        protected override void ShowCrosspromo()
        {
            Manager.Get<CrosspromoManager>().TryToShowIconAt(
                Manager.Get<CanvasManager>().canvas,
                this,
                new Vector2(1.0f, 0.5f));
        }
 
        public void OnHitOverlay(float angle)
        {
            // Turns the child named "Rotate" about the z axis to point toward the hit;
            // UpdateOnHitFlash then fades alpha from 0.75.
            connector.onHitOverlay.transform.FindChild("Rotate").eulerAngles = Vector3.forward * angle;
            connector.onHitOverlay.alpha = 0.75f;
            onHitFlashStartTime = Time.time;
        }
 
        public void SetHungerProgress(float progress)
        {
            connector.hungerGO.SetActive(true);
            // The "00" format pads to two digits: 0.05 gives "05/100", 0.5 gives "50/100", 1.0
            // gives "100/100".
            connector.hungerText.text = (progress * 100).ToString("00") + "/100";
        }
 
        public void CombatUI()
        {
            connector.SetButtonVisibility(GameplayActionButton.ADD_BUTTON, false);
            connector.SetButtonVisibility(GameplayActionButton.DIG_BUTTON, false);
 
            connector.SetButtonAvaibility(GameplayActionButton.ATTACK_BUTTON, true);
        }
 
        public void ExplorationUI()
        {
            connector.SetButtonVisibility(GameplayActionButton.ADD_BUTTON, true);
            connector.SetButtonVisibility(GameplayActionButton.DIG_BUTTON, true);
 
            connector.SetButtonAvaibility(GameplayActionButton.ATTACK_BUTTON, false);
        }
 
        public override void UpdateState()
        {
            base.UpdateState();

            // This opens only when TryToGetPlayer found zero survived time. ShowTutorial sets that
            // time above zero, and the world is saved right away.
            if (!hasShownTutorial && Time.time > tutorialTime)
            {
                ShowTutorial();
                Engine.SaveWorldInstant();
            }

            UpdateDayProgress();
            UpdateOnHitFlash();

            // In developer mode this runs every frame and also shows the fall button.
            if (DeveloperModeBehaviour.Instance.isDeveloper)
            {
                EnableMoveModeChange(true, true);
            }
        }

        void UpdateDayProgress()
        {
            // Short-circuit: the player search runs only while no player is stored.
            if (player != null || TryToGetPlayer())
            {
                UpdateWeapon();

                if (Time.time > nextUIUpdate)
                {
                    UpdateHUD();
                    nextUIUpdate = Time.time + UI_UPDATE_INTERVAL;

                    // Update survived time
                    var diff = sunController.currentTimeOfDay - previousDayProgress;
                    // Only forward movement counts. From 0.30 to 0.32, 0.02 is added. If the value
                    // drops, for example from 0.95 to 0.02, nothing is added, but the baseline is
                    // still reset.
                    if (diff > 0)
                    {
                        Manager.Get<SurvivalManager>().survivedTime += diff;
                    }
                    previousDayProgress = sunController.currentTimeOfDay;
                }
            }
        }

        void UpdateOnHitFlash ()
        {
            // The extra 0.1 s lets the eased fade run past its nominal end before alpha is forced
            // to 0. For example, 0.15 s after a hit the ease input is 0.5.
            if (Time.time < onHitFlashStartTime + ON_HIT_FLASH_DURATION + 0.1f)
            {
                var value = Easing.Ease(EaseType.InOutBounce, 0.75f, 0, (Time.time - onHitFlashStartTime) / ON_HIT_FLASH_DURATION);
                connector.onHitOverlay.alpha = value;
            }
            else
            {
                connector.onHitOverlay.alpha = 0;
            }
        }
 
        public override void EnableMoveModeChange(bool enable, bool fallButtonEnable = false)
        {
            // The enable argument is not read; the move-mode button depends only on developer
            // mode.
            if (DeveloperModeBehaviour.Instance.isDeveloper)
            {
                connector.SetButtonVisibility(GameplayActionButton.CHANGE_MOVE_MODE, true);
            }
            else
            {
                connector.SetButtonVisibility(GameplayActionButton.CHANGE_MOVE_MODE, false);
            }
 
            connector.SetButtonVisibility(GameplayActionButton.FALL_BUTTON, fallButtonEnable);
        }
 
        protected override void OnPause()
        {
            // Saving from the pause menu is refused at night; time and move-mode options open only
            // for developers.
            var isNight = Manager.Get<SurvivalManager>().SurvivalTimeOfDay() == GlobalSettings.TimeOfDay.NIGHT;
            Manager.Get<StateMachineManager>().PushState<PauseState>(new PauseStateStartParameter()
            {
                canSave = !isNight,
                allowTimeChange = DeveloperModeBehaviour.Instance.isDeveloper,
                allowMoveModeChange = DeveloperModeBehaviour.Instance.isDeveloper,
                categoryToOpen = null
            });
            // Runs after the pause state is pushed, so daytime still hides weapon controls.
            DisableWeaponsIfDay();
        }

        void ShowTutorial()
        {
            // A value above zero makes later TryToGetPlayer calls treat the tutorial and first
            // night popup as already shown.
            Manager.Get<SurvivalManager>().survivedTime = 0.01f;

            hasShownTutorial = true;
            Manager.Get<StateMachineManager>().PushState<TutorialState>(null);
        }
        
        bool TryToGetPlayer()
        {
            // Any missing piece throws NullReferenceException: no main camera, no Health parent,
            // no SurvivalAnalogInput, or no Hunger child when hunger is on. The exception is
            // caught, false is returned, and the search runs again next frame.
            try
            {
                player = Camera.main.transform.GetComponentInParent<Health>().gameObject;

                health = player.GetComponent<Health>();
                inventory = player.GetComponent<Inventory>();
                playerAnalog = player.GetComponent<SurvivalAnalogInput>();
                // Hands the HUD analog stick and attack button to the player's input component.
                playerAnalog.SetAnalog(connector.survivalAnalog, connector.attackButton);
                previousDayProgress = sunController.currentTimeOfDay;

                // The day popup shows its longer 3-second version only until survived time passes
                // dayStartTime.
                hasShownDayPopup = Manager.Get<SurvivalManager>().survivedTime > sunController.dayStartTime;
                hasShownTutorial = hasShownNightPopup = Manager.Get<SurvivalManager>().survivedTime > 0;

                if (hungerActivated)
                {
                    player.GetComponentInChildren<Hunger>().Activate();
                }

                UpdateLeftRightButtonAvaibility();
                return true;
            }
            catch (System.NullReferenceException)
            {
                return false;
            }
        }

        void UpdateWeapon()
        {
            // Sends the pressed state every frame and expects an ArmedPlayer on the player.
            player.GetComponent<ArmedPlayer>().OnShootPress(connector.attackButton.pressed);
        }
 
        public void EnteredVehicle(VehicleController vehicle)
        {
            // While the player is inside, health bars read the vehicle's Health; ExitVehicle
            // switches back to the player's.
            health = vehicle.GetComponentInParent<Health>();
 
            connector.hpAnimator.GetComponentInChildren<Image>().sprite = connector.tankHpSprite;
        }
 
        public void ExitVehicle()
        {
            health = player.GetComponent<Health>();
 
            connector.hpAnimator.GetComponentInChildren<Image>().sprite = connector.defaultHpSprite;
        }
 
        public void ShowBulletsAmount(int current, int max)
        {
            // The fill grows as ammo is spent: 3 of 10 bullets left gives 0.7.
            var progress = 1f - (float)current / max;
            connector.attackButtonCooldown.fillAmount = progress;
            connector.attackButtonCooldown.color = new Color(0.13f, 0.13f, 0.13f, 0.4f);
        }

        public void ShowReloadCooldown(float progress)
        {
            // Alpha eases from 0.4 to 0.8 over the first 10% of progress, then stays at 0.8. At
            // progress 0.05 the ease input is 0.5. The fill shrinks to 0 as the reload completes.
            var alpha = Easing.Ease(EaseType.OutBack, 0.4f, 0.8f, Mathf.Clamp(progress / 0.1f, 0, 1));
            connector.attackButtonCooldown.color = new Color(0.13f, 0.13f, 0.13f, alpha);
            connector.attackButtonCooldown.fillAmount = 1 - progress;
        }
 
        private void UpdateHUD()
        {
            UpdateHealth();
            if (arrowsActivated)
            {
                UpdateInventoryItem();
            }
            UpdateTime();
        }
 
        private void UpdateHealth()
        {
            if (health != null)
            {
                connector.UpdateHealth(health.hp, health.maxHp);
                // Looked up on the player at each refresh; this local hides the armor field. If
                // the component is missing, the armor widget is hidden.
                var armor = player.GetComponent<Armor>();
                connector.armorAnimator.gameObject.SetActive(armor != null);
                if (armor != null)
                {
                    connector.UpdateArmor(armor.value, armor.maxValue);
                }
            }
        }
 
        private void UpdateInventoryItem()
        {
            if (inventory != null)
            {
                // 64 is passed as the maximum shown beside the current item's quantity.
                connector.UpdateArrows(inventory.GetCurrentItemQuantity(), 64);
            }
        }
 
        private void UpdateTime()
        {
            connector.UpdateTime(sunController.currentTimeOfDay);

            // The check runs only at HUD refreshes, so popups can stay up to 0.5 s past the
            // deadline.
            if (Time.time > popupDisableTime)
            {
                connector.popupDay.SetActive(false);
                connector.popupNight.SetActive(false);
            }
        }
 
        public void ShowNightPopup()
        {
            connector.popupNight.SetActive(true);
            // The first night popup stays 3 s; later ones stay 1.5 s.
            popupDisableTime = Time.time + (!hasShownNightPopup ? 3f : 1.5f);

            hasShownNightPopup = true;
        }
 
        public void ShowDayPopup()
        {
            connector.popupDay.SetActive(true);
            popupDisableTime = Time.time + (!hasShownDayPopup ? 3f : 1.5f);

            hasShownDayPopup = true;
        }
 
        public void SetNightUI()
        {
            // Expects TryToGetPlayer to have set playerAnalog.
            playerAnalog.SetActive(true);
 
            connector.iconSun.SetActive(false);
            connector.iconNight.SetActive(true);
            connector.crosshairDay.SetActive(false);
            connector.crosshairNight.SetActive(true);
            connector.shootingPanel.SetActive(true);

            // Refreshes the weapon arrows only when a survival gameplay state is the current
            // state, not under a pushed state.
            var gameplayState = Manager.Get<StateMachineManager>().currentState as SurvivalGameplayState;
            if (gameplayState)
            {
                gameplayState.UpdateLeftRightButtonAvaibility();
            }
        }
 
        public void SetDayUI()
        {
            playerAnalog.SetActive(false);
 
            connector.iconSun.SetActive(true);
            connector.iconNight.SetActive(false);
            connector.crosshairDay.SetActive(true);
            connector.crosshairNight.SetActive(false);
            connector.shootingPanel.SetActive(false);

            DisableWeaponsIfDay();
        }
 
        public override void FreezeState()
        {
            // Freezing hides the underwater overlay and stops player movement until UnfreezeState
            // reverses both.
            connector.underwaterOverlay.gameObject.SetActive(false);
            if(player != null)
                player.GetComponent<CharacterMotor>().enabled = false;
            base.FreezeState();
        }
 
        public override void UnfreezeState()
        {
            connector.underwaterOverlay.gameObject.SetActive(true);
            if(player != null)
            {
                player.GetComponent<CharacterMotor>().enabled = true;
                UpdateLeftRightButtonAvaibility();
            }
 
            base.UnfreezeState();
            // Runs after the arrow refresh and the base unfreeze, so daytime hides the buttons
            // UpdateLeftRightButtonAvaibility may have shown.
            DisableWeaponsIfDay();
        }

        void DisableWeaponsIfDay()
        {
            // Any time of day other than NIGHT counts as day.
            var isNight = Manager.Get<SurvivalManager>().SurvivalTimeOfDay() == GlobalSettings.TimeOfDay.NIGHT;
            if (!isNight) {
                connector.shootingPanel.gameObject.SetActive(false);
                connector.leftWeaponButton.gameObject.SetActive(false);
                connector.rightWeaponButton.gameObject.SetActive(false);
            }
        }

        protected override void DevHideUI()
        {
            base.DevHideUI();
 
            // Zero scale hides these widgets while their objects stay active.
            connector.hungerGO.transform.localScale = Vector3.zero;
            connector.HUDGO.transform.localScale = Vector3.zero;
        }
        #endregion

        /// <summary>
        /// Stored so a repeated ShowOutOfRange stops the running fade and starts again at full
        /// opacity.
        /// </summary>
        private IEnumerator outOfRangeCoroutine;

        public void ShowOutOfRange ()
        {
            if (outOfRangeCoroutine != null)
                StopCoroutine(outOfRangeCoroutine);
            outOfRangeCoroutine = ShowOutOfRangeEx();
            StartCoroutine(outOfRangeCoroutine);
        }

        IEnumerator ShowOutOfRangeEx ()
        {
            connector.outOfRange.SetActive(true);
            var color = connector.outOfRange.GetComponent<Text>().color;
            color.a = 0.8f;
            connector.outOfRange.GetComponent<Text>().color = color;

            // Holds at 0.8 alpha for 0.3 s, then fades linearly over 0.2 s: at 0.1 s into the fade
            // alpha is 0.4.
            yield return new WaitForSeconds(ON_HIT_FLASH_DURATION);

            float time = 0;
            while (time < 0.2f)
            {
                color.a = 0.8f * Mathf.Clamp01(1.0f - time / 0.2f);
                connector.outOfRange.GetComponent<Text>().color = color;
                time += Time.deltaTime;

                yield return null;
            }
            connector.outOfRange.SetActive(false);
        }
    }
}
