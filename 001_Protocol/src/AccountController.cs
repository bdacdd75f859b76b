/*
 * Drives the account from login through character listing, creation, selection and deletion over
 * the lobby protocol, then loads the selected character's map. Each request goes out through the
 * lobby RPC with a callback on this class. The callbacks fill the account model and the game
 * models resolved from the container. They report failures through WhenLoginResponse or
 * WhenCreateCharacterError. The selected slot's QUID picks the path: 0 to 3 means a character
 * still to be created, and any other value an existing one to select. The subscriptions made in
 * the constructor live until Dispose.
 */
using System;
using System.Linq;
using Zenject;
using System.Collections.Generic;
using System.IO;
using Fabric.Crashlytics;
using Firebase.Analytics;
using TapjoyUnity;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using LobbyRpc = Protocol.Lobby;
using ResponseResult = Protocol.ResponseResult;

public class AccountController : IDisposable
{
	private readonly DiContainer _container;
	private readonly UnitySceneManager _sceneManager;
	private readonly LobbyRpc _lobbyProtocol;
	private readonly Model.Account _model;
	private readonly IMessageDispatcher _messageDispatcher;
	private readonly IPopupMessageBoxModel _popupMessageBoxModel;
	private readonly SessionController _sessionController;
	/// <summary>
	/// Replaced by the main unit on each successful selection; a non-null value with a nonzero Quid
	/// shows that a character was already selected before.
	/// </summary>
	private IUnit _mainUnit;
	/// <summary>
	/// Filled when the tables load; OnSelectCharacter resolves it itself if that has not happened
	/// yet.
	/// </summary>
	private DefMapTable _mapTable;
	
	public AccountController(
		DiContainer container,
		UnitySceneManager sceneManager, 
		LobbyRpc lobbyProtocol,
		Model.Account model, 
		IMessageDispatcher messageDispatcher,
		IPopupMessageBoxModel messageBoxModel,
		SessionController sessionController,
		IActorResources actorResources,
		TableLoader tableLoader)
	{
		_container = container;
		_sceneManager = sceneManager;
		_lobbyProtocol = lobbyProtocol;
		_model = model;
		_messageDispatcher = messageDispatcher;
		_popupMessageBoxModel = messageBoxModel;
		_sessionController = sessionController;

		// On every reconnect, all actors except the main actor are dropped. The quid stays 0 when
		// there is no main actor, and RemoveAllActors skips 0 anyway. With a main actor in the map,
		// the account logs in again, and OnLoginSyn enters the selected character's map.
		_sessionController
			.ObserveDidConnect() 
			.Subscribe(_ =>
				{
					var mainActor = actorResources.MainActor;
					var quid = 0L;
					if (mainActor != null && mainActor.ActorUnit != null)
					{
						quid = mainActor.ActorUnit.Quid;
						_lobbyProtocol.LoginSyn(_model.AccessToken, OnLoginSyn);
					}
	
					RemoveAllActors(actorResources, quid);
				})
			.AddTo(_disposables);

		// The account model is cleared before the login scene is entered.
		_sceneManager
			.WillGotoLoginScene()
			.Subscribe(_ => { _model.Clear(); })
			.AddTo(_disposables);
		
		tableLoader.ObserveGetTables()
			.Subscribe(c =>
			{
				_mapTable = c.Resolve<DefMapTable>();
			})
			.AddTo(_disposables);
	}

	public ReactiveCommand<ResponseResult> WhenCreateCharacterError => _whenCreateCharacterError;

	public enum PLAYER_NAME_LIMIT
	{
		MIN = 1,
		MAX = 10,
	}

	/// <summary>
	/// Removes and terminates every actor except quid 0 and those in exceptQuids. Remove may return
	/// null, hence the null-conditional Terminate. With exceptQuids of {0}, every nonzero actor
	/// goes.
	/// </summary>
	private static void RemoveAllActors(IActorResources actorResources, params long[] exceptQuids)
	{
		var quids = actorResources.GetActorQuidList();
		foreach (var quid in quids)
		{
			if (quid == 0 || exceptQuids.ToList().Contains(quid)) // 자신은 삭제하지 않는다.
			{
				continue;
			}

			var actor = actorResources.Remove(quid);
			actor?.Terminate();
		}
	}

	/// <summary>
	/// Server id of the last created character, read by EndIntro; it stays 0 until a creation
	/// succeeds.
	/// </summary>
	private long _createCharacterQUID;
	private string _newCharName = string.Empty;

