using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using Protocol;
using UnityEngine;
using Xunit;
using Zenject;

public class ModelTests
{
    /// <summary>
    /// CallerFilePath is filled in at compile time with this source file's path, so the tables are
    /// found next to the sources whatever the working directory is.
    /// </summary>
    static string TestsDir([CallerFilePath] string path = "") => Path.GetDirectoryName(path);

    /// <summary>
    /// Holds the table bindings the loader makes; the quest and quiz tests also bind their models
    /// into it.
    /// </summary>
    readonly DiContainer _tables = new DiContainer();
    readonly TableLoader _loader;

    public ModelTests()
    {
        // The shipped tables, through the game's register.
        _loader = new TableLoader(_tables, null, Path.Combine(TestsDir(), ".."));
        // Must run before any test resolves a table from the container.
        _loader.Initialize();
    }

    /// <summary>
    /// An id of 0 on the previous side makes the change an added quest, and 0 on the new side makes
    /// it a removal, as the steps below show.
    /// </summary>
    static Changed_Quest_ Change(int prevId, int prevProgress, int newId, int newProgress)
    {
        QuestProgress_ P(int id, int progress) => new QuestProgress_ { _iQuestId = id, _kProgressValue = new QeustInstance_ { _iQuestId = id, _iProgressValue = progress } };
        return new Changed_Quest_ { _kModifyInfo_Prev = P(prevId, prevProgress), _kModifyInfo_New = P(newId, newProgress) };
    }

    [Fact]
    public void QuestChangesFromTheServerAddProgressAndRemoveQuests()
    {
        // The controller needs this factory, with its four arguments, to build the QuestInfo for a
        // quest id it hasn't seen.
        _tables.BindFactory<int, QeustInstance_, bool, bool, QuestInfo, QuestInfo.Factory>();
        var model = new QuestModel();
        // Destroyed at the end so the object doesn't stay among the engine's shared objects for
        // later tests.
        var sceneManager = new GameObject().AddComponent<UnitySceneManager>();
        var controller = new QuestController(model, null, _tables.Resolve<QuestInfo.Factory>(), sceneManager);
        // Each subscription keeps the last quest its stream pushed, so Assert.Same can check which
        // object went out.
        IQuestInfo main = null, updated = null, done = null;
        model.MainQuest.Subscribe(q => main = q);
        model.WhenUpdateQuest().Subscribe(q => updated = q);
        model.WhenDonedContact().Subscribe(q => done = q);

        // From no quest to quest 810000001: the quest lands in QuestDic, becomes the main quest,
        // and takes its actor id and name from the tables.
        controller.Update(Change(0, 0, 810000001, 0));
        var quest = model.QuestDic[810000001];
        Assert.Same(quest, main);
        Assert.Equal(620000001, quest.ConditionActorID);
        Assert.Equal("Npc_Elder", quest.ConditionActorNameID);
        Assert.Equal(810000001, model.QuestDic[810000001].QuestID);

        // Same id with progress 0 to 1 updates the object already held rather than building a new
        // one.
        controller.Update(Change(810000001, 0, 810000001, 1));
        Assert.Same(quest, updated);
        Assert.Equal(1, quest.ProgressValue.Value);
        Assert.True(controller.DoneQuest(810000001));
        Assert.Same(quest, done);

        // A different id replaces the quest: only the new id stays, and its PreQuestID keeps the
        // id it replaced.
        controller.Update(Change(810000001, 1, 810000002, 0));
        Assert.Equal(new[] { 810000002 }, model.QuestDic.Keys);
        Assert.Equal(QUEST_TYPE.HUNT, model.QuestDic[810000002].QuestType);
        Assert.Equal(810000001, model.QuestDic[810000002].PreQuestID);

        controller.Update(Change(810000002, 0, 0, 0));
        Assert.Empty(model.QuestDic);
        UnityEngine.Object.DestroyImmediate(sceneManager.gameObject);
    }

