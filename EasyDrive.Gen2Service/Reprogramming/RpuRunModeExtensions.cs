/*
 * Extension helpers that test whether an RpuRunMode is Boot; IsNotBoot is true for every other
 * value, Unknown included.
 */
namespace EasyDrive.Gen2Service.Reprogramming
{
    public static class RpuRunModeExtensions
    {
        public static bool IsBoot(this RpuRunMode mode) { return mode == RpuRunMode.Boot; }
        public static bool IsNotBoot(this RpuRunMode mode) { return !mode.IsBoot(); }
    }
}
