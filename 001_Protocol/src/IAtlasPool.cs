/// <summary>
/// A disposable pool that looks up NGUI atlases by name.
/// </summary>
public interface IAtlasPool : System.IDisposable
{
    bool TryGetAtlas(string name, out UIAtlas atlas);
}
