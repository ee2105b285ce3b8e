/*
 * Every Get searches the scene for a manager of the asked type.
 */
using UnityEngine;

namespace Common.Managers
{
    public class Manager : MonoBehaviour
    {
        public static T Get<T>() where T : Manager => FindObjectOfType<T>();
    }
}
