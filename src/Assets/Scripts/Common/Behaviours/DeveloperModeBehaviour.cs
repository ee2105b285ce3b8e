/*
 * Holds the developer flag. Instance searches the scene for it again on every access.
 */
using UnityEngine;

namespace Common.Behaviours
{
    public class DeveloperModeBehaviour : MonoBehaviour
    {
        public static DeveloperModeBehaviour Instance => FindObjectOfType<DeveloperModeBehaviour>();

        public bool isDeveloper;
    }
}
