/*
 * Holds game-wide constants and shared settings: the UI reference size, scene, tag and animation
 * names, resource root paths, sound and pickup settings, enums for obstacles and controls, and
 * starting values for new save data. It also has two random helpers. Other code reads these
 * statics directly. LocalDataManager uses initId, initOperation, CurMusicSwitch, initCoins,
 * AdsState and initAdsTimer to build default save data when no save file exists.
 */
using System;
using UnityEngine;

public class CommonDefine
{


    /// <summary>
    /// Mutable, unlike the readonly defaults below. Its current value becomes the AdsState of a
    /// freshly created LocalData.
    /// </summary>
    public static bool AdsState = true;
    public static readonly int UI_SCREEN_WIDTH = 720;  //need
    public static readonly int UI_SCREEN_HEIGHT = 1280;//need

    public static readonly string LoginSceneName = "LoginScene";
    public static readonly string WaitSceneName = "Map_dengdaiqu";
    public static readonly string BattleSceneName = "Map_01";
    public static readonly string LoadingSceneName = "LoadingScene";

    /// <summary>
    /// Joins a 3-digit random number (Random.Range's int upper bound is exclusive, so 100..999),
    /// the current millisecond (0..999, not zero-padded) and one printable ASCII character
    /// (33..126). For example, 523, 47 and 'K' give "52347K", so the length varies from 5 to 7
    /// characters.
    /// </summary>
    public static string FN_GetSuuid()
    {
        int a = UnityEngine.Random.Range(100, 1000);
        int b = DateTime.Now.Millisecond;
        char c = (Char)UnityEngine.Random.Range(33, 127);
        return a + b.ToString() + c;
    }

    public class TagNames
    {
        public static readonly string Car = "Car";
        public static readonly string Player = "Player";
        public static readonly string UnTouchable = "UnTouchable";
        public static readonly string Begin = "Begin";
    }

    public class CharactorAnimationName
    {
        public static readonly string Idle = "Charactor_Idle";
        public static readonly string Run = "Charactor_Run";
        public static readonly string Death = "Charactor_Death";
    }


    public static class System_Setting_Sound
    {
        /// <summary>
        /// The derived Music_* fields below are computed once from these values when the class is
        /// first initialised. Static fields initialise in textual order, so these four are already
        /// set by then.
        /// </summary>
        public static float Main_Sound_Value = 75;     //主音量        
        public static float Effect_Sound_Value = 75;   //游戏音效音量
        public static float UI_Sound_Value = 100;      //UI音乐音量   
        public static float BGM_Value = 100;           //背景音量
        /// <summary>
        /// With the defaults, Effect is 75/100 * 75/100 = 0.5625, and UI and BGM are 75/100 *
        /// 100/100 = 0.75. Changing the settings above later does not recompute these fields.
        /// </summary>
        public static float Music_Effect = Main_Sound_Value * 1f / 100 * (Effect_Sound_Value / 100);
        public static float Music_UI = Main_Sound_Value * 1f / 100 * (UI_Sound_Value / 100);
        public static float Music_BGM = Main_Sound_Value * 1f / 100 * (BGM_Value / 100);
    }
    public static class System_Setting_basic
    {
        public static bool Is_Show_PickupInfo = false;       //是否显示拾取物品     
        public static bool Is_Pickup_Hihgrade = false;           //是否拾取高品质的物品
        public static bool Is_Pickup_under = false;

        public static bool Is_PickupSame_full = false;
        public static bool Is_Att_nearest = false;
        public static bool Is_Att_HPleast = false;
    }

    /// <summary>
    /// Bola = 4 and Drill = 15 equal the positions they would get anyway (bola_h is 14). Inserting
    /// a member earlier would still shift the members that follow each explicit value.
    /// </summary>
    public enum Barrier
    {
        Init,
        AirFanGrade2,
        AirFanGrade3,
        Rhombus,
        Bola = 4,
        AirFanGrade6,
        Gear,
        Mangler,
        RotateBola,//8
        RevolutionDoor,
        AirFanGrade1,
        AirFanGrade5,
        AirFanGrade7,
        AirFanGrade4,//13
        bola_h,
        Drill = 15,
        Hammer,
        Roadblock

    }
    public enum BarrierType
    {
        Type_Init,
        Type_one,
        Type_two,
        Type_Three
    }


    public enum CarOperation
    {
        Type_Joystick,
        Type_Tap,
    }

    public enum SyncAnimation
    {
        Error,
        Idle,
        Run,
        Death,
        Total,
    }

    public static readonly bool CurMusicSwitch = true;
    /// <summary>
    /// Left at the language defaults: Type_Joystick, 0 and 0.
    /// </summary>
    public static readonly CommonDefine.CarOperation initOperation;
    public static readonly int initAdsTimer;

    public static readonly int initId=1;
    public static readonly int initCoins;

    /// <summary>
    /// Rolls 0..99 and returns false when the roll is at most Probability, otherwise true. For
    /// Probability 30, rolls 0..30 (31 of 100 values) give false. Any value of 99 or more always
    /// gives false, and a negative value always gives true.
    /// </summary>
    public static bool FN_Probability(int Probability)
    {
        int b = UnityEngine.Random.Range(0, 100);
        if (b >= 0 && b <= Probability)
        {
            return false;
        }
        return true;
    }


    /// <summary>
    /// 根路径
    /// </summary>
    public static string RoadRootPath = "Prefabs/Road/";
    public static string PlayerRootPath = "Prefabs/Hero/";

    public static string EffectRootPath = "Effect/Prefabs/";
    public static string GoldRootPath = "Prefabs/GoldPrefabs/";
    public static string RoadBackRootPath = "Prefabs/barrier/";
}
