/*
 * Gathers the game's fixed tuning values in one class that has no methods and no field that can
 * change: links, starting amounts, character jump limits and speeds, invulnerability times, map
 * distances, and item, pet, relay, challenge, reward, hunt, warp and UI settings. Numbers and
 * strings are const, so the compiler copies their values into every place that uses them. Unity
 * Vector3 and Quaternion values cannot be const, so they are static readonly fields built once
 * when the class is first used. Nothing here derives one value from another, so values that must
 * agree have to be edited together by hand.
 */
using UnityEngine;

public class LJConfig
{

    public const int MAX_FREEITEMSHOP_URLLINK_COUNT = 4;

    public const string URL_FACEBOOK = "http://www.facebook.com/ExampleStudio";
    public const string URL_YOUTUBE = "http://www.youtube.com/user/ExampleChannel";
    public const string URL_TWITTER = "http://www.twitter.com/example_account?lang=ko";
    public const string URL_POLICY = "http://policy.example/legal_policy.html";
    /// <summary>
    /// Holds exactly the same string as URL_POLICY, so both entries open the same page; to make
    /// them differ, only this one needs to change.
    /// </summary>
    public const string URL_AGREMENT = "http://policy.example/legal_policy.html";

    public const string PUSH_ICON = "";
    public const string PUSH_SOUND = "";

    public const int INIT_GOLD = 1000;
    public const int INIT_CASH = 30;
    /// <summary>
    /// Has the same value, 2, as SET_CHARACTER_BASE further down. The class does not tie the two
    /// together, so editing one leaves the other as it is.
    /// </summary>
    public const int INIT_CHARID = 2;

    public const int MAX_POINT_SUPER_JUMP = 5;
    public const int MAX_POINT_FEVER = 75;

    //===============================================================
    // Character
    //===============================================================

    public const float DEFAULT_JUMP_HEIGHT = 1.0f;              // 기본 점프 높이
    public const float MAX_JUMP_HEIGHT_ADD = 0.2f;              // 최대 점프 높이 증감

    public const string BGM_PLAY_RESULT = "Audio/BGM/result_larva_bgm";     // BGM

    public const float CHAR_MOVE_INIT_SPEED = 0.5f;                         // 캐릭터 움직임 초기속도
    public const float CHAR_MOVE_INIT_START_SPEED_DELAY = 23f;              // 캐릭터 움직임 초기속도 유지 딜레이
    public const float CHAR_MOVE_END_JUMP_SPEED = 2f;                       // 캐릭터 움직임 마지막속도
    public const float CHAR_MOVE_END_JUMP_START_SPEED_DELAY = 12f;          // 캐릭터 움직임 마지막속도 유지 딜레이

    /// <summary>
    /// The giant starts at 1, double the character's 0.5 start speed, but ends at 1.5, below the
    /// character's 2. Its two hold delays, 50 and 35, are longer than the character's 23 and 12.
    /// </summary>
    public const float GIANT_MOVE_INIT_SPEED = 1f;                         // 캐릭터 움직임 초기속도
    public const float GIANT_MOVE_INIT_START_SPEED_DELAY = 50f;              // 캐릭터 움직임 초기속도 유지 딜레이
    public const float GIANT_MOVE_END_JUMP_SPEED = 1.5f;                       // 캐릭터 움직임 마지막속도
    public const float GIANT_MOVE_END_JUMP_START_SPEED_DELAY = 35f;          // 캐릭터 움직임 마지막속도 유지 딜레이

    public const float JUMP_BOTOOM_SCROLL_RATE = 5.5f;                      // 점프한 캐릭터 바닥에서 스크롤 효율

    public const float HIGH_LIMIT_NORMAL = 4.65f;                        // 높이 제한
    public const float HIGH_LIMIT_SUPER = 4.8f;                        // 높이 제한
    public const float HIGH_LIMIT_START_DASH = 4.75f;                        // 높이 제한
    /// <summary>
    /// At 5.05 this is the highest of all the HIGH_LIMIT values. HIGH_LIMIT_WARP at 0 is the
    /// lowest, and the time attack limit of 3.5 sits below every other one.
    /// </summary>
    public const float HIGH_LIMIT_LAST_DASH = 5.05f;                        // 높이 제한
    /// <summary>
    /// Equals HIGH_LIMIT_NORMAL (4.65), and the fever dash limit below equals HIGH_LIMIT_SUPER
    /// (4.8). They are separate constants, so each pair can be changed on its own.
    /// </summary>
    public const float HIGH_LIMIT_FEVER = 4.65f;                        // 높이 제한
    public const float HIGH_LIMIT_FEVER_DASH = 4.8f;                        // 높이 제한

