/*
 * Holds game-wide state in static fields shared by the scene scripts. These include references to
 * the active controllers and heroes, per-run counters, lifetime totals, flags and movement speeds.
 * Nothing here resets by itself: GameController.ResetGame clears score, coin, killNumber,
 * isGameOver and isKillBoss at scene start. GameController.GameOver writes the lifetime totals to
 * PlayerPrefs.
 */
using UnityEngine;
public class Data 
{
    public static Arrow arrowObj;
    public static bool isShootArrow;

    public static ThrowSkill throwSkill;
    public static SlashSkill slashSkill;
    public static Transfigure transFigure;
    public static Special special;
    public static GameController gameControl;

    public static bool isGameOver;
    /// <summary>
    /// Grows by 0.1 per frame in GameController.Update. It is shown and saved as its integer part.
    /// </summary>
    public static float score;
    public static int coin;
    public static int killNumber;
    /// <summary>
    /// The default balance is 1000. It is saved to PlayerPrefs only when no "AllCoin" key exists
    /// yet; otherwise GameController.Start overwrites it with the stored value.
    /// </summary>
    public static int allCoin = 1000;
    /// <summary>
    /// Lifetime kill totals. They are written to PlayerPrefs under matching "AllKill..." keys when
    /// the game ends.
    /// </summary>
    public static int allKillNumber;

    public static int allKillBoss1;
    public static int allKillBoss2;
    public static int allKillBoss3;

    /// <summary>
    /// Set by other code when a kill happens. GameController.NumBerKill consumes it to extend the
    /// multikill streak and then clears it.
    /// </summary>
    public static bool isCheckMultiKill;

    /// <summary>
    /// While true, CoinType removes regular coins, CoinManager stops spawning them and may spawn
    /// the next-map coin, and GameController shows bgCoin. CoinNextMap destroys itself once it
    /// turns false again.
    /// </summary>
    public static bool isKillBoss;
    public static bool isCheckDoubleJump;
    /// <summary>
    /// When set, pausing stops the Soundno sound and the end of the resume countdown restarts it.
    /// </summary>
    public static bool isSpecialSkill;
    public static bool isChecktimerSpecial;
    public static bool isThrowClick;
    public static bool isSlashClick;
    public static bool isTransfigureClick = true;
    /// <summary>
    /// Selects the "ChaoDead" death animation instead of "Dead" when the hero dies.
    /// </summary>
    public static bool isUpChao;
    public static bool isFly;
    public static float jumpForce;
    public static float jumpForceHold;
    public static float maxJumpTime;
    public static float maxJumpTimeIver;
    public static int vitality = 10;       
    public static float distanceTraveled;
    /// <summary>
    /// One reference per selectable hero. Only the one matching Panelshop.selectChar is read by the
    /// scripts here.
    /// </summary>
    public static CharController player;
    public static CharController2 player2;
    public static CharController3 player3;        
    public static bool isMovingThrow;
    public static float speedRoad;
    public static float speedRoad2;
    public static float speedRoad3;
    public static float speedPane;
    public static float speedBackGroundEnd;
    public static float speedBackGroundEnd2;
    public static float speedBackGroundEnd2_1;
    public static float speedBackGroundEnd3;
    public static float speedBackGroundEnd3_1;
    public static float speedBackGroundEnd3_2;
    public static float speedBackGroundEnd3_3;
    public static float speedBackGroundCoin;
    public static float speedHouse;
    /// <summary>
    /// Written to 7.5 by every CoinType on Start and read by each coin every physics step, so all
    /// regular coins share one speed.
    /// </summary>
    public static float speedCoin;
    public static float speedShield;
    public static float speedHeart;
    public static float speedMagnet;
   
    public static int allKillKiemsy;
    public static bool isDie1;
    public static float speedEnemy1;
    public static float enemyPosX1;
    public static float enemyPosY1;
    public static float enemyPosZ1;

    public static bool isDie2;
    public static float speedEnemy2;
    public static float enemyPosX2;
    public static float enemyPosY2;
    public static float enemyPosZ2;

    public static int allKillAmsat;
    public static float speedEnemy3;
    public static float enemyPosX3;
    public static float enemyPosY3;
    public static float enemyPosZ3;

    public static int allKillThuongsy;
    public static bool isDie4;
    public static float speedEnemy4;
    public static float enemyPosX4;
    public static float enemyPosY4;
    public static float enemyPosZ4;

    public static int allKillCungthu;
    public static float speedEnemy5;
    public static float enemyPosX5;
    public static float enemyPosY5;
    public static float enemyPosZ5;
}
