/*
 * Shows its Image only while the player is within the given radius of the grenade, rechecked every
 * frame. Initialize must set both transforms before Update runs.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GameUI
{
    public class GrenadeIndicatorController : MonoBehaviour
    {
        private Transform player, grenade;
        private float radius;

        public void Initialize(Transform player, Transform grenade, float radius) => (this.player, this.grenade, this.radius) = (player, grenade, radius);

        void Update() => GetComponent<Image>().enabled = Vector3.Distance(player.position, grenade.position) <= radius;
    }
}
