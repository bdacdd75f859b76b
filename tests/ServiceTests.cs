/*
 * Opens a popup through its interface and cancels it; the caller must get false and the popup must
 * hide.
 */
using UniRx;
using Xunit;

public class ServiceTests
{
    [Fact]
    public void PopupAnswerReachesCaller()
    {
        var model = new PopupMessageBoxModel();
        IPopupMessageBoxModel popup = model;
        bool? answer = null;
        popup.Call("title", "text", PopupMessageBoxModel.MessageBoxType.MBT_Both).Subscribe(ok => answer = ok);
        Assert.True(model.IsVisible);
        model.OnCancel.Execute();
        Assert.False(answer);
        Assert.False(model.IsVisible);
    }
}
