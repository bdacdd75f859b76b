/*
 * Minimal view contract exposing just one member, a readable and writable Visible flag.
 */
namespace Mvc
{
    public interface IView
    {
        bool Visible { get; set; }
    }
}
