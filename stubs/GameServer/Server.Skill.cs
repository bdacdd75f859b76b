// The stand-in server's skill learning (REQ_SKILL_PROCESS LEARN, a rune-disk bloom among them): the skill's next level is
// learned when its level-up cost row allows it (the character's level, the gold and the item, which are taken); else refused.
using System.Linq;
using Protocol;

namespace GameServer
{
    public partial class Server
    {
        private Notice Learn(Character character, int skillNo)
        {
            var learned = character.Unit._kContLearnedSkill;
            var level = learned.TryGetValue(skillNo, out var now) ? now : 0;
            var cost = Table("Skill/Skill_LevelUp_Cost").Values.FirstOrDefault(r => Number(r, "SKILL_ID") == skillNo && Number(r, "LEVEL") == level + 1);
            if (cost == null)
                return Refuse(STREAM_TYPE.REQ_SKILL_PROCESS, "no next level");
            var itemNo = Number(cost, "REQ_ITEM_ID");
            var itemCount = Number(cost, "REQ_ITEM_COUNT");
            var itemRow = Item(itemNo);
            if (character.Unit._nLevel < Number(cost, "NEED_LEVEL"))
                return Refuse(STREAM_TYPE.REQ_SKILL_PROCESS, "level too low");
            if (Money(character, MONEY_TYPE.GOLD) < Number(cost, "NEED_MONEY"))
                return Refuse(STREAM_TYPE.REQ_SKILL_PROCESS, "not enough gold");
            if (itemNo != 0 && (itemRow == null || ItemCount(character, Cell<INV_TYPE>(itemRow, "INVTYPE"), itemNo) < itemCount))
                return Refuse(STREAM_TYPE.REQ_SKILL_PROCESS, "not enough items");

            var notice = new Notice();
            AddMoney(character, notice, MONEY_TYPE.GOLD, -Number(cost, "NEED_MONEY"));
            if (itemNo != 0)
                AddItem(character, notice, itemNo, -itemCount);
            learned[skillNo] = (byte) (level + 1);
            Add(notice, UNIT_TRAN_EVENT_TYPE.SKILL_LEARNED, new Changed_Skill_ { _iSkillNo = skillNo, _bySkillLv_New = learned[skillNo] });
            return notice;
        }
    }
}
