/*
 * Builds a bare DiContainer by hand and tests actors against it. Tables are loaded from the
 * TableData folder beside this file, and the container gets the table classes, timing, resource
 * and pool services, a dispatcher that drops every message and a main unit under the id MAIN,
 * before ActorResources is resolved. Each test spawns actors from unit data or packets, advances
 * the engine with Engine.RunFrame, and checks where models stand, which actors exist and which
 * ones a skill hits. Dispose ends every actor that is left and removes the pools and the camera,
 * so the next test starts with no leftover objects.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Protocol;
using UnityEngine;
using Xunit;
using Zenject;

public class ActorTests : IDisposable
{
    /// <summary>
    /// Pairs each table class with its row data type for TableLoader; only the class, monster and
    /// skill tables are given a data path here.
    /// </summary>
    class Tables : TableRegister
    {
        public override void Initialize()
        {
            Register<DefClassTable.Pc, DefClassTable.Pc.Data>("Character/Class_PC");
            Register<DefClassTable.Monster, DefClassTable.Monster.Data>("Monster/Class_Monster");
            Register<DefSkillTable.Skill, DefSkillTable.Skill.Data>("Skill/Skill");
            Register<DefClassTable.Npc, DefClassTable.Npc.Data>("");
            Register<DefClassTable.Object, DefClassTable.Object.Data>("");
            Register<DefClassTable.Pet, DefClassTable.Pet.Data>("");
            Register<DefClassTable.Ride, DefClassTable.Ride.Data>("");
            Register<DefModelTable.PCModel, DefModelTable.PCModel.Data>("");
            Register<DefModelTable.NPCModel, DefModelTable.NPCModel.Data>("");
            Register<DefModelTable.MonsterModel, DefModelTable.MonsterModel.Data>("");
            Register<DefModelTable.ObjectModel, DefModelTable.ObjectModel.Data>("");
            Register<DefModelTable.PetModel, DefModelTable.PetModel.Data>("");
            Register<DefModelTable.RideModel, DefModelTable.RideModel.Data>("");
            Register<DefSkillTable.SkillAbil_SoulWeaponLv, DefSkillTable.SkillAbil_SoulWeaponLv.Data>("");
            Register<DefSkillTable.LevelUpCost, DefSkillTable.LevelUpCost.Data>("");
            Register<DefItem.Equipment, DefItem.Equipment.Data>("");
            Register<DefItem.Consume, DefItem.Consume.Data>("");
            Register<DefItem.Material, DefItem.Material.Data>("");
            Register<DefItem.Jewel, DefItem.Jewel.Data>("");
            Register<DefItem.Piece, DefItem.Piece.Data>("");
            Register<DefItem.Card, DefItem.Card.Data>("");
            Register<DefItem.Transform, DefItem.Transform.Data>("");
            Register<DefItem.SoulWeapon, DefItem.SoulWeapon.Data>("");
            Register<DefItem.Ride, DefItem.Ride.Data>("");
            Register<DefItem.Chair, DefItem.Chair.Data>("");
            Register<DefAttachSkillEffect, DefAttachSkillEffect.Data>("");
            Register<DefMapTable.Map, DefMapTable.Map.Data>("");
            Register<DefMonsterSpawnPoint, DefSpawnPointBase.Data>("");
            Register<DefMonsterGroupSpawnPoint, DefSpawnPointBase.Data>("");
            Register<DefNpcSpawnPoint, DefSpawnPointBase.Data>("");
            Register<DefObjectSpawnPoint, DefSpawnPointBase.Data>("");
        }
    }

    /// <summary>
    /// Every send has an empty body, so packets that actors send go nowhere, and SendMessageAck
    /// never calls its onAck.
    /// </summary>
    class Server : IMessageDispatcher
    {
        public void SendMessage(long quid, STREAM_TYPE type, bool globalModal = false) { }
        public void SendMessage<T1>(long quid, STREAM_TYPE type, ref T1 arg1, bool globalModal = false) { }
        public void SendMessage<T1, T2>(long quid, STREAM_TYPE type, ref T1 arg1, ref T2 arg2, bool globalModal = false) { }
        public void SendMessage<T1, T2, T3>(long quid, STREAM_TYPE type, ref T1 arg1, ref T2 arg2, ref T3 arg3, bool globalModal = false) { }
        public void SendMessageAck<T>(STREAM_TYPE type, ref T arg, Action<bool, Network.Stream> onAck) { }
    }

    /// <summary>
    /// Loads assets directly through Resources.Load and treats every asset as present. Async loads
    /// finish at once with progress 1, and scene loads and Init do nothing.
    /// </summary>
    class Bundles : ResourceService
    {
        public override T LoadAsset<T>(string path) => Resources.Load<T>(path);
        protected override bool IsExistAsset(string path) => true;
        public override void LoadAssetAsync<T>(string path, Action<T, float> action) => action(LoadAsset<T>(path), 1f);
        public override void LoadSceneAsync(string path, bool isAdditive, Action<float> action) { }
        public override void Init() { }
    }

    /// <summary>
    /// CallerFilePath has the compiler fill in this source file's path, so the directory is the
    /// tests folder, whatever the working directory is when the tests run.
    /// </summary>
    static string TestsDir([CallerFilePath] string path = "") => Path.GetDirectoryName(path);

    readonly DiContainer _c = new DiContainer();
    readonly ActorResources _actors;
    readonly Camera _camera;

    public ActorTests()
    {
        // Loads the registered tables from TableData into the container before the table classes
        // below are bound.
        new TableLoader(_c, new Tables(), Path.Combine(TestsDir(), "TableData")).Initialize();
        // Each table class is bound once as a single instance, under itself and under every
        // interface it implements.
        foreach (var t in new[] { typeof(DefClassTable), typeof(DefModelTable), typeof(DefSkillTable), typeof(DefItem), typeof(DefMapTable), typeof(DefSpawnPoint) }) _c.BindInterfacesAndSelfTo(t).AsSingle();
        _c.Bind<ITiming>().To<Timing>().AsSingle();
        _c.Bind<Bundle.IService>().To<Bundles>().AsSingle();
        _c.BindInterfacesAndSelfTo<PoolManager>().AsSingle();
        _c.Bind<IResourceFromPool>().To<ResourceFromPool>().AsSingle();
        _c.Bind<IMessageDispatcher>().To<Server>().AsSingle();
        _c.Bind<GlobalConfig>().AsSingle();
        _c.Bind<AutoAttackModel>().AsSingle();
        _c.Bind<QuestModel>().WithId("MAIN").AsSingle();
        _c.Bind<Model.SystemMessageService>().AsSingle();
        // The main unit is a PC with quid 1 and class 100, standing at the origin, bound as an
        // existing instance under the id MAIN rather than built by the container.
        _c.Bind<IUnit>().WithId("MAIN").FromInstance(Unit(UNIT_TYPE.PC, 1, 100, Vector3.zero));
        _c.BindInterfacesAndSelfTo<ActorResources>().AsSingle();
        // No context runs this container, so the pool manager's Initialize is called here by hand.
        _c.Resolve<PoolManager>().Initialize();
        _actors = _c.Resolve<ActorResources>();
        // The tag makes Unity's Camera.main lookups find this camera.
        _camera = new GameObject("Main Camera").AddComponent<Camera>();
        _camera.tag = "MainCamera";
    }

    public void Dispose()
    {
        // Removes and terminates every actor still registered, with no delay, so its model goes
        // away with the test.
        foreach (var quid in _actors.GetActorQuidList()) _actors.Remove(quid).Terminate(0f);
        foreach (var pool in PathologicalGames.PoolManager.Pools.Values) UnityEngine.Object.Destroy(pool.gameObject);
        // Pools is a static dictionary shared by all test instances, so it is cleared after its
        // pool objects are destroyed.
        PathologicalGames.PoolManager.Pools.Clear();
        UnityEngine.Object.Destroy(_camera.gameObject);
        // Object.Destroy takes effect at the end of a frame, so one frame is run to carry out the
        // destroys above.
        Engine.RunFrame();
    }

    /// <summary>
    /// Builds a unit from PC data whatever the type; only MONSTER gets a Unit_Monster. For example,
    /// Unit(MONSTER, 11, 200, (0,0,1)) gives a Unit_Monster named "u11" at level 1 with class 200.
    /// </summary>
    static UnitBase Unit(UNIT_TYPE type, long quid, int classNo, Vector3 pos)
    {
        var unit = type == UNIT_TYPE.MONSTER ? new Unit_Monster() : new UnitBase();
        var header = new AddUnit_Header_ { _eUnitType = type };
        var info = new UnitData_PC_ { _kUnitIDX = quid, _strUnitName = "u" + quid, _iClassNo = classNo, _nLevel = 1 };
        var async = new UnitData_PC_ASync_();
        unit.CopyFromUnit_PC(ref header, ref info, ref async);
        // Current and destination positions start equal, so the unit stands still until a test
        // changes DestMapPos.
        unit.CurrMapPos = unit.DestMapPos = pos;
        // HP is set after the copy from the PC data.
        unit.HP = 100;
        return unit;
    }

    static void Frames(int n)
    {
        // Each frame passes a step of 0.1, so Frames(30) steps 3.0 in total.
        for (var i = 0; i < n; i++) Engine.RunFrame(0.1f);
    }

    /// <summary>
    /// Passes when the two points lie within 0.001 of each other; the failure message prints both.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 0.001f, $"{expected} != {actual}");

    static void Idle(IActor actor) => actor.Model.AnimatorModel.Play(AnimatorLayerHash.Idle);

    [Fact]
    public void UnitFromServerDataBecomesActorWhoseModelWalksToItsDestination()
    {
        var unit = Unit(UNIT_TYPE.PC, 7, 100, new Vector3(1, 0, 1));
        unit.DestMapPos = new Vector3(5, 0, 1);

        var actor = _actors.Spawn(unit);
        Frames(1);

        Assert.IsType<NetActor>(actor);
        Assert.Same(actor, _actors.Find(7));
        var model = actor.Model.GameObject.transform;
        Assert.StartsWith("10", model.name);
        Idle(actor);
        Frames(3);
        // After three steps of 0.1 from x 1, the model has moved but has not yet reached the
        // destination at x 5.
        Assert.InRange(model.position.x, 1.01f, 4.99f);
        Frames(30);
        // Thirty more frames are enough to arrive, and the model then stays at the destination.
        Near(new Vector3(5, 0, 1), model.position);
    }

    IActor SpawnAt(UNIT_TYPE type, long quid, Vector3 pos)
    {
        // Monsters get class 200 and every other type gets class 100. One frame runs after the
        // spawn before the actor is returned.
        var actor = _actors.Spawn(Unit(type, quid, type == UNIT_TYPE.MONSTER ? 200 : 100, pos));
        Frames(1);
        return actor;
    }

    [Fact]
    public void AddUnitNoticeSpawnsItsActorWhereTheUnitStandsAndDeleteNoticeRemovesIt()
    {
        var handler = _c.Instantiate<UnitPacketHandler>();
        var monster = new UnitData_Monster_ { _kUnitIDX = 9, _iClassNo = 200, _nLevel = 3, _iHP = 50, _kUnitPos = new UnitPosition_ { _kPos = new Vector3(2, 0, 3) } };
        // Pushes the header and monster data, turns them into bytes, and wraps those bytes in a
        // new stream, the shape in which the handler reads a received packet.
        var add = Network.Stream.New(Network.Stream.New().Push(new AddUnit_Header_ { _eUnitType = UNIT_TYPE.MONSTER }).Push(monster).ToBytes());

        Assert.True(handler.Handle(STREAM_TYPE.NFY_ADD_UNIT, add));
        Frames(1);

        var actor = Assert.IsType<MonsterActor>(_actors.Find(9));
        // HP is 50 from the packet, not the 100 that the Unit helper would set.
        Assert.Equal(50, actor.ActorUnit.HP);
        Near(new Vector3(2, 0, 3), actor.Model.GameObject.transform.position);
        // The delete notice carries only the quid, pushed as a long (9L).
        Assert.True(handler.Handle(STREAM_TYPE.NFY_DELETE_UNIT, Network.Stream.New(Network.Stream.New().Push(9L).ToBytes())));
        Assert.Null(_actors.Find(9));
    }

    [Fact]
    public void MainActorSkillHitStrikesEnemiesInItsShapeUpToItsCountTargetFirstThenNearest()
    {
        var main = _actors.SpawnMainActor();
        Frames(1);
        var hit = new List<long>();
        // In the circle (radius 5): 11, 12, 13, 16 and the ally 15; in the box (2 wide, 6 deep): 11, 12, 13, 15.
        foreach (var (type, quid, x, z) in new[] { (UNIT_TYPE.MONSTER, 11L, 0f, 1f), (UNIT_TYPE.MONSTER, 12L, 0f, 2f), (UNIT_TYPE.MONSTER, 13L, 0f, 3f),
                     (UNIT_TYPE.MONSTER, 14L, 0f, 8f), (UNIT_TYPE.PC, 15L, 0f, 0.5f), (UNIT_TYPE.MONSTER, 16L, 3f, 0f) })
        {
            var actor = SpawnAt(type, quid, new Vector3(x, 0, z));
            // Records each actor's quid when its FlashDamage changes, so the list keeps the order
            // in which actors were struck.
            actor.InputModel.PropertyChanged += (_, e) => { if (e.PropertyName == nameof(InputModel.FlashDamage)) hit.Add(quid); };
        }
        main.Container.Resolve<TargetingModel>().TargetQuid.Value = 13;

        main.InputModel.CurrentUseSkillNo.Value = 1;
        main.Model.AnimEventTrigger.DoHit(new AnimationEvent());
        // Skill 1 strikes two: the target 13 first, then 11, which is the nearest at z 1.
        Assert.Equal(new[] { 13L, 11L }, hit);

        hit.Clear();
        main.InputModel.CurrentUseSkillNo.Value = 2;
        main.Model.AnimEventTrigger.DoHit(new AnimationEvent());
        // Skill 2 strikes three: the target 13, then 11 and 12 in order of distance. Neither skill
        // strikes 14, which lies outside both shapes, or 15, the PC ally.
        Assert.Equal(new[] { 13L, 11L, 12L }, hit);
    }
}