    public const float HIGH_LIMIT_STAR = 4f;                             // 높이 제한
    public const float HIGH_LIMIT_REVIVE = 4f;                        // 높이 제한
    public const float HIGH_LIMIT_WARP = 0f;                        // 높이 제한

    public const float HIGH_LIMIT_TIMEATTACK_MODE = 3.5f;                        // 높이 제한


    public const float JUMP_SPEED_NORMAL = 1.2f;                        // 점프 속도
    public const float JUMP_SPEED_SUPER = 1.8f;                        // 점프 속도
    /// <summary>
    /// Has the same value, 2.2, as JUMP_SPEED_REVIVE.
    /// </summary>
    public const float JUMP_SPEED_STAR = 2.2f;
    public const float JUMP_SPEED_START_DASH = 3f;                      // 점프 속도
    public const float JUMP_SPEED_LAST_DASH = 2f;                      // 점프 속도
    public const float JUMP_SPEED_FEVER_DASH = 2f;                      // 점프 속도
    /// <summary>
    /// Worked out as JUMP_SPEED_SUPER 1.8 plus the 0.4 noted beside it, which gives 2.2. Changing
    /// the super speed does not move this value along with it.
    /// </summary>
    public const float JUMP_SPEED_REVIVE = 2.2f;                        // 부활 땐 엄청난 점프력에  대한 애니메이션에 맞춰 Speed + 0.4f;
    public const float JUMP_SPEED_WARP = 1f;                      // 점프 속도

    /// <summary>
    /// This is a multiplier rather than a speed: 1 would leave the speed it scales unchanged, and
    /// 1.4 raises it by 40 percent.
    /// </summary>
    public const float SPRING_JUMP_SPEED_RATE = 1.4f;                   // 스프링 이용시 점프 속도 배율

    /// <summary>
    /// Of the seven TIME_UNBEATABLE values, only the giant one is 3; the other six are all 2.
    /// </summary>
    public const float TIME_UNBEATABLE_GIANT = 3.0f;                    // 기간틱 무적 시간
    public const float TIME_UNBEATABLE_SHIELD = 2f;                     // 실드 무적 시간
    public const float TIME_UNBEATABLE_SHADOW = 2f;                     // 그림자 무적 시간
    public const float TIME_UNBEATABLE_SPRING = 2f;                     // 스프링 무적 시간
    public const float TIME_UNBEATABLE_MOVESPEED = 2f;                  // MOVESPEED 무적 시간
    public const float TIME_UNBEATABLE_JUMP = 2f;                       // JUMP 무적 시간
    public const float TIME_UNBEATABLE_WARP = 2f;                       // WARP 무적 시간

    public const float DEATH_JUMP_POWER = 2.2f;
    public const float DEATH_JUMP_SPEED = 0.3f;
    public const float DEATH_CHAR_NORMAL_ZPOS_MOVE = -0.7f;             // 기본 z축 움직임 값
    public const float DEATH_CHAR_WINDOW_SPEED = 10f;                   // 화면 밖에 나갔을 때 스피드
    public const float DEATH_CHAR_WINDOW_LIMITDIST = -3.5f;             // 끝까지 떨어지는 시간
    public const float DEATH_CHAR_FALL_SPEED = 10f;                     // 떨어지는 속도
    public const float DEATH_CHAR_SIDE_FLY_SPEED = 30f;                 // 벽에 박혀서 죽을 떄 날아가는 속도

    public const float DEATH_CHAR_FIRE_UP_SPEED = 3f;                     // 잠수함에 맞았을때 파이어업 스피드
    public const float DEATH_CHAR_FIRE_UP_POWER = 3f;                     // 잠수함에 맞았을때 파이어업 파워

    /// <summary>
    /// NORMAL at 1 is the smallest step. REVIVE, SUPER and FIRE_UP share 5, FEVER_DASH is 10, and
    /// STAR and LAST_DASH share the largest, 20.
    /// </summary>
    public const int JUMP_UP_FLOOR_NORMAL = 1;
    public const int JUMP_UP_FLOOR_REVIVE = 5;
    public const int JUMP_UP_FLOOR_SUPER = 5;
    public const int JUMP_UP_FLOOR_STAR = 20;
    public const int JUMP_UP_FLOOR_LAST_DASH = 20;
    public const int JUMP_UP_FLOOR_FEVER_DASH = 10;
    public const int JUMP_UP_FLOOR_FIRE_UP = 5;

