/*
 * The constructor's Clear makes sure slots 0 to 3 exist, so CharacterSlotModel can be indexed by
 * any of them. A server list is laid into the slots in enumeration order, and slots past its end
 * go back to their placeholder state. SelectedSlot and PrevSelectedSlot start at -1, which matches
 * no slot, so SelectedSlotModel is null until a slot is chosen.
 */
using System.Collections.Generic;
using UniRx;

namespace Model
{
    // The lobby's character slots and which one is selected. A slot without a character holds its own index (0..3) as QUID.
    public class Account
    {
        private const int SlotCount = 4;
        private readonly ReactiveCommand<long> _whenDeletedCharacter = new ReactiveCommand<long>();
        private readonly ReactiveCommand _whenCharacterCreateSucess = new ReactiveCommand();

        public Account()
        {
            Clear();
        }

        public Dictionary<int, CharacterSimpleModel> CharacterSlotModel { get; } = new Dictionary<int, CharacterSimpleModel>();
        public int SelectedSlot { get; set; } = -1;
        public int PrevSelectedSlot { get; set; } = -1;
        public string AccessToken { get; set; }

        public CharacterSimpleModel SelectedSlotModel => CharacterSlotModel.TryGetValue(SelectedSlot, out var model) ? model : null;

        // Characters fill the slots in the order given; the rest are emptied.
        public void SetCharacterInfoList(IDictionary<long, Protocol.CharacterSimpleData_> characters)
        {
            // Example: with two characters, slots 0 and 1 take them and slots 2 and 3 are cleared,
            // their QUIDs becoming 2 and 3. A list longer than the slots present adds a slot for
            // each extra character, since GetSlot creates any that is missing.
            var slot = 0;
            foreach (var character in characters)
                GetSlot(slot++).Set(character.Key, character.Value);
            for (; slot < CharacterSlotModel.Count; slot++)
                CharacterSlotModel[slot].Clear();
        }

        public void CharacterCreateSucess() => _whenCharacterCreateSucess.Execute();

        public ReactiveCommand WhenCharacterCreateSucess() => _whenCharacterCreateSucess;

        public ReactiveCommand<long> WhenDeletedCharacter() => _whenDeletedCharacter;

        public void Clear()
        {
            for (var slot = 0; slot < SlotCount; slot++)
                GetSlot(slot).Clear();
            // -1 matches no slot key, so SelectedSlotModel returns null after a clear.
            SelectedSlot = -1;
            PrevSelectedSlot = -1;
        }

        private CharacterSimpleModel GetSlot(int slot)
        {
            // Creates the slot on first use, keyed by and built with the same index.
            if (!CharacterSlotModel.TryGetValue(slot, out var model))
                CharacterSlotModel.Add(slot, model = new CharacterSimpleModel(slot));
            return model;
        }

        public class CharacterSimpleModel
        {
            private readonly int _slot;

            public CharacterSimpleModel(int slot)
            {
                _slot = slot;
                Clear();
            }

            public long QUID { get; set; }
            public string Name { get; set; }
            public int ClassNo { get; set; }
            public int Level { get; set; }

            public void Set(long quid, Protocol.CharacterSimpleData_ data)
            {
                QUID = quid;
                Name = data._strUnitName;
                ClassNo = data._iClassNo;
                Level = data._nLevel;
            }

            // The class stays, so a new character for this slot is made with it.
            public void Clear()
            {
                // The placeholder QUID is the slot index, e.g. slot 2 gets QUID 2.
                QUID = _slot;
                Name = string.Empty;
                Level = 0;
            }
        }
    }
}
