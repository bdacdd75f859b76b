/*
 * Builds a scene context with one view installer and checks three behaviours: the model's
 * visibility loads and unloads its prefab under /UIViews, widget clicks and toggles reach the view
 * model, and ContentsSelectModel opens and closes the screen through ContentsViewModelController.
 * Each test instance creates its own context in the field initializer and destroys it in Dispose.
 */
using System.Linq;
using UniRx;
using UnityEngine;
using Xunit;
using Zenject;

public class UiFrameworkTests : System.IDisposable
{
    readonly SceneContext _scene = Context.Create<SceneContext>(typeof(ChronicleViewInstaller));

    public void Dispose()
    {
        Object.Destroy(_scene.gameObject);
        // Object.Destroy takes effect at the end of a frame, so one frame is run to finish it.
        Engine.RunFrame();
    }

    class ChronicleViewInstaller : UIViewInstaller<ChronicleViewInstaller>
    {
        public ChronicleViewInstaller()
        {
            // Maps the view type to the prefab path that is loaded when its model becomes visible.
            ViewPrefabPathDic.Add(typeof(MainHUDChronicleCardPossessionView), new ViewInfo("UI/View/MainGame/MainHUDChronicleCardPossessionView"));
        }

        public override void InstallBindings()
        {
            base.InstallBindings();
            Container.Bind<SceneLoadingModel>().AsSingle();
            Container.Bind<ContentsSelectModel>().AsSingle();
            Container.Bind<MainHUDChronicleCardPossessionViewModel>().AsSingle();
            // Binding with Self as well as the interfaces lets the controller be resolved by its
            // own type, as one test does.
            Container.BindInterfacesAndSelfTo<ContentsViewModelController<MainHUDChronicleCardPossessionViewModel>>().AsSingle();
        }
    }

    static Transform FindFrame()
    {
        var root = GameObject.Find("/UIViews");
        // Returns null when no UI root exists yet, as well as when the view is not under it.
        return root == null ? null : root.transform.Find("MainHUDChronicleCardPossessionView");
    }

    [Fact]
    public void VisibleViewModelLoadsItsViewAndHidingUnloadsIt()
    {
        var model = _scene.Container.Resolve<MainHUDChronicleCardPossessionViewModel>();
        Assert.Null(FindFrame());

        model.SetVisible(true);
        var frame = FindFrame();
        Assert.NotNull(frame);
        Assert.True(frame.Find("Widget/Widget_ScrollView/Label").gameObject.activeSelf);
        Assert.True(frame.Find("Widget/ItemInfo/Label_NoneSelected").gameObject.activeSelf);
        Assert.False(frame.Find("Widget/ItemInfo/Label_Count").gameObject.activeSelf);
        Assert.Equal(string.Empty, frame.Find("Widget/ItemInfo/Label_Name").GetComponent<UILabel>().text);

        model.SelectCardIndex.Value = 7;
        model.SetVisible(false);
        // The view is only destroyed after frames have run, so two frames are run before checking.
        Engine.RunFrame();
        Engine.RunFrame();
        // Unity's overloaded == makes a destroyed object compare equal to null, which Assert.Null
        // would not detect.
        Assert.True(frame == null);
        // Hiding the view resets the selected card index from 7 back to 0.
        Assert.Equal(0, model.SelectCardIndex.Value);
    }

    [Fact]
    public void ClickOnWidgetReachesViewModelCommand()
    {
        var model = _scene.Container.Resolve<MainHUDChronicleCardPossessionViewModel>();
        var clicks = 0;
        model.WhenClickDecomposition.Subscribe(_ => clicks++);
        model.SetVisible(true);

        UICamera.Click(FindFrame().Find("Widget/Widget_Bottom/Button_Decomposition").gameObject);
        Assert.Equal(1, clicks);

        // Setting the toggle's value directly is enough to update the model's IsShowOnlyOwn.
        FindFrame().Find("Widget/Widget_Bottom/Toggle").GetComponent<UIToggle>().value = true;
        Assert.True(model.IsShowOnlyOwn.Value);

        model.SetVisible(false);
        Engine.RunFrame();
        Engine.RunFrame();
        Assert.Null(FindFrame());
    }

    [Fact]
    public void ContentsSelectionOpensAndClosesTheScreen()
    {
        var contents = _scene.Container.Resolve<ContentsSelectModel>();
        var model = _scene.Container.Resolve<MainHUDChronicleCardPossessionViewModel>();
        // The controller is resolved before SetContents so that its single instance exists when
        // the selection changes. The returned instance is not kept.
        _scene.Container.Resolve<ContentsViewModelController<MainHUDChronicleCardPossessionViewModel>>();

        // Selecting the model's first contents type makes it visible at once, with no frame run in
        // between.
        contents.SetContents(model.ContentsTypes.First());
        Assert.True(model.IsVisible);
        Assert.NotNull(FindFrame());

        contents.SetContents(CONTENTS_TYPE.NONE);
        Assert.False(model.IsVisible);
    }
}
