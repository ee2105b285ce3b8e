using UnityEngine;
using UnityEngine.UI;

namespace GameUI
{
    public class GrenadeIndicatorController : MonoBehaviour
    {
        private Transform player;
        private Transform grenade;
        private float radius;

        public void Initialize(Transform player, Transform grenade, float radius)
        {
            this.player = player;
            this.grenade = grenade;
            this.radius = radius;
        }

        void Update() => GetComponent<Image>().enabled = Vector3.Distance(player.position, grenade.position) <= radius;
    }
}
