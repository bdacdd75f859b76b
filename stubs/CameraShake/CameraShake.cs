// Stand-in for Thinksquirrel CameraShake: only the shake type that the game's shake data carries.
namespace Thinksquirrel.CShake
{
    public class CameraShake
    {
        public enum ShakeType { }
    }
}
