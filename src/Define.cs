using UnityEngine;

/// <summary>
/// Constants shared across the game.
/// </summary>
public static class Define
{
    public const bool IS_SERVICE_VER = true;
    public const bool IS_NONE_NETWORK_MODE = true;

    public const string fanPageUrl = "https://fanpage.example/game/";

    public const int continueFish = 20;
    public const int igluMaxLevel = 12;     //이글루 
    public const int fishMax = 5;
    public const int fishScore = 1000;
    public const int defaultTIme = 15;
    /// <summary>
    /// Stage timing, scoring and limit settings.
    /// </summary>
    public const int stageSkipBaseValue = 999999;
    public const int remainTimeScore = 520;
    public const int bonusCircleScore = 1000;
    public const int bonusLineScore = 1000;
    public const float bonusStageDefaultSpeed = 2.6f;
    public const int adballoon_interval = 0;    //광고 풍선은 0단위로 스테이지를 플레이
    /// <summary>
    /// With 25 stages per field, the boss is at position 15 of each field.
    /// </summary>
    public const int stageCountOfField = 25;    //한 장의 빙판에 구성된 스테이지 수.
    public const int bossIndexOfField = 15;     //필드의 보스의 위치.
    public const int characterMaxLevel = 5;     //캐릭터 최대 레벨
    public const int additionalContentsUsableLevel = 6; //추가 컨텐츠가 활성화되는 최소 레벨
    public const int skillMaxCount = 3;     //스킬 최대 갯수.
    public const int mainObjectMaxCount = 3;//메인 오브젝트 최대 갯수.

    public const float whaleBustPower = 2.5f;   //고래 굴절력.

    public const float raceDefaultTime = 30.0f;     //레이스 스테이지 게임 제한 시간
    public const float raceAddTime = 10.0f;         //추가 시간

    //PATHs
    public const string hero_res_path = "Heroes/";
    /// <summary>
    /// Same folder as the "MapData/stage" path used in Global.LoadMapHeaderAndBody.
    /// </summary>
    public const string stage_map_path = "MapData/stage";

    //FILENAMEs
    public const string social_data_filename = "social_data";
    public const string notice_data_filename = "notice_data";
    /// <summary>
    /// File names used for saved and loaded data.
    /// </summary>
    public const string stage_data_filename = "stage";
    public const string store_data_filename = "store";
    public const string skill_data_filename = "skill";
    public const string character_data_filename = "hero";
    public const string igloo_store_data_filename = "igloo_store";
    public const string save_data_filename = "save_data";
    public const string save_data_cache_filename = "save_cache_data";
    public const string account_file_name = "account_data";
    public const string config_data_filename = "config_data";
    public const string server_data_backup = "server_data";       // accoutn_data.json을 서버에 올린 것을 백업.
    public const string language_filename = "language_data";

    public const string ENCRYPT_KEY = "YOUR_ENCRYPT_KEY";

    public const string no_ads_item_sku = "no_ads_item";
    public static string server_prefix = string.Empty;
}