	private readonly ReactiveCommand<ResponseResult> _whenCreateCharacterError = new ReactiveCommand<ResponseResult>();
	private readonly CompositeDisposable _disposables = new CompositeDisposable();
	private readonly ReactiveCommand<ResponseResult> _loginResponse = new ReactiveCommand<ResponseResult>();
	public IObservable<ResponseResult> WhenLoginResponse => _loginResponse;

	public void OnLoginNew(Protocol.LoginNew.Response response)
	{
		var result = response.result;
		// The session is reset whatever the result; only a failure goes on to the error path.
		_sessionController.Reset();
		if (result == ResponseResult.Success)
		{
			return;
		}

		WhenResponseResultError(result);
	}

	public void OnLoginSyn(Protocol.LoginSyn.Response response)
	{
		var result = response.result;
		if (result == ResponseResult.Success)
		{
			var selectMiddle = _model.SelectedSlotModel;
			if (selectMiddle != null)
			{
				// A QUID outside 0..3 is an existing character, so it is selected again through
				// EnterToMap; otherwise the character list is fetched afresh.
				if (0 > selectMiddle.QUID || 3 < selectMiddle.QUID)
				{
					EnterToMap();
					return;
				}
			}

			_lobbyProtocol.ListCharacters(OnListCharacters);
			return;
		}

		WhenResponseResultError(result);
	}

	public void SetCharacterInfoList(IDictionary<long, Protocol.CharacterSimpleData_> dic)
	{
		_model.SetCharacterInfoList(dic);
	}

	/// <summary>
	/// The getter returns the selected slot model's ClassNo, or -1 with no selection, while the
	/// setter stores a slot index on the model.
	/// </summary>
	public int SelectedSlot
	{
		get
		{
			if (_model.SelectedSlotModel == null)
			{
				return -1;
			}

			return _model.SelectedSlotModel.ClassNo;
		}

		set { _model.SelectedSlot = value; }
	}


	public int PrevSelectedSlot
	{
		set { _model.PrevSelectedSlot = value; }
	}

	public string NewCharName
	{
		private get { return _newCharName; }
		set { _newCharName = value; }
	}

	public void SelectPotrait(int no)
	{
	}
	
	public void EnterToMap()
	{
		var model = _model.SelectedSlotModel;
		// A QUID outside 0..3 means an existing character, which is selected instead of created.
		if (0 > model.QUID || 3 < model.QUID)
		{
			EndCharacterSelect();
			return;
		}

		if (string.IsNullOrEmpty(NewCharName))
		{
			_popupMessageBoxModel.Call(Localization.Get("error"), Localization.Get("InputNameMsg"), PopupMessageBoxModel.MessageBoxType.MBT_Confirm);
			WhenCreateCharacterError.Execute((ResponseResult) 103); // 입력된 문자열에 의한 오류
			return;
		}

		// Names longer than MAX are cut, not refused: a 12-character name is sent as its first 10.
		// The shortened value is stored back in NewCharName.
		int limitPlayerNameLength = (int)PLAYER_NAME_LIMIT.MAX;
		if (limitPlayerNameLength < NewCharName.Length)
		{
			NewCharName = NewCharName.Substring(0, limitPlayerNameLength);
		}

		_lobbyProtocol.CreateCharacter(NewCharName, _model.SelectedSlotModel.ClassNo, 0, OnCreateCharacter);
	}

	/// <summary>
	/// Handles a select-character reply that arrives as a raw packet; a failed receive becomes a
	/// RequestTimeout response. Passing isEnterToMap as true skips the new-character fix-up and the
	/// item book fill.
	/// </summary>
	public void EnterToMap(bool success, Network.Stream packet)
	{
		Protocol.SelectCharacter.Response response;
		if (success)
		{
			response = packet.Pop<Protocol.SelectCharacter.Response>();
		}
		else
		{
			response = new Protocol.SelectCharacter.Response() {result = ResponseResult.RequestTimeout, };
		}

		OnSelectCharacter(response, true);
	}

	private void OnListCharacters(Protocol.ListCharacters.Response response)
	{
		try
		{
			var result = response.result;
			if (result != ResponseResult.Success)
			{
				WhenResponseResultError(result);
				return;
			}

			// Keys are unwrapped to their long value before the model takes them.
			_model.SetCharacterInfoList(response.characters.ToDictionary(a => a.Key.Value, a => a.Value));
		}
		catch (Exception e)
		{
			Debug.LogException(e);
			// The exception is logged and rethrown, so the caller still sees it.
			throw;
		}
	}

