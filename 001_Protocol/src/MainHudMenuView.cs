using System.Collections.Generic;

/// <summary>
/// The main HUD's menu: one button per screen, each asking for its screen by contents type, and a
/// back button that asks for none.
/// </summary>
public class MainHudMenuView : UxView<MainHudMenuViewModel>
{
    // The button's path in the frame, and the screen it opens: one line a screen.
    static readonly Dictionary<string, CONTENTS_TYPE> Buttons = new Dictionary<string, CONTENTS_TYPE>
    {
        { "Button_Back", CONTENTS_TYPE.NONE },
        { "Button_Character", CONTENTS_TYPE.CHARACTER_INFO },
        { "Button_ChronicleCard", CONTENTS_TYPE.SOUL_INVEN },
        { "Button_Consume", CONTENTS_TYPE.CONSUME },
        { "Button_Material", CONTENTS_TYPE.MATERIAL },
        { "Button_SummonShop", CONTENTS_TYPE.SHOP_GACHA },
        { "Button_Quiz", CONTENTS_TYPE.QUIZ_DAILY },
        { "Button_NewComer", CONTENTS_TYPE.REWARD_SERVEROPEN },
        { "Button_PartyDungeon", CONTENTS_TYPE.DUNGEON_PARTY },
        { "Button_ScenarioDungeon", CONTENTS_TYPE.DUNGEON_SCENARIO },
        { "Button_RuneDiskSkill", CONTENTS_TYPE.RUNE_DISK_SKILL },
    };

    protected override void OnFrameLoaded()
    {
        base.OnFrameLoaded();
        foreach (var button in Buttons)
            FrameTransform.LinkClick(button.Key, () => Model.OnClickContents.Execute(button.Value));
    }
}
