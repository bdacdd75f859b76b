/*
 * Keeps a character's learned skill levels, rune disk slots and default skill slots, and announces
 * changes through UniRx commands. The Set... methods replace a whole collection at once, while
 * LearnSkill, ChangedSlotRuneDisk and ChangedDefaultSkillslot apply single updates. The
 * default-attack flag depends on the DefSkillTable that the constructor's subscription fills in.
 * Skills recorded before the tables arrive therefore never set that flag. Dispose ends that
 * subscription.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;

public class LearnedSkillModel : IEnumerable<KeyValuePair<int, byte>>, IDisposable
{
    public LearnedSkillModel(TableLoader tableLoader)
    {
        // The table may arrive after construction. Until then _defSkill stays null and
        // CheckDefaultAttck answers false.
        tableLoader.ObserveGetTables().Subscribe(c =>
        {
            this._defSkill = c.Resolve<DefSkillTable>();
        }).AddTo(this._disposables);
    }

    DefSkillTable _defSkill;
    /// <summary>
    /// Maps skill number to level.
    /// </summary>
    readonly ReactiveDictionary<int, byte> _kContSkill = new ReactiveDictionary<int, byte>();
    readonly ReactiveCommand _setLearnedSkill = new ReactiveCommand();
    readonly ReactiveCommand<int> _addLearnedSkill = new ReactiveCommand<int>();
    readonly ReactiveCommand<int> _changedLearnedSkill = new ReactiveCommand<int>();

    public bool TryGetValue(int skillNo, out byte level)
    {
        return this._kContSkill.TryGetValue(skillNo, out level);
    }

    public IEnumerator<KeyValuePair<int, byte>> GetEnumerator() { return this._kContSkill.GetEnumerator(); }
    IEnumerator IEnumerable.GetEnumerator() { return this.GetEnumerator(); }

    public IObservable<Unit> WhenSetLearnedSkill { get { return this._setLearnedSkill.AsObservable(); } }
    public IObservable<int> WhenAddLearnedSkill { get { return this._addLearnedSkill.AsObservable(); } }
    public IObservable<int> WhenChangedLearnedSkill { get { return this._changedLearnedSkill.AsObservable(); } }

    /// <summary>
    /// Maps slot index to the stored id; keys come from list positions in SetRuneDisk or from
    /// explicit indexes in ChangedSlotRuneDisk.
    /// </summary>
    readonly ReactiveDictionary<byte, int> _kContRuneDisk = new ReactiveDictionary<byte, int>();
    readonly ReactiveCommand<byte> _addRuneDisk = new ReactiveCommand<byte>();
    readonly ReactiveCommand<byte> _changedRuneDisk = new ReactiveCommand<byte>();

    public bool TryGetValueRuneDisk(byte index, out int skillNo)
    {
        return this._kContRuneDisk.TryGetValue(index, out skillNo);
    }
    public IEnumerator<KeyValuePair<byte, int>> GetEnumeratorRuneDisk() { return this._kContRuneDisk.GetEnumerator(); }
    public IObservable<byte> WhenAddRuneDisk { get { return this._addRuneDisk.AsObservable(); } }
    public IObservable<byte> WhenChangedRuneDisk { get { return this._changedRuneDisk.AsObservable(); } }

    readonly ReactiveCollection<byte> _kContDefaultSkillSlot = new ReactiveCollection<byte>();
    public ReactiveCollection<byte> DefaultSkillSlot { get { return this._kContDefaultSkillSlot; } }

    readonly ReactiveProperty<bool> _isLearnedDefaultAttack = new ReactiveProperty<bool>(false);
    public bool IsLearnedDefaultAttack
    {
        get { return this._isLearnedDefaultAttack.Value; }
    }
    public IObservable<bool> WhenLearnedDefaultAttack
    {
        get { return this._isLearnedDefaultAttack; }
    }

    readonly ReactiveCommand<bool> _changedSlotRuneDisk = new ReactiveCommand<bool>();
    public IObservable<bool> WhenChangedSlotRuneDisk
    {
        get { return this._changedSlotRuneDisk; }
    }


    /// <summary>
    /// Clears first, so a null argument leaves the model empty with the flag false, and
    /// WhenSetLearnedSkill is not raised. The flag is ORed per entry, so one DEFAULT skill anywhere
    /// makes it true. WhenSetLearnedSkill fires once after all entries, not once per skill.
    /// </summary>
    public void SetSkill(ref Dictionary<int, byte> kContSkillLv)
    {
        this._kContSkill.Clear();
        this._isLearnedDefaultAttack.Value = false;
        if (kContSkillLv == null)
        {
            return;
        }
        foreach (KeyValuePair<int, byte> item in kContSkillLv)
        {
            this._kContSkill.Add(item.Key, item.Value);

            this._isLearnedDefaultAttack.Value |= this.CheckDefaultAttck(item.Key);
        }

        this._setLearnedSkill.Execute();
    }

    /// <summary>
    /// A null argument leaves the list empty; otherwise ClearAndAddRange replaces its contents.
    /// </summary>
    public void SetDefaultSkillSlot(ref List<byte> kContDefaultSkillSlot)
    {
        this._kContDefaultSkillSlot.Clear();
        if (kContDefaultSkillSlot == null)
        {
            return;
        }
        this._kContDefaultSkillSlot.ClearAndAddRange(kContDefaultSkillSlot);
    }

    /// <summary>
    /// Returns true only when the table is loaded, the skill is found, and its type is DEFAULT.
    /// </summary>
    private bool CheckDefaultAttck(int skillNo)
    {
        if (_defSkill == null)
            return false;
        var data = _defSkill.FindData(skillNo);
        if (data == null)
            return false;

        if (data.Skill_Type == Protocol.SKILL_TYPE.DEFAULT)
        {
            return true;
        }
        return false;
    }
    public bool TryGetLevel(int skillIndex, out byte level)
    {
        return this._kContSkill.TryGetValue(skillIndex, out level);
    }

    /// <summary>
    /// Returns 0 for an unknown skill, the same as for a skill stored at level 0.
    /// </summary>
    public byte LearnedSkillLv(int skillNo)
    {
        byte lv = 0;
        if (this._kContSkill.TryGetValue(skillNo, out lv))
        {
            return lv;
        }
        return 0;
    }

    /// <summary>
    /// Levels only go up. With current level 2, lv 3 is stored, raises WhenChangedLearnedSkill and
    /// returns true, while lv 2 or 1 returns false and changes nothing. A new skill is added at any
    /// level, even 0, and raises WhenAddLearnedSkill. The default-attack flag is updated for any lv
    /// above 0 before that check, even when the level is then rejected.
    /// </summary>
    public bool LearnSkill(int skillNo, byte lv)
    {
        byte currentLv = 0;
        if (0 < lv)
        {
            this._isLearnedDefaultAttack.Value |= this.CheckDefaultAttck(skillNo);
        }

        if (this._kContSkill.TryGetValue(skillNo, out currentLv))
        {
            if (currentLv < lv)
            {
                this._kContSkill[skillNo] = lv;
                this._changedLearnedSkill.Execute(skillNo);
                return true;
            }
        }
        else
        {
            this._kContSkill.Add(skillNo, lv);
            this._addLearnedSkill.Execute(skillNo);
            return true;
        }
        return false;
    }

    /// <summary>
    /// List positions become keys: [101, 205] gives {0:101, 1:205}. WhenChangedSlotRuneDisk(false)
    /// fires before the null check, so even a null list signals a reset. No per-slot add events are
    /// raised.
    /// </summary>
    public void SetRuneDisk(ref List<int> kContRuneDisk)
    {
        this._kContRuneDisk.Clear();
        this._changedSlotRuneDisk.Execute(false);

        if (kContRuneDisk == null)
        {
            return;
        }
        for (byte i = 0; i < kContRuneDisk.Count; ++i)
        {
            int skillNo = kContRuneDisk[i];
            this._kContRuneDisk.Add(i, skillNo);
        }
    }

    /// <summary>
    /// Raises WhenChangedSlotRuneDisk(true) before the per-slot event. That event is
    /// WhenChangedRuneDisk for an existing slot, or WhenAddRuneDisk for a new one.
    /// </summary>
    public void ChangedSlotRuneDisk(byte index, int runeDiskId)
    {
        int skillNo = 0;
        if (this._kContRuneDisk.TryGetValue(index, out skillNo))
        {
            this._kContRuneDisk[index] = runeDiskId;
            this._changedSlotRuneDisk.Execute(true);
            this._changedRuneDisk.Execute(index);
        }
        else
        {
            this._kContRuneDisk.Add(index, runeDiskId);
            this._changedSlotRuneDisk.Execute(true);
            this._addRuneDisk.Execute(index);
        }
    }

    /// <summary>
    /// Indexes at or beyond the current count are ignored, so the list never grows here.
    /// </summary>
    public void ChangedDefaultSkillslot(int index, byte lv)
    {
        if (index < this._kContDefaultSkillSlot.Count)
        {
            this._kContDefaultSkillSlot[index] = lv;
        }
    }

    readonly CompositeDisposable _disposables = new CompositeDisposable();
    /// <summary>
    /// Ends the table subscription made in the constructor.
    /// </summary>
    public void Dispose()
    {
        this._disposables.Dispose();
    }
}