    /// <summary>
    /// FEVER_SCALE_STEP is a whole count while the two values after it are floats. Three steps of
    /// 0.1 come to 0.3, the same figure as the step delay, but nothing here derives one from the
    /// other.
    /// </summary>
    public const int FEVER_SCALE_STEP = 3;
    public const float FEVER_SCALE_STEP_DELAY = 0.3f;
    public const float FEVER_SCALE_STEP_DURATION = 0.1f;

    //===============================================================
    // Map
    //===============================================================

    public const float LOAD_DISTANCE_FLOOR = 11f;
    /// <summary>
    /// Every DESTROY_DISTANCE except the character's, which is 10, is larger than
    /// LOAD_DISTANCE_FLOOR (11). The ground base distance, 20, is the largest.
    /// </summary>
    public const float DESTROY_DISTANCE_WALL = 16f;
    public const float DESTROY_DISTANCE_GROUND = 12f;
    public const float DESTROY_DISTANCE_GROUND_BASE = 20f;
    public const float DESTROY_DISTANCE_OBJECT = 12f;
    public const float DESTROY_DISTANCE_CHAR = 10f;
    public const float DESTROY_DISTANCE_WARP = 17f;

    public const float GROUND_QUAKE_BEGIN_DISTANCE = 9.2f;
    /// <summary>
    /// The random range bounds are ints while the start value is a float. If they feed Unity's
    /// Random.Range, the int overload excludes its maximum and the float overload includes it, so
    /// the types matter.
    /// </summary>
    public const int GROUND_QUAKE_RANDOM_RANGE_MIN = 0;
    public const int GROUND_QUAKE_RANDOM_RANGE_MAX = 4;
    public const float GROUND_QUAKE_RANDOM_RANGE_INIT = -1.5f;
    public const float GROUND_DROP_START_DELAY = 0.1f;

    //===============================================================
    // Camera
    //===============================================================

    public const float CAMERA_SCROLL_MAX_VALUE = 0.3f;
    public const float CAMERA_SCROLL_INC = 4.2f;
    public const float MONSTER_HIT_SHAKE_TIME = 2f;

    public const float TIMESCALE_STAR_TIME = 1f;
    public const float TIMESCALE_FIRE_TIME = 0.5f;

    //===============================================================
    // Item 
    //===============================================================
    public static readonly Quaternion ITEM_GIFTBOX_ROTATE_MOVING = Quaternion.Euler(new Vector3(0f, 180f, 0f));
    /// <summary>
    /// Together with the moving rotation above, a 180-degree turn about the y axis built by
    /// Quaternion.Euler, this identity (no rotation) gives the respawn pose the opposite facing
    /// about y.
    /// </summary>
    public static readonly Quaternion ITEM_GIFTBOX_ROTATE_RESPAWN = Quaternion.identity;

    public const float ITEM_GIFTBOX_MOVE_SPEED = 2f;                    // 선물상자의 이동 스피드
    public const float ITEM_GIFTBOX_RESPAWN_SPEED = 30f;                // 선물상자의 리스폰시 낙하 스피드
    /// <summary>
    /// More than twice the normal respawn drop speed of 30.
    /// </summary>
    public const float ITEM_GIFTBOX_RESPAWN_SPEED_JUMP = 70f;          // 선물상자의 리스폰시 슈퍼점프 종료 시점에 나올시의 낙하 스피드

    public static readonly Vector3 ITEM_SSUPERBOX_LOCAL_POS = new Vector3(0f, 1.5f, -0.3f);
    /// <summary>
    /// All components are zero, the same as Vector3.zero.
    /// </summary>
    public static readonly Vector3 ITEM_GRAVE_LOCAL_POS = new Vector3(0f, 0f, 0f);

    public const float ITEM_CREATE_COIN_MOVE_TIME = 2f;                 // 코인 이동 시간
    public const float ITEM_CREATE_COIN_DELAY = 0.3f;                   // 코인 이동 시간
    public const float ITEM_CREATE_COIN_ROTATE = -2000f;                // 코인 회전

    public const float ITEM_ROTATE = -240f;                             // 아이템 회전 스피드 z축

    public const float ITEM_MAGNET_GET_ITEM_DISTANCE = 2.5f;            // 캐릭터로부터 자석이 _+- 들어오는 거리(가로)