	private void OnSelectCharacter(Protocol.SelectCharacter.Response response, bool isEnterToMap = false)
	{
		switch (response.result)
		{
			case ResponseResult.Success:
			{
				var mapId = response.mapId;

				var header = response.header;
				var info = response.unitPc;
				var kAsyncData = response.unitDataAsync;

				// Checked before the main unit is replaced: true only when a unit with a nonzero
				// Quid had already been selected.
				bool requestListCharacters = null != _mainUnit && 0 != _mainUnit.Quid;

				_mainUnit = _container.ResolveId<IUnit>("MAIN");

				//@ 메인 유닛 설정
				_mainUnit.CopyFromUnit_PC(ref header, ref info, ref kAsyncData);
				_mainUnit.MapNo = mapId._iMapNo;
				_mainUnit.MapQuid = mapId._kQuid;

				CopyFromASync(ref kAsyncData);
				CopyFromUnitData(ref info);

				// Analytics and crash reporting get the unit's Quid as user id. This runs before
				// the map check, so it happens even when no scene is loaded.
				FirebaseAnalytics.SetUserId(_mainUnit.Quid.ToString());
				FirebaseAnalytics.SetUserProperty("CLASS_NO", _mainUnit.ClassNo.ToString());

				Crashlytics.SetUserIdentifier(_mainUnit.Quid.ToString());
				Crashlytics.SetUserName(_mainUnit.Name);

				Tapjoy.SetUserID(_mainUnit.Quid.ToString());
				Tapjoy.SetUserLevel((int)_mainUnit.Level);
				
				if (null == _mapTable)
				{
					_mapTable = _container.Resolve<DefMapTable>();
				}

				IMapData map;
				// An unknown map number, or a map with an empty name, ends here without loading a
				// scene or raising an error.
				if (false == _mapTable.TryGetValue(mapId._iMapNo, out map) || string.IsNullOrEmpty(map.MAP_NAME))
				{
					return;
				}

				if (false == isEnterToMap)
				{
					SetJustCreateCharacter();
					// The item book counts what the unit holds once: a map move sends the same inventory again.
					var bookModel = _container.Resolve<BookModel>();
					bookModel.InitInven(info._kInvenStorage._kContInvenEquip);
					bookModel.InitInven(info._kInvenStorage._kContInvenETC);
				}

				var questModel = _container.ResolveId<QuestModel>("MAIN");
				var selectQuestId = questModel.SelectQuestId.Value;

				// The quest id is read now and bound for MainGameSceneInstaller in the next scene
				// context, so this has to be set before LoadScene.
				SceneContext.ExtraBindingsInstallMethod = (container) =>
				{
					container
						.BindInstance(selectQuestId)
						.WhenInjectedInto<MainGameSceneInstaller>();
				};

				_sceneManager.LoadScene(map.MAP_NAME);
				// Only a repeat selection sends the message. It goes out only when the map's scene
				// is already the active one, compared with and without its extension.
				if (true == requestListCharacters)
				{
					if (_sceneManager.ActivateSceneName == map.MAP_NAME ||
					    _sceneManager.ActivateSceneName == Path.GetFileNameWithoutExtension(map.MAP_NAME))
					{
						// 장면이 로딩되지 않았다면 MainGameSceneScriptInit에서 처리할 것
						_messageDispatcher.SendMessage(_mainUnit.Quid, (Protocol.STREAM_TYPE) 4500, false);
					}

				}

				break;
			}

			// MAX is dropped silently and does not reach the error path.
			case ResponseResult.MAX:
				return;

			default:
				WhenResponseResultError(response.result);
				break;
		}
	}
	
	private void SetJustCreateCharacter()
	{
		// 신규 생성 캐릭터인지 여부 확인
		//  00 ~ 03 : 신규 생성 되었을 때 설정되는 캐릭터 ID (신규 생성 시 서버에서 부여한 캐릭터 ID로 설정해줌)
		//  04 ~ 99 : 로컬 설정 상태의 캐릭터 ID
		if (0 <= _model.SelectedSlotModel.QUID && 4 > _model.SelectedSlotModel.QUID)
		{
			// The placeholder QUID becomes the server's id, so later checks treat the slot as an
			// existing character.
			_model.SelectedSlotModel.QUID = _mainUnit.Quid;
		}
	}

