/*
 * Has no behaviour of its own beyond the empty State hooks.
 */
using Common.Managers.States;

namespace States
{
    public class TutorialState : State { }
}
