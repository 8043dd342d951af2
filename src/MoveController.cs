/*
 * Turns joystick input into the player's horizontal speed and shows a walk hint on tutorial
 * levels. While enabled it listens to the joystick's start, move and end events. The move handler
 * pushes speed toward -1 or 1 from the stick's x axis, and FixedUpdate eases speed back to 0 once
 * the stick is released. Both paths stop movement during a slide and outside normal play, and they
 * take the jump tutorial's speed while one is active.
 */
using UnityEngine;
using ZPStudio;

public class MoveController : MonoBehaviour
{
    public static MoveController self = null;

    public bool isInMove;
    public Texture RightTexture;
    public Texture LeftTexture;
    public Texture OrigenTexture;
    private EasyJoystick ej;

    public GameObject joyStick;
    private bool isGuideOver;

    public float delaydis = 0.03f;
    private void Awake()
    {
        self = this;
        ej = joyStick.GetComponent<EasyJoystick>();
    }

    //引导玩家向右走
    private void showGuideWalk()
    {
        if (PlayPanel.self==null || !PlayPanel.self.gameObject.activeSelf || isGuideOver)
        {
            return;
        }
        isGuideOver = true;
        // The joystick area texture stays cleared while the hint is up; the end of a joystick move
        // restores OrigenTexture.
        ej.areaTexture = null;
        GameObject guide = PlayPanel.self.guideObj;
        UIRoot root = NGUITools.FindInParents<UIRoot>(guide);
        // moveLength is half the screen width in UIRoot units. For a 1280x720 screen with
        // activeHeight 640, it is 0.5*1280*640/720 ≈ 569, which gives a scale of 1138/640 ≈ 1.78.
        float moveLength = 0.5f * UnityEngine.Screen.width * root.activeHeight / UnityEngine.Screen.height;
        Vector2 joystickXY = EasyJoystick.self.getJoystickCenter();
        float joystickLength = EasyJoystick.self.ZoneRadius / 2;
        float scale = (moveLength * 2) / 640;
        // The hint is placed from the left and bottom edges, at -moveLength and -activeHeight/2
        // from the centre. It is offset by the joystick centre, with y subtracted, plus half the
        // zone radius times the scale.
        float xx = (joystickLength * scale) - moveLength + joystickXY.x;
        float yy = (joystickLength * scale) - root.activeHeight / 2 - joystickXY.y;

        guide.SetActive(true);
        guide.transform.localScale = new Vector3(scale, scale, 1);
        guide.transform.localPosition = new Vector3(xx, yy, 0);
        CancelInvoke("showGuideWalk");
    }

    private void OnEnable()
    {
        EasyJoystick.On_JoystickMoveStart += OnJoystickMoveStart;
        EasyJoystick.On_JoystickMove += OnJoystickMove;
        EasyJoystick.On_JoystickMoveEnd += OnJoystickMoveEnd;
        ej.RestrictArea = true;

        //教程关卡显示引导文字
        LevelData levelData = ConfigManager.Instance.GetLevelConfig(TSingleton<TmpRecordMgr>.Instance.CurrentMission);
        //游戏第一次引导
        if (levelData.scname == "test1" || levelData.scname == "guanka01")
        {
            // The call repeats because showGuideWalk returns early until PlayPanel exists and is
            // active. Once it places the hint, it cancels this invoke itself.
            InvokeRepeating("showGuideWalk", 0, 0);
        }
    }

    private void OnDisable()
    {
        EasyJoystick.On_JoystickMoveStart -= OnJoystickMoveStart;
        EasyJoystick.On_JoystickMove -= OnJoystickMove;
        EasyJoystick.On_JoystickMoveEnd -= OnJoystickMoveEnd;
    }

    private void OnJoystickMoveStart(MovingJoystick move)
    {
        if (move.joystickName != "JoyStick") return;
        isInMove = true;
    }

    private void OnJoystickMoveEnd(MovingJoystick move)
    {
        if (move.joystickName != "JoyStick") return;
        isInMove = false;
        ej.areaTexture = OrigenTexture;
    }

