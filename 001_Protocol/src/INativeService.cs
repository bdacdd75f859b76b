/// <summary>
/// Platform calls: begin and end a global wait, and Facebook or Twitter login with a handler.
/// </summary>
public interface INativeService
{
    void BeginWaitGlobal();
    void EndWaitGlobal();
    void FacebookLogin(NativeSnsLoginHandler handler);
    void TwitterLogin(NativeSnsLoginHandler handler);
}
