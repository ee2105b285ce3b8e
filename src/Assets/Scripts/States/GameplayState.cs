/*
 * Base for gameplay states. On start it finds the HUD connector and the sun in the scene, wires
 * the pause and hide-UI buttons to the subclass handlers, shows hide-UI only in developer mode,
 * and asks for cross-promotion.
 */
using Common.Behaviours;
using Common.Managers.States;
using Gameplay;
using GameUI;
using UnityEngine;

namespace States
{
    public abstract class GameplayState : State
    {
        protected GameplayStateConnector connector;
        protected SunController sunController;

        public override void StartState(StartParameter parameter)
        {
            connector = FindObjectOfType<GameplayStateConnector>();
            sunController = FindObjectOfType<SunController>();

            connector.pauseButton.onClick.AddListener(OnPause);
            // Requires a DeveloperModeBehaviour in the scene, since Instance searches for one and
            // its flag is read at once.
            connector.hideUIButton.gameObject.SetActive(DeveloperModeBehaviour.Instance.isDeveloper);
            connector.hideUIButton.onClick.AddListener(DevHideUI);

            ShowCrosspromo();
        }

        protected abstract void OnPause();
        protected abstract void ShowCrosspromo();
        public abstract void EnableMoveModeChange(bool enable, bool fallButtonEnable = false);

        /// <summary>
        /// Scaling to zero hides the buttons but leaves their active and interactable settings as
        /// they were.
        /// </summary>
        protected virtual void DevHideUI()
        {
            foreach (var button in connector.actionButtons)
                button.transform.localScale = Vector3.zero;
        }
    }
}
