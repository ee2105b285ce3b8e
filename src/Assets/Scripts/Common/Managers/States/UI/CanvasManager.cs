/*
 * Lets other code reach the UI canvas through Manager.Get.
 */
using UnityEngine;

namespace Common.Managers.States.UI
{
    public class CanvasManager : Manager
    {
        public Canvas canvas;
    }
}
