/// <summary>
/// Shared game enums.
/// </summary>
public class DataType
{
	/// <summary>
	/// 0 None, 1 char_papa, 2 char_mama, 3 char_pipi, 4 char_malamute, 5 char_snowMan
	/// </summary>
    [System.Serializable]
    public enum HeroType {
        NONE = 0,
        PAPA_PENGUIN,
        MAMA_PENGUIN,
        POLAR_BEAR,
        MALAMUTE,
        SNOWMAN,
        BLACK_PENGUIN,
        MAX,
    }

    public enum Goods
    {
        /// <summary>
        /// NONE is -1 so that FISH starts at 0, matching the numbered comments.
        /// </summary>
        NONE    =   -1,
        FISH,       //   0 물고기 (하트)
        CASH,       //   1 캐쉬
        ICE,        //   2 얼음   (시계)
        MAX,    //비교용
    }

    [System.Serializable]
    public enum Item
    {
        /// <summary>
        /// NONE is 0. Values are used as ints in "ITEM_" localization keys, so reordering changes
        /// which text is shown.
        /// </summary>
        NONE,
        FISH,               //아이템 - 물고기     
        CHARACTER,          //아이템 - 캐릭터     
        ICE,                //아이템 - 얼음       
        NO_ADS_ITEM,        //아이템 - 노애드     
        MAX,                //아이템 - 맥스
    }

    public enum eMAPINFO_OBJ_LIST
    {
        nothing = 0,            //170807 블럭없음을 안드로스튜디오 소스와 맞춤 
        iceNormal = 1,          //평범한 일반 얼음
        iceBreak,               //금이 가는 얼음 (날카로운 끝에 닿으면 깨짐)
        iceMoveStop,            //움직이지 않는 얼음 (선택후 길 닿으면 움직임)
        iceMelt,                //녹는 얼음 (지나가면 일정시간 후에 물이됨)
        iceRing,                //돌고 있는 얼음 (빙판 왼쪽 상단 축을 기준으로 시계방향으로 회전)
        iceSwitch,              //스위치 (스위치 밟으면 다이어게이트가 움직임(그 방향으로 막고있던얼음 제거))

        shark,                  //샤크
        swordFish,              //소드피쉬 (민어)
        blowFish,               //복어
        starFish,               //불가사리
        turtle,                 //바다거북
        seal,                   //물개
        octopus,                //문어 (문어는 낙타 스킬에 맞으면 소멸, 그 외에 스킬은 다 무시함)
        crevas,                 //크레바스 빙하 블럭을 철거해 밟으면 낙하지점으로 이동시킴
        snowBall,               //snowball
        Tree,                   //tree
        slideIce,               //얼음구간(한쪽 방향으로 미끄러짐) 미끌미끌
        whale,                  //고래
        tunnel,                 //터널
        
        /// <summary>
        /// These members take the numbers that follow tunnel, so entries inserted above shift them.
        /// </summary>
        iceMoveAlways,          //항상 움직이는 얼음
        iceMoveOneway,          //한쪽 방향으로 움직이는 얼음
        crab,

        /// <summary>
        /// Boss types use numbers spaced by 100, set apart from normal objects.
        /// </summary>
        boss_shark = 100,       //보스샤크
        boss_lobster = 200,     //보스 가재
        boss_turtle = 300,      //보스 거북
        boss_noname = 400,      //보스 아직 이름없음
    }
}