    public const float ITEM_SSUPERBOX_MOVE_SPEED = 1.5f;                    // 선물상자의 이동 스피드

    

    //===============================================================
    // Pet 
    //===============================================================

    public const float PET_MOVE_SPEED = 3f;                            // 펫 이동속도


    //===============================================================
    // Relay Race
    //===============================================================

    public const int RELAY_USE_DONUT_BASE = 1;
    public const int RELAY_USE_DONUT_RATE = 2;
    /// <summary>
    /// The int literal 10 is converted to the float 10f at compile time, like the 1 for
    /// RELAY_DELAY_TIME below.
    /// </summary>
    public const float RELAY_ABLE_TIME_MAX = 10;
    public const float RELAY_DELAY_TIME = 1;

    
  

    

    //===============================================================
    // Challenge
    //===============================================================
    public const int MAX_CHALLENGE_ITEM_COUNT = 5;
    public const int CHALLENGE_RANDOM_RANGE = 100;
    public const int MIN_CHALLENGE_FLOOR = 50;
    public const int MAX_CHALLENGE_REWARDITEM_COUNT = 3;
    /// <summary>
    /// 3600 seconds come to 60 minutes, one hour.
    /// </summary>
    public const int MAX_CHALLENGE_RESETTIME_MIN = 3600;            // 초


    // 시간
    public const int MAX_CHALLENGE_REMININGTIME_BASIC_MIN = 180;
    /// <summary>
    /// BASIC and BRONZE share 180. SILVER (480) and GOLD (720) rise from there, and GOLD is four
    /// times BASIC.
    /// </summary>
    public const int MAX_CHALLENGE_REMININGTIME_BRONZE_MIN = 180;
    public const int MAX_CHALLENGE_REMININGTIME_SILVER_MIN = 480;
    public const int MAX_CHALLENGE_REMININGTIME_GOLD_MIN = 720;

    







    //===============================================================
    // Mega jump
    //===============================================================
    public const int MIN_MEGAJUMP_FLOOR = 50;
    /// <summary>
    /// Uses the same minimum floor, 50, as MIN_CHALLENGE_FLOOR. The random box pair below doubles
    /// both the floor and the range.
    /// </summary>
    public const int MEGAJUMP_RANDOM_RANGE = 150;


    //===============================================================
    // RandomBox
    //===============================================================

    public const int MIN_RANDOMBOX_FLOOR = 100;
    public const int RANDOMBOX_RANDOM_RANGE = 300;






    //===============================================================
    // etc
    //===============================================================
    #region ETC

    public const int SET_CHARACTER_BASE = 2;
    public const int SET_CHARACTER_FACEBOOK = 3;


    // 강제 되살릴 시 delay time
    public const int PAUSE_RESUME_DELAY_TIME = 3;       // minute

    //===============================================================
    // Rival
    //===============================================================
    public const int RIVAL_RANDOM_VALUE = 25;
    public const float RIVAL_DELAY_TIME = 2.8f;
    public const int RIVAL_REWARD_DONUT = 3;

    //===============================================================
    // ResultReward
    //===============================================================

    // 랜덤박스
    public const int RANDOMBOX_ID_INGAME = 1;
    public const int RANDOMBOX_ID_CHALLENGE = 2;
    /// <summary>
    /// The five random box ids 1, 2, 4, 3 and 999 are all distinct even though TIME and AD are not
    /// listed in number order. A new id must not reuse any of them.
    /// </summary>
    public const int RANDOMBOX_ID_TIME = 4;
    public const int RANDOMBOX_ID_AD = 3;
    public const int RANDOMBOX_ID_FIXEDREWARD = 999;

    /// <summary>
    /// These counts copy values kept under the json keys named beside them. This class never reads
    /// that file, so a change on either side must be repeated on the other by hand.
    /// </summary>
    public const int FIXEDREWARD_INGAME_FRISTCOUNT = 5;           // fixedreward.json -> key : distance_fixed_reward_first_count
    public const int FIXEDREWARD_CHALLENGE_FRISTCOUNT = 5;        // fixedreward.json -> key : challenge_fixed_reward_first_count

    public const int FIXEDREWARD_INGAME_COUNT = 15;               // fixedreward.json -> key : distance_fixed_reward_count
    public const int FIXEDREWARD_CHALLENGE_COUNT = 15;            // fixedreward.json -> key : challenge_fixed_reward_count


