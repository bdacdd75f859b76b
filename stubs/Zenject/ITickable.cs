// Stand-in for Zenject's lifecycle contracts: a context calls Initialize once, Tick and LateTick once a frame.
namespace Zenject
{
    public interface ITickable
    {
        void Tick();
    }

    public interface ILateTickable
    {
        void LateTick();
    }

    public interface IInitializable
    {
        void Initialize();
    }
}
