/*
 * String constants for UI panel names, so code uses a named identifier instead of repeating each
 * literal. The string value, not the identifier, is the name that is used, and several differ from
 * their identifier. Because they are const, the values are compiled into each place that uses
 * them.
 */
using UnityEngine;

public class UIPanelNames
{
    public const string LogoPanel = "LogoMAIN";
    public const string LoadPanel = "Panel_LOADING";
    public const string HelpPanel = "Panel_Help";
    public const string AboutPanel = "Panel_ABOUT";
    public const string LotteryPanel = "Panel_Lottery";
    public const string RolePanel = "Role_Panel";
    public const string ToolsPanel = "Tools_Panel";
    /// <summary>
    /// The identifier omits the "_New" suffix that the value carries.
    /// </summary>
    public const string MissionPanel = "Panel_MISSION_New";
    public const string LevelLockPanel = "Panel_UNLOCK";
    public const string BoxPanel = "BoxOpenPanel";
    /// <summary>
    /// The values of these two end in "2" although the identifiers do not.
    /// </summary>
    public const string StrongerTipsPanel = "StrongerTipsPanel2";
    public const string StrongerChoosePanel = "StrongerChoosePanel2";
    /// <summary>
    /// The identifier and its value name different words; the value is "RoleupPanel".
    /// </summary>
    public const string DieUpdatePanel = "RoleupPanel";
    public const string DieOverPanel = "DieOverPanel";
    /// <summary>
    /// The identifier ends in 2 but the value contains "3".
    /// </summary>
    public const string DieOverPanel2 = "DieOver3Panel";
    public const string SuperPayPanel = "Panel_SuperGift";
    public const string RoleAllUnlockPanel = "RoleAllUnlockPanel";
    public const string CurrencyBuyPanel = "CurrencyBuyPanel";
    public const string CurrencyBuyPanel_2 = "CurrencyBuyPanel_2";
    public const string RoleStrongPanel = "RoleStrongerPanel";
    public const string PublicMenuPanel = "PublicMenuPanel";
    /// <summary>
    /// The identifier says Update while the value says Buy.
    /// </summary>
    public const string PetUpdatePanel = "PetBuyPanel";
    public const string GameVideoPanel = "game_DeadVideo";
    public const string GameDemoTipPanel1 = "game_demo";
    public const string ApplePayPanel = "apple_pay_panel";
    public const string PetPanel = "Pet_Panel";
    public const string CompletePanel = "game_COMPLETE";
    public const string PausePanel = "game_PAUSE";
    public const string RunningPanel = "game_running";
    public const string StartPanel = "game_START";
    public const string BossPanel = "boss_UI";
    public const string NutPayPanel = "nut_pay_panel";
    public const string PetHatchPanel = "PetHatchPanel";
    public const string PlayerUpdatePanel = "game_update";
    public const string PopPetPanel = "pet_tips";
    public const string GameBoxOpenPanel = "game_BoxOpen";
    public const string GameBoxOpenPanel2 = "game_BoxOpen2";
    public const string LoginRewardPanel = "Panel_Login";
    public const string SuggestPanel = "SuggestPanel";
    public const string DialogPanel = "DialogPanel";
    public const string RoleGiftPanel = "RoleGiftPanel";
}
