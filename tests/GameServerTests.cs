using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using Network;
using Protocol;
using Xunit;

public class GameServerTests
{
    class Indicator : IIndicator
    {
        public void OnConnecting(ISession session) { }
        public void OnConnected(ISession session) { }
        public void OnConnectFailed(ISession session, int error) { }
        public void OnPacketReceived(short type, int length) { }
    }

    static string TestsDir([CallerFilePath] string path = "") => Path.GetDirectoryName(path);

    [Fact]
    public void LobbyCreatesACharacterAndListsItBack()
    {
        var server = new GameServer.Server(0, Path.Combine(TestsDir(), "../Assets/_AssetBundles/Tables"));
        var invoker = new Invoker();
        var session = new Session(new Indicator(), invoker);
        var dispatcher = new Dispatcher(session);
        var lobby = new Lobby(dispatcher);
        session.SetAddress("127.0.0.1", server.Port);
        session.Connect();

        CreateCharacter.Response created = default;
        ListCharacters.Response? listed = null;
        lobby.LoginNew("token", login => lobby.CreateCharacter("Hero", 1, 0, c =>
        {
            created = c;
            lobby.ListCharacters(l => listed = l);
        }));
        for (var end = DateTime.Now.AddSeconds(5); listed == null && DateTime.Now < end; Thread.Sleep(5))
        {
            invoker.Tick();
            dispatcher.Tick();
        }
        session.Reset();

        Assert.Equal(ResponseResult.Success, created.result);
        Assert.Equal(ResponseResult.Success, listed?.result);
        var character = Assert.Single(listed.Value.characters);
        Assert.Equal(created.characterId.Value, character.Key.Value);
        Assert.Equal("Hero", character.Value._strUnitName);
    }
}
