/*
 * Shared enums, plus the current movement mode kept in a static field.
 */
namespace Gameplay
{
    public static class GlobalSettings
    {
        public enum MovingMode { WALKING }

        public enum TimeOfDay { DAY, NIGHT }

        public static MovingMode mode;
    }
}
