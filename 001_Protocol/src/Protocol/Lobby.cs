using System;

namespace Protocol
{
    // The lobby requests: each sends its STREAM_TYPE and arguments and hands the reply to the callback;
    // a request that expires unanswered gets a RequestTimeout reply.
    public class Lobby : Network.Protocol
    {
        public Lobby(Network.IDispatcher dispatcher) : base(dispatcher)
        {
        }

        public void LoginNew(string accessToken, Action<global::Protocol.LoginNew.Response> onRecv) =>
            Call(onRecv, new global::Protocol.LoginNew.Response { result = ResponseResult.RequestTimeout }, STREAM_TYPE.REQ_LOGIN_NEW, accessToken);

        public void LoginSyn(string accessToken, Action<global::Protocol.LoginSyn.Response> onRecv) =>
            Call(onRecv, new global::Protocol.LoginSyn.Response { result = ResponseResult.RequestTimeout }, STREAM_TYPE.REQ_LOGIN_SYN, accessToken);

        public void ListCharacters(Action<global::Protocol.ListCharacters.Response> onRecv) =>
            Call(onRecv, new global::Protocol.ListCharacters.Response { result = ResponseResult.RequestTimeout }, STREAM_TYPE.REQ_LIST_CHARACTERS);

        public void CreateCharacter(string name, int classNo, int portraitNo, Action<global::Protocol.CreateCharacter.Response> onRecv) =>
            Call(onRecv, new global::Protocol.CreateCharacter.Response { result = ResponseResult.RequestTimeout }, STREAM_TYPE.REQ_CREATE_CHARACTER,
                new CreateCharacter_Req_ { _strUnitName = name, _iClassNo = classNo, _iPortraitNo = portraitNo });

        // The reply reaches the callback with false, as a selection rather than an acknowledged map entry.
        public void SelectCharacter(long characterId, Action<global::Protocol.SelectCharacter.Response, bool> onRecv) =>
            Call<global::Protocol.SelectCharacter.Response>(response => onRecv(response, false),
                new global::Protocol.SelectCharacter.Response { result = ResponseResult.RequestTimeout }, STREAM_TYPE.REQ_SELECT_CHARACTER, characterId);

        public void DeleteCharacter(long characterId, Action<global::Protocol.DeleteCharacter.Response> onRecv) =>
            Call(onRecv, new global::Protocol.DeleteCharacter.Response { result = ResponseResult.RequestTimeout }, STREAM_TYPE.REQ_DELETE_CHARACTER,
                new DeleteCharacter_Req_ { _kUnitIdx = characterId });

        private void Call<T>(Action<T> onRecv, T timeout, STREAM_TYPE type, params object[] args)
        {
            Request();
            Push(type);
            foreach (var arg in args)
                Push(arg);
            // Global modal: the wait indicator shows until the reply or its expiry.
            Response(stream => onRecv(stream == null ? timeout : stream.Pop<T>()), true);
        }
    }
}
