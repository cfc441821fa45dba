/*
 * Drives one button in the level-select table. Its level number comes from the GameObject name,
 * and its star count is read from and written back to PlayerPrefs. UpdateGui redraws the button's
 * enabled state and its three star sprites. P_Levels calls SetLevelNum on every button at start
 * and later calls UpdateAllLevelGui. A click makes this level current, refreshes all buttons,
 * fades the GUI out and sets easy difficulty. SetLevelNum must run after Awake, because it writes
 * to the label that Awake finds.
 */
using System;
using UnityEngine;

public class LevelGui : MonoBehaviour
{
    public bool IsUnlocked
    {
        // A level counts as unlocked while its number is at most the unlocked count, so with
        // LevelUnlockedCnt at 3, levels 1 to 3 are open.
        get { return ALRORIOSingleton<P_Levels>.I.LevelUnlockedCnt >= LevelNum; }
    }

    /// <summary>
    /// Key prefix for saved stars; level 3 is stored under "LevelStars3".
    /// </summary>
    private const string STAR_SAVE = "LevelStars";
    public const string STAR_ON = "Star copy";
    public const string STAR_OFF = "StarGreyed";
    private const string SPRITE_SELECTED = "NormalSmallLevelButton";
    private const string SPRITE_NORMAL = "SmallLevelButtonHovered";
    private const float TWEEN_SCALE = 1.2f;
    private const float TWEEN_TIME = 0.4f;

    public int LevelNum;
    public float TimeToComplete;
    public float PractiseTimeToComplete;
    
    public int Stars;

    [SerializeField]
    private UILabel _label;

    [SerializeField]
    private UIButton _imageButton;
    private TweenScale _tweenScale;

    [SerializeField]
    private UISprite _star1;
    [SerializeField]
    private UISprite _star2;
    [SerializeField]
    private UISprite _star3;

    private Vector3 _defaultScale;

    [SerializeField]
    public float Star2Time;

    [SerializeField]
    public float Star3Time;

    [SerializeField]
    public ParkingChecker.TypeOfParking ParkingType;

    private void Awake()
    {
        _imageButton = GetComponentInChildren<UIButton>();
        _label = GetComponentInChildren<UILabel>();

        LevelButtonMessage message = GetComponentInChildren<LevelButtonMessage>();
        message.OnLevelDoubleClick += () =>
        {
            ALRORIOSingleton<P_Levels>.I.CurrentLevelCnt = LevelNum;
            ALRORIOSingleton<P_Levels>.I.UpdateAllLevelGui();
            ALRORIOSingleton<GuiManager>.I.FadeOutAll();
            ALRORIOSingleton<P_Difficulty>.I.Easy();
        };
        // Adds the same handler to the single click, so one click and a double click both start
        // the selected level.
        message.OnLevelSingleClick += message.OnLevelDoubleClick;

        _defaultScale = transform.localScale;
    }

    public void UpdateGui()
    {
        if (IsUnlocked)
        {
            _imageButton.isEnabled = true;
            _label.enabled = true;
        }
        else
        {
            _imageButton.defaultColor = Color.yellow;
            _imageButton.isEnabled = false;
            _label.enabled = false;
        }

        // Stars are saved on every redraw, so a Stars value set from outside is stored the next
        // time the level table refreshes.
        PlayerPrefs.SetInt(STAR_SAVE + LevelNum, Stars);

        // Values outside 0 to 3 match no case and leave the sprites as they were.
        switch (Stars)
        {
            case 0:
                _star1.spriteName = STAR_OFF;
                _star2.spriteName = STAR_OFF;
                _star3.spriteName = STAR_OFF;
                break;
            case 1:
                _star1.spriteName = STAR_ON;
                _star2.spriteName = STAR_OFF;
                _star3.spriteName = STAR_OFF;
                break;
            case 2:
                _star1.spriteName = STAR_ON;
                _star2.spriteName = STAR_ON;
                _star3.spriteName = STAR_OFF;
                break;
            case 3:
                _star1.spriteName = STAR_ON;
                _star2.spriteName = STAR_ON;
                _star3.spriteName = STAR_ON;
                break;
        }
    }

    public void SetLevelNum()
    {
        // The GameObject name must be a plain integer such as "7"; any other name makes
        // Int32.Parse throw.
        LevelNum = Int32.Parse(name);
        _label.text = LevelNum.ToString();
        Stars = PlayerPrefs.GetInt(STAR_SAVE + LevelNum, 0);
        UpdateGui();
    }
}