    [Fact]
    public void ItemChangesFromTheServerUpdateTheInventoryAndItsCounts()
    {
        // The storage reads each item's data, such as its NameId, through the loader.
        var storage = new InventoryStorage(_loader);
        var changes = new List<INVENTORY_CHANGED_TYPE>();
        storage.WhenChangedInventory().Subscribe(e => changes.Add(e.ChangedType));
        var counts = new List<int>();

        // The counts go 0 to 5, 5 to 2 and 2 to 0, which the storage reports as ADD, MODIFY and
        // REMOVE.
        foreach (var (prev, now) in new[] { (0, 5), (5, 2), (2, 0) })
        {
            var change = new Changed_ItemInfo_ETC_ { _eInvType = INV_TYPE.IT_MATERIAL, _kItemNo = 190000001, _kItemCount_Prev = prev, _kItemCount_New = now };
            storage.UpdateInven(ref change);
            // The item exists only after the first step, so it is subscribed there; counts still
            // starts with 5, so the observable hands its current value to a new subscriber.
            if (prev == 0)
            {
                Assert.True(storage.TryGetItemByItemID(INV_TYPE.IT_MATERIAL, 190000001, out var item));
                Assert.Equal("Item_IronOre", item.ItemData.NameId);
                item.ObservableItemCount.Subscribe(counts.Add);
            }
        }

        Assert.Equal(new[] { INVENTORY_CHANGED_TYPE.ADD, INVENTORY_CHANGED_TYPE.MODIFY, INVENTORY_CHANGED_TYPE.REMOVE }, changes);
        Assert.Equal(new[] { 5, 2, 0 }, counts);
        // The removed material is gone from the list, though the test still holds its object.
        Assert.Empty(storage.GetItems(INV_TYPE.IT_MATERIAL));

        // Two swords, one of them replaced in its slot by a hairband: each item counts its own copies.
        foreach (var (pos, no) in new[] { (0, 110000001), (1, 110000001), (1, 110000002) })
        {
            var equip = new Changed_ItemInfo_Equip_ { _kItemPos = new ItemPos_ { f_inv_type = INV_TYPE.IT_EQUIP, f_inv_pos = (short) pos }, _kItemInst_New = new DB_ItemData_Equip_ { _kItemNo = no } };
            storage.UpdateInven(ref equip);
        }
        Assert.True(storage.TryGetItemByItemID(INV_TYPE.IT_EQUIP, 110000001, out var sword));
        Assert.True(storage.TryGetItemByItemID(INV_TYPE.IT_EQUIP, 110000002, out var hairband));
        // Slot 1's sword was replaced by the hairband, so one sword (slot 0) and one hairband
        // remain.
        Assert.Equal((1, 1), (sword.ItemCount, hairband.ItemCount));
    }

    [Fact]
    public void AnEmptiedOrReplacedEquipSlotTakesOneOffTheBookCountOfItsItem()
    {
        // A separate container and a TableRegister, so the book reads the tables on its own.
        var loader = new TableLoader(new DiContainer(), new TableRegister(), Path.Combine(TestsDir(), ".."));
        loader.Initialize();
        var book = new BookModel(loader);
        ItemPos_ Slot(short pos) => new ItemPos_ { f_inv_type = INV_TYPE.IT_EQUIP, f_inv_pos = pos };
        DB_ItemData_Equip_ Item(int no) => new DB_ItemData_Equip_ { _kItemNo = no };
        // Two copies held at entry, then one more gained.
        book.InitInven(new Dictionary<INV_TYPE, InvenEquip> { [INV_TYPE.IT_EQUIP] = new InvenEquip { _kContItemEquip = new Dictionary<short, DB_ItemData_Equip_> { [3] = Item(2001), [4] = Item(2001) } } });
        // Slot 5 raises 2001 from two copies to three; emptying slot 3 brings it to two, and
        // replacing slot 4 with 2002 to one, while 2002 gets one.
        var gained = new Changed_ItemInfo_Equip_ { _kItemPos = Slot(5), _kItemInst_New = Item(2001) };
        var emptied = new Changed_ItemInfo_Equip_ { _kItemPos = Slot(3) };
        var replaced = new Changed_ItemInfo_Equip_ { _kItemPos = Slot(4), _kItemInst_New = Item(2002) };
        book.UpdateInven(ref gained);
        book.UpdateInven(ref emptied);
        book.UpdateInven(ref replaced);
        Assert.True(book.TryGetBookInfo(2001, out var info));
        Assert.Equal(1, info.ItemCount);
        Assert.True(book.TryGetBookInfo(2002, out var replacing));
        Assert.Equal(1, replacing.ItemCount);
        // The empty slot's item number 0 never gets a book entry.
        Assert.False(book.TryGetBookInfo(0, out _));
    }