    public const string PRUSSIAN_ACTION_SOUND = "Audio/SFX/Lj_sfx_wing_001";
    public static readonly Vector3 PRUSSIAN_INIT_POS = new Vector3(2.3f, 0f, -0.8f);
    public static readonly Vector3 PRUSSIAN_INIT_SCALE = new Vector3(0.8f, 0.8f, 0.8f);
    /// <summary>
    /// Holds Euler angles as a Vector3, not a Quaternion like the other rotations here. The code
    /// that uses it has to turn it into a rotation itself, for example with Quaternion.Euler.
    /// </summary>
    public static readonly Vector3 PRUSSIAN_INIT_ROTATE = new Vector3(0f, -88f, 0f);


    public const int MAX_TIMEREWARD_TIME_MIN = 180;


    public const int MAX_IGAWORKS_REALY_COUNT = 10;

    public const int MAX_STARTBOOSTER_VISIBLE_FLOOR = 0;


    #endregion
    //===============================================================
    // TimeAttackMode
    //===============================================================
    public const float TIME_ATTACK_FLICKER_LEFT_TIME = 5f;
    public const float TIME_ATTACK_FLICKER_DELAY = 0.3f;

    //===============================================================
    // Hunt
    //===============================================================

    public const int HUNT_FLOOR_MIN = 5;
    public static readonly Vector3 HUNT_INIT_POS = new Vector3(0f, -2.8f, -2.4f);
    /// <summary>
    /// Quaternion.Euler(-90, 0, 0) is a quarter turn about the x axis.
    /// </summary>
    public static readonly Quaternion HUNT_INIT_ROT = Quaternion.Euler(new Vector3(-90f, 0f, 0f));

    /// <summary>
    /// Lies 0.4 above the y of HUNT_INIT_POS (-2.8); it has the same number as that position's z.
    /// </summary>
    public const float HUNT_TARGET_POSY = -2.4f;
    public const float HUNT_RESPAWN_TIME = 1.5f;                        // 처음 시작시 Moving 하자마자 나타나는 딜레이시간
    public const float HUNT_RESPAWN_MOVING_TIME = 2f;
    public const float HUNT_DESTROY_MOVING_TIME = 0.5f;                 // 다 이동해서 없어지는 도중에 딜레이시간.

    public const string HUNT_MOVING_SOUND = "Audio/SFX/LJ_sfx_hurry";
    public const string HUNT_ATTACK_SOUND = "Audio/SFX/LJ_sfx_eat";

    //===============================================================
    // Warp Pipe
    //===============================================================     

    public const string WARP_PIPE_BEGIN_SOUND = "Audio/SFX/LJ_sfx_warf";

    public const float WARP_PIPE_BEGIN_TIME = 1f;
    public const float WARP_PIPE_END_TIME = 0.5f;

    /// <summary>
    /// Both warp positions share x 0 and z -2, so only y differs: from 9.16 down to -5.5, a drop of
    /// 14.66.
    /// </summary>
    public static readonly Vector3 WARP_PIPE_BEGIN_POS = new Vector3(0f, 9.16f, -2f);
    public static readonly Vector3 WARP_PIPE_END_POS = new Vector3(0f, -5.5f, -2f);

    public const float WARP_PIPE_BEGIN_END_LENGTH = 2f;
    public const float WARP_PIPE_END_END_LENGTH = 4f;
    public const float WARP_FADE_OUT_DELAY = 0.5f;
    public const float WARP_FADE_IN_DELAY = 1f;


    //===============================================================
    // UI
    //===============================================================     
    #region UI

    public const float UI_CHARACTER_SCALE_MIN = 0.8f;
    public const float UI_CHARACTER_SCALE_MAX = 1.3f;
    /// <summary>
    /// The selected scale, 1.15, lies between the minimum of 0.8 and the maximum of 1.3.
    /// </summary>
    public const float UI_CHARACTER_SCALE_SELECT = 1.15f;
    public const int UI_CHARACTER_LEVEL_MAX = 6;       // 0 ~ 5

    // READY GO 딜레이
    public const float UI_READY_DELAY = 1.5f;
    /// <summary>
    /// Run one after the other, the ready and go delays add up to 2 seconds.
    /// </summary>
    public const float UI_GO_DELAY = 0.5f;
    
    #endregion

    //==============================================================================================
    // Admob
    //==============================================================================================
    public const int ADMOB_AD_PLAY_RATE = 25;
}
