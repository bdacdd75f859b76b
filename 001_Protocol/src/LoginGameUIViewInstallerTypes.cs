// The full game's views, view models, controllers and models that this source does not hold, named by
// LoginGameUIViewInstaller (some also by MainGameUIViewInstaller): each has only the base type, interfaces and
// constructor its binding needs.

public class CinematicController { }
/// <summary>
/// Models and controllers here have no base type or members, so the container builds them with the
/// default constructor.
/// </summary>
public class CopyrightModel { }
public class CopyrightModelController { }
/// <summary>
/// Derives from the non-generic UxView, so it has no Model type, like the other plain views here.
/// </summary>
public class CopyrightView : UxView { }
/// <summary>
/// The generic argument sets the view's Model type, as IntroMovieView's Model.End call shows. Each
/// such view here is paired with a ViewModel-derived class declared beside it.
/// </summary>
public class LoginEventWebView : UxView<LoginEventWebViewModel> { }
public class LoginEventWebViewModel : ViewModel { }
public class LoginNoticeView : UxView<LoginNoticeViewModel> { }
public class LoginNoticeViewModel : ViewModel { }
public class LoginSettingAccountController { }
public class LoginSettingAccountView : UxView<LoginSettingAccountViewModel> { }
public class LoginSettingAccountViewModel : ViewModel { }
public class LoginSettingSoundView : UxView<LoginSettingSoundViewModel> { }
public class LoginSettingSoundViewModel : ViewModel { }
public class LoginSettingSoundViewModelController { }
public class LoginSettingSystemController { }
public class LoginSettingSystemView : UxView<LoginSettingSystemViewModel> { }
public class LoginSettingSystemViewModel : ViewModel { }
public class LoginTimeLineSkipModel { }
public class LoginTimeLineSkipView : UxView { }
public class NewAccountView : UxView { }
public class NoticeView : UxView<NoticeViewModel> { }
public class NoticeViewModel : ViewModel { }
public class ServerConnectStepView : UxView<ServerConnectStepViewModel> { }
public class ServerConnectStepViewController { }
public class ServerConnectStepViewModel : ViewModel { }
public class SplashImageView : UxView<SplashImageViewModel> { }
public class SplashImageViewModel : ViewModel { }
public class SystemSettingAutoController { }
public class SystemSettingLoginView : UxView<SystemSettingLoginViewModel> { }
public class SystemSettingLoginViewController { }
public class SystemSettingLoginViewModel : ViewModel { }
public class SystemSettingSoundController { }
public class SystemSettingSoundModel { }
public class TableLoadingView : UxView { }
public class TermsView : UxView<TermsViewModel> { }
public class TermsViewModel : ViewModel { }
public class VersionView : UxView { }
