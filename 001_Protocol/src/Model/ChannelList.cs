/*
 * Holds the state and user actions of a channel list screen as reactive values shared by a view
 * and its controller. The channel list and the selected channel are read through to the injected
 * ChannelInfos, so changes there show here without copying. The commands carry no logic of their
 * own; whatever subscribes to them reacts to the clicks.
 */
using Mvc;
using UniRx;

namespace Model
{
	public class ChannelList : Mvc.Model
	{
		private readonly ChannelInfos _ChannelInfos;
		/// <summary>
		/// Starts hidden and with credential number 0 until something sets them.
		/// </summary>
		private readonly BoolReactiveProperty _visible = new BoolReactiveProperty(false);
		private readonly IntReactiveProperty _credentialNo = new IntReactiveProperty(0);
		private readonly ReactiveCommand<int> _onClickButtonCredential = new ReactiveCommand<int>();
		private readonly ReactiveCommand<int> _onClickChangeChnnel = new ReactiveCommand<int>();
		private readonly ReactiveCommand _onClickButtonDeleteAccount = new ReactiveCommand();
		private readonly ReactiveCommand _onClickButtonClose = new ReactiveCommand();
		/// <summary>
		/// Carries a bool with each refresh request; its meaning is left to the subscribers.
		/// </summary>
		private readonly ReactiveCommand<bool> _whenRefreshChannelList = new ReactiveCommand<bool>();
		private readonly ReactiveCommand _onClickButtonFindCharacter = new ReactiveCommand();
		private readonly ReactiveCommand _onClickButtonRefreshList = new ReactiveCommand();

		public ChannelList(ChannelInfos channelInfos)
		{
			_ChannelInfos = channelInfos;
		}

		public BoolReactiveProperty Visible
		{
			get { return _visible; }
		}

		public IntReactiveProperty CredentialNo
		{
			get { return _credentialNo; }
		}

		public System.Collections.Generic.List<ChannelInfo> List => _ChannelInfos.ChannelList;
		public ReactiveProperty<ChannelInfo> SelectedChannelInfo => _ChannelInfos.SelectedChannel;

		public ReactiveCommand<int> OnClickButtonCredential
		{
			get { return _onClickButtonCredential; }
		}

		public ReactiveCommand<int> OnClickChangeChnnel
		{
			get { return _onClickChangeChnnel; }
		}

		public ReactiveCommand OnClickButtonDeleteAccount
		{
			get { return _onClickButtonDeleteAccount; }
		}

		public ReactiveCommand OnClickButtonClose
		{
			get { return _onClickButtonClose; }
		}

		public ReactiveCommand<bool> WhenRefreshChannelList
		{
			get { return _whenRefreshChannelList; }
		}

		public ReactiveCommand OnClickButtonFindCharacter
		{
			get { return _onClickButtonFindCharacter; }
		}

		public ReactiveCommand OnClickButtonRefreshList
		{
			get { return _onClickButtonRefreshList; }
		}
	}
}
