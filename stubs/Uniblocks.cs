// Stand-in for the Uniblocks voxel engine: no world exists here, so saves are only counted.
namespace Uniblocks
{
    public static class Engine
    {
        public static int saves;

        public static void SaveWorldInstant() => saves++;
    }
}