    private void OnJoystickMove(MovingJoystick move)
    {
        //如果滑行期间投屏幕，不移动
        if (move.joystickName != "JoyStick" || !isInMove || PlayerControl.self.slideStopTime != 0) return;

        //是否反弹
        if (PlayerControl.self.isBounce && !PlayerControl.self.isGrounded && PlayerControl.self.isBounceFixed)
        {
            return;
        }

        // Any stick movement hides the walk hint.
        if (PlayPanel.self && PlayPanel.self.guideObj.activeSelf)
        {
            PlayPanel.self.guideObj.SetActive(false);
        }
        if (GuideJumpHit.self != null)
        {
            PlayerControl.self.speed = GuideJumpHit.self.getSpeed();
            return;
        }
        else if (PlayerControl.self.isHurtOver == false
          || PlayerControl.self.isXiongdaDead
           || GameState.state != eGameState.running
           || DemoPanel.isInDemo() || PlayerControl.self.isInThrowAnim())
        {
            //不处于游戏期间不可走动
            PlayerControl.self.speed = 0;
            return;
        }

        float joyValue = move.joystickAxis.x;

        if (joyValue != 0)
        {
            if (joyValue < 0)
            {
                // When the stick reverses from rightward motion, speed is zeroed first, so the
                // ramp starts from 0.
                if (PlayerControl.self.speed > 0)
                {
                    PlayerControl.self.speed = 0;
                }

                // When turnTime is within 0.3 of 0, or flight is on, speed moves toward -1 by 5
                // per second, which is 0.1 per call at a 0.02 s frame. Otherwise a tiny negative
                // value is set, which keeps the direction without real motion.
                PlayerControl.self.speed = (Mathf.Abs(PlayerControl.self.turnTime) < 0.3 || PlayerControl.self.flight.flightEnable)
                    ? Mathf.MoveTowards(PlayerControl.self.speed, -1, 5 * Time.deltaTime)
                    : -0.0001f;
            }
            else if (joyValue > 0)
            {
                if (PlayerControl.self.speed < 0)
                {
                    PlayerControl.self.speed = 0;
                }
                // Mirrors the left case, with turnTime compared against 1.
                PlayerControl.self.speed = (Mathf.Abs(PlayerControl.self.turnTime - 1) < 0.3 || PlayerControl.self.flight.flightEnable)
                    ? Mathf.MoveTowards(PlayerControl.self.speed, 1, 5 * Time.deltaTime)
                    : 0.0001f;
            }
            ej.areaTexture = (joyValue > 0) ? RightTexture : LeftTexture;
        }
    }

    void FixedUpdate()
    {
        //判断是否滑行中
        if (PlayerControl.self.slideStopTime != 0)
        {
            return;
        }

        //教学引导
        if (GuideJumpHit.self != null)
        {
            // This branch does not return, so with the stick released, the decay below still
            // applies in the same step.
            PlayerControl.self.speed = GuideJumpHit.self.getSpeed();
        }
        else if (PlayerControl.self.isHurtOver == false
            || PlayerControl.self.isXiongdaDead
             || GameState.state != eGameState.running
             || DemoPanel.isInDemo() || PlayerControl.self.isInThrowAnim())
        {
            //不处于游戏期间不可走动
            PlayerControl.self.speed = 0;
            return;
        }
        if (!isInMove)
        {
            if (PlayerControl.self.isGrounded)
            {
                // Here Time.deltaTime is the fixed step; both branches ease speed to 0 by 5 per
                // second, so a speed of 1 stops in 0.2 s.
                PlayerControl.self.speed = Mathf.MoveTowards(PlayerControl.self.speed, 0, 5 * Time.deltaTime);
            }
            else
            {
                PlayerControl.self.speed = Mathf.MoveTowards(PlayerControl.self.speed, 0, 5 * Time.deltaTime);
            }
        }
    }
}