	/// <summary>
	/// Fills the history, enter-count and card-shop candidate models from the asynchronous part of
	/// the unit data.
	/// </summary>
	private void CopyFromASync(ref Protocol.UnitData_PC_ASync_ kUnitDataASync)
	{
		// 히스토리 설정
		var kHistory = _container.Resolve<Model.History>();
		kHistory.Set(ref kUnitDataASync._kContHistory);

		// 동일 JOB ENTER
		var kEnterCount = _container.Resolve<Model.EnterCountModel>();
		kEnterCount.Set(ref kUnitDataASync._kEnterCount);

		var kCardShopCandidateModel = _container.Resolve<Model.CardShopCandidateModel>();
		kCardShopCandidateModel.Set(ref kUnitDataASync._kCardShopCandidate);
	}

	// The account's models that the unit data fills beside the main unit's own.
	private void CopyFromUnitData(ref Protocol.UnitData_PC_ kUnitData)
	{
		_container.Resolve<SanctumStateModel>().SetupSanctum(ref kUnitData._kSanctum);
		_container.ResolveId<ClearRecoredModel>("MAIN").SetClearRerocdData(ref kUnitData._kClearRecord);
		_container.Resolve<QuizInfoModel>().SetQuizInfo(ref kUnitData._kQuizInfo);
	}

	private void OnCreateCharacter(Protocol.CreateCharacter.Response response)
	{
		var result = response.result;
		if (result != ResponseResult.Success)
		{
			// The message key is built from the result's enum name as text.
			_popupMessageBoxModel.Call(Localization.Get("error"), Localization.Get("name_error_" + result),
				PopupMessageBoxModel.MessageBoxType.MBT_Confirm);
			WhenCreateCharacterError.Execute(result);
			return;
		}

		// Kept for EndIntro, which sends the select request for this character.
		_createCharacterQUID = response.characterId.Value;

		_model.CharacterCreateSucess();
	}
	
	public void EndCharacterSelect()
	{
		// Placeholder QUIDs 0..3 do nothing here; only existing characters are selected.
		if (0 > _model.SelectedSlotModel.QUID || 3 < _model.SelectedSlotModel.QUID)
		{
			var characterQuid = _model.SelectedSlotModel.QUID;
			_lobbyProtocol.SelectCharacter(characterQuid, OnSelectCharacter);
		}
	}

	public void EndIntro()
	{
		_lobbyProtocol.SelectCharacter(_createCharacterQUID, OnSelectCharacter);
	}

	private void OnDeleteCharacter(Protocol.DeleteCharacter.Response response)
	{
		switch (response.result)
		{
			case ResponseResult.Success:
				long deletedCharacterId = response.characterId.Value;

				//@ 사용되고있는 모델에 대해서만 해야 할 처리 모델을 들고 있는 대상 전부다 하는 상황
				//@ 그 사이에 변경된 사항이 있으면 잘못된 변경이 가해짐
				//@ 아직 중간 모델 기반으로 움직이는 부분이 안되어 있다면 임시 처리

				var target = _model.CharacterSlotModel.Values.FirstOrDefault(e => e.QUID == deletedCharacterId);
				// The deletion event fires before Clear, so subscribers still get the slot's QUID.
				// Other results, AleadyDeleteSended included, change nothing.
				if (null != target)
				{
					_model.WhenDeletedCharacter().Execute(target.QUID);
					target.Clear();
				}

				break;
			case ResponseResult.AleadyDeleteSended:
				break;
		}
	}

	public void DeleteCharacter()
	{
		// With no protocol, model or selection, the call is skipped without any feedback.
		if (_lobbyProtocol == null || _model == null || _model.SelectedSlotModel == null)
		{
			return;
		}

		_lobbyProtocol.DeleteCharacter(_model.SelectedSlotModel.QUID, OnDeleteCharacter);
	}

	public void Dispose()
	{
		_disposables.Dispose();
	}

	/// <summary>
	/// Shared failure path for login, listing and selection. Non-success results go to
	/// WhenLoginResponse, and the account model is cleared in every case.
	/// </summary>
	private void WhenResponseResultError(ResponseResult result)
	{
		if (result != ResponseResult.Success)
		{
			_loginResponse.Execute(result);
		}

		_model.Clear();
	}
}