    [Fact]
    public void AQuizAnswerIsSentAndTheNextQuizShownAfterTheServerNotice()
    {
        var session = new FakeSession();
        var dispatcher = new Network.Dispatcher(session);
        _tables.BindInstance<Network.IDispatcher>(dispatcher);
        _tables.Bind<Model.EnterCountModel>().AsSingle();
        _tables.Bind<CoolTimeModel>().WithId("MAIN").AsSingle();
        // BindInterfacesAndSelfTo also binds the model's interfaces, so it and the handler and
        // dispatcher bound after it resolve as one instance each.
        _tables.BindInterfacesAndSelfTo<QuizInfoModel>().AsSingle();
        _tables.BindInterfacesAndSelfTo<MainGamePacketHandler>().AsSingle();
        _tables.BindInterfacesAndSelfTo<MessageDispatcher>().AsSingle();
        var quiz = _tables.Resolve<QuizInfoModel>();
        var vm = _tables.Instantiate<DailyQuizViewModel>();
        QuizInfo_ Info(byte curr, int no) => new QuizInfo_ { _byQuizCount_Total = 5, _byQuizCount_Curr = curr,
            _kCurrQuizElem = new Quiz_Elem_Impl_ { iQuizNo = no, _kContAnswerCandidate = new List<int> { 9101, 9102 } } };
        var first = Info(1, 900000001);
        quiz.SetQuizInfo(ref first);
        Assert.Equal(9001, vm.QuestionLocalIdx.Value);

        // The tick hands the request to the session; the view model then waits for the server's
        // answer.
        vm.SendAnswer(2);
        dispatcher.Tick();
        Assert.True(vm.WaitingPacket.Value);
        Assert.Equal([.. BitConverter.GetBytes((ushort) 1800), .. new byte[8], 2, 1, 2], session.Sent[0][6..^1]);

        // A map-service notice of one unit transaction whose single event is the next quiz, number
        // 2 of 5.
        session.OnRecv(Network.Stream.New().Push((short) ServiceSequence.MAP_SERVICE).Push(STREAM_TYPE.NFY_UNIT_TRAN).Push(UNIT_TRAN_TYPE.NONE)
            .Push(1).Push(UNIT_TRAN_EVENT_TYPE.QUIZ).Push(new Changed_Quiz_ { _kQuizInfo = Info(2, 900000002) }).ToBytes());
        dispatcher.Tick();
        // The notice alone doesn't change the shown question; after three one-second frames the
        // next quiz is up.
        Assert.Equal(9001, vm.QuestionLocalIdx.Value);
        for (var i = 0; i < 3; i++) Engine.RunFrame(1f);

        Assert.Equal(9002, vm.QuestionLocalIdx.Value);
        // 9102 is the second candidate, matching the answer 2 sent.
        Assert.Equal(9102, vm.AnswerIndex);
        Assert.False(vm.WaitingPacket.Value);
        Assert.Equal(2, vm.CurrentCount.Value);
    }
}
