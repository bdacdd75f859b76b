/// <summary>
/// The intro movie as its view sees it: the view ends it.
/// </summary>
public interface IIntroMovieViewModelSetter
{
    void End();
}
