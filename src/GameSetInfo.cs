/// <summary>
/// Computes volume levels by scaling the master setting by a per-channel setting, each divided by
/// 100; for example, main 80 and effect 50 give 0.8 × 0.5 = 0.4 from Music_Effect.
/// </summary>
public class GameSetInfo : GameMusicMonoSingleTon <GameSetInfo>
{


    public void FN_Init() {


    }


    public float Music_Effect()
    {
        return CommonDefine.System_Setting_Sound.Main_Sound_Value / 100.0f * (CommonDefine.System_Setting_Sound.Effect_Sound_Value / 100.0f);
    }

    public float Music_UI()
    {
        return CommonDefine.System_Setting_Sound.Main_Sound_Value / 100.0f * (CommonDefine.System_Setting_Sound.UI_Sound_Value / 100.0f);
    }


    public float Music_BGM()
    {
        return CommonDefine.System_Setting_Sound.Main_Sound_Value / 100.0f * (CommonDefine.System_Setting_Sound.BGM_Value / 100.0f);
    }

}
