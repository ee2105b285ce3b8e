// Stand-in for the cross-promotion service: no promotion can be had here, so nothing is shown.
using Common.Managers;
using UnityEngine;

namespace Common.Crosspromo
{
    public class CrosspromoManager : Manager
    {
        public void TryToShowIconAt(Canvas canvas, MonoBehaviour owner, Vector2 anchor) { }
    }
}
