/*
 * Registers the login flow's screens and their state with Zenject. The constructor fills
 * ViewPrefabPathDic, pairing each login view type with a prefab path under UI/View/Login and a
 * ViewInfo built with false. InstallBindings then binds the models and controllers those views
 * use. Nearly every binding is AsSingle, so a view and its controller resolve the same model
 * instance. CharacterCircleBaseModel is the one AsTransient binding, so each injection gets a new
 * instance. Controllers marked NonLazy are built when the container starts rather than on first
 * request, which keeps them running even when no view has asked for them yet.
 */
using AllafenFramework.ResourceLogic;
using AllafenFramework.UI;
using Model;
using UnityEngine;
using Zenject;

/// <summary>
/// Loginの各Viewのバインディングを行います。
/// </summary>
public class LoginGameUIViewInstaller : UIViewInstaller<LoginGameUIViewInstaller>
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public LoginGameUIViewInstaller()
	{
		//チャンネルリストView
		ViewPrefabPathDic.Add(typeof(ChannelListView), new ViewInfo("UI/View/Login/ChannelListView", false));
		//キーャクタ－リストView
		ViewPrefabPathDic.Add(typeof(CharacterListView), new ViewInfo("UI/View/Login/CharacterListView", false));
		//パッチダウンロードView
		ViewPrefabPathDic.Add(typeof(PatchView), new ViewInfo("UI/View/Login/PatchView", false));
		
		//テーブル読み込みView
		ViewPrefabPathDic.Add(typeof(TableLoadingView), new ViewInfo("UI/View/Login/TableLoadingView", false));
		//バージョン表示View
		ViewPrefabPathDic.Add(typeof(VersionView), new ViewInfo("UI/View/Login/VersionView", false));
		//システム設定View
		ViewPrefabPathDic.Add(typeof(SystemSettingLoginView), new ViewInfo("UI/View/Login/SystemSettingLoginView", false));
		//各種設定_ネットワークView
		ViewPrefabPathDic.Add(typeof(LoginSettingSystemView), new ViewInfo("UI/View/Login/LoginSettingSystemView", false));
		//各種設定_サウンドView
		ViewPrefabPathDic.Add(typeof(LoginSettingSoundView), new ViewInfo("UI/View/Login/LoginSettingSoundView", false));
		//各種設定_アカウント情報View
		ViewPrefabPathDic.Add(typeof(LoginSettingAccountView), new ViewInfo("UI/View/Login/LoginSettingAccountView", false));
		//システムメッセージView
		ViewPrefabPathDic.Add(typeof(SystemMessageLoginView), new ViewInfo("UI/View/Login/SystemMessageLoginView", false));
		//ログイン_タイトル画面View
		ViewPrefabPathDic.Add(typeof(MainTitleView), new ViewInfo("UI/View/Login/MainTitleView", false));
		//アップデート及び利用規約確認View
		ViewPrefabPathDic.Add(typeof(TermsView), new ViewInfo("UI/View/Login/TermsView", false));
		//アカウント新規作成View
		ViewPrefabPathDic.Add(typeof(NewAccountView), new ViewInfo("UI/View/Login/NewAccountView", false));
		//ゲーム起動時のロゴを表示するView
		ViewPrefabPathDic.Add(typeof(SplashImageView), new ViewInfo("UI/View/Login/SplashImageView", false));
		//著作表示View
		ViewPrefabPathDic.Add(typeof(CopyrightView), new ViewInfo("UI/View/Login/CopyrightView", false));
		//お知らせView
		ViewPrefabPathDic.Add(typeof(NoticeView), new ViewInfo("UI/View/Login/NoticeView", false));
		//スキップボタンView
		ViewPrefabPathDic.Add(typeof(LoginTimeLineSkipView), new ViewInfo("UI/View/Login/LoginTimeLineSkipView", false));
		//イントロムービーView
		ViewPrefabPathDic.Add(typeof(IntroMovieView), new ViewInfo("UI/View/Login/IntroMovieView", false));
		//イベント・キャンペーンWebView
		ViewPrefabPathDic.Add(typeof(LoginEventWebView), new ViewInfo("UI/View/Login/LoginEventWebView", false));
		//タイトル画面お知らせView
		ViewPrefabPathDic.Add(typeof(LoginNoticeView), new ViewInfo("UI/View/Login/LoginNoticeView", false));
		//サーバー接続画面ステップView
		ViewPrefabPathDic.Add(typeof(ServerConnectStepView), new ViewInfo("UI/View/Login/ServerConnectStepView", false));
	}

	/// <summary>
	/// contextを使って各ModelControllerのインスタンス作成
	/// </summary>
	public override void InstallBindings()
	{
		// The constructor has already filled ViewPrefabPathDic by the time Zenject calls this
		// method. The base class's bindings are installed first, before any login-specific ones.
		// Anything below that depends on a base binding must stay after this call.
		base.InstallBindings();
		// チャンネル設定読み込み
		Container.Bind<ChannelList>().AsSingle();
		
		//チャンネルリストViewのModelControllerの登録 
		Container.BindInterfacesAndSelfTo<ChannelListModelController>().AsSingle().NonLazy();

		//キャラクター選択画面View
		Container.Bind<CharacterListViewModel>().AsSingle();
		
		//キャラクター選択ModelController
		Container.BindInterfacesAndSelfTo<CharacterListController>().AsSingle().NonLazy();
		
		// タイムラインスキップ用Model
		Container.Bind<LoginTimeLineSkipModel>().AsSingle();
		
		//著作表示View
		Container.Bind<CopyrightModel>().AsSingle();
		Container.BindInterfacesAndSelfTo<CopyrightModelController>().AsSingle();
		
		//スプラッシュView
		Container.Bind<SplashImageViewModel>().AsSingle();
		
		//メインタイトルView
		Container.Bind<MainTitleModel>().AsSingle();

		//アップデート及び利用規約確認View
		Container.Bind<TermsViewModel>().AsSingle();

		//システム設定View
		Container.BindInterfacesAndSelfTo<SystemSettingLoginViewModel>().AsSingle();
		//ModelControllerの登録
		Container.BindInterfacesAndSelfTo<SystemSettingLoginViewController>().AsSingle().NonLazy();

		//各種設定_ネットワークView
		Container.BindInterfacesAndSelfTo<LoginSettingSystemViewModel>().AsSingle();
		//Modelの登録
		Container.BindInterfacesAndSelfTo<LoginSettingSystemController>().AsSingle().NonLazy();

		//各種設定_サウンドView
		Container.BindInterfacesAndSelfTo<LoginSettingSoundViewModel>().AsSingle();
		//Modelの登録
		Container.BindInterfacesAndSelfTo<LoginSettingSoundViewModelController>().AsSingle().NonLazy();

		//各種設定_アカウント情報View
		Container.BindInterfacesAndSelfTo<LoginSettingAccountViewModel>().AsSingle();
		//Modelの登録
		Container.BindInterfacesAndSelfTo<LoginSettingAccountController>().AsSingle().NonLazy();

		//ログイン_システム設定Model
		Container.BindInterfacesAndSelfTo<SystemSettingSoundModel>().AsSingle();
		//ModelControllerの登録
		Container.BindInterfacesAndSelfTo<SystemSettingSoundController>().AsSingle().NonLazy();
		//アプリケーション設定Modelの登録 
		Container.BindInterfacesAndSelfTo<SystemSettingAutoModel>().AsSingle();
		//Viewがなくて処理が行われないので、ModelControllerを登録して起動中は待機状態にする 
		Container.BindInterfacesAndSelfTo<SystemSettingAutoController>().AsSingle().NonLazy();

		//システムお知らせView
		Container.Bind<NoticeViewModel>().AsSingle();

		//ムービー再生画面
		//Viewと紐づいているので自動バインド
		DiContainerExtention.BindData<IIntroMovieViewModel,IIntroMovieViewModelSetter,IntroMovieViewModel>(Container,typeof(IntroMovieView));
		
		// WebViewModel
		Container.Bind<LoginEventWebViewModel>().AsSingle();
		
		// システムお知らせModel
		Container.BindInterfacesAndSelfTo<LoginNoticeViewModel>().AsSingle();
		
		// キャラクター選択画面のViewModel
		Container.Bind<CharacterCircleBaseModel>().AsTransient();
		
		//サーバー接続待機
		Container.Bind<ServerConnectStepViewModel>().AsSingle();
		// ServerConnectStepViewModel is bound AsSingle, so this controller and the view receive
		// the same model. NonLazy builds the controller as soon as the container starts, before
		// the server connection step view is opened. Following the same pattern,
		// CinematicController below is bound AsSingle without NonLazy, so Zenject builds it only
		// when first requested.
		Container.BindInterfacesAndSelfTo<ServerConnectStepViewController>().AsSingle().NonLazy();
		
		//Cuttの処理
		Container.BindInterfacesAndSelfTo<CinematicController>().AsSingle();
	}
}
