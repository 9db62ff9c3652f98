/*
 * 以下是音效文件名，请勿修改
 * BATTLE_MUSIC 战斗中的技能音效
 * UI_MUSIC UI音效
 * BGM 场景背景音
*/

public class MusicCommonDefine
{
    /// <summary>
    /// 音效类型
    /// </summary>
    public enum MusicType
    {
        /// <summary>
        /// Bgm is pinned to 0 and the others follow in order, so inserting a member shifts the
        /// numbers of all the ones after it.
        /// </summary>
        Bgm = 0,
        BattleMusic1,
        BattleMusic2,
        UIMusic,
    };

    public enum Bgm
    {
        bm_login = 0,
        bm_hall,
        ui_bgm_new,
        bm_parachute
    };

    public enum BattleMusic
    {
        /// <summary>
        /// Each enum member's name is used as the sound file name, so renaming a member changes
        /// which file it refers to.
        /// </summary>
        racing_gold = 0,//金币

        racing_vehicle_start_car_1,//赤兔启动冲刺
        vehicle_run_car_1,//赤兔奔跑
        vehicle_start_car_2,//玄甲车启动冲刺
        vehicle_run_car_2,//玄甲车奔跑
        vehicle_ram_car,//撞车音效
        vehicle_run_airplane_1,//飞机跑步音效
        ui_determine,//提示音
    };

    /// <summary>
    /// UI 音效
    /// </summary>
    public enum UIMusic
    {
        ui_open = 0,
        ui_close,
        ui_determine,
        ui_click,
        ui_gold,
        ui_diamond,
        ui_end,
        ui_win
    }
};
