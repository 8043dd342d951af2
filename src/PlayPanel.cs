/*
 * Runs the in-game HUD: it reads player, record and pet state to refresh the coin, nut, armor,
 * heart, star, magnet, shield and task displays, and it turns touches on its buttons into player
 * input. Awake stores the instance in a static field and subscribes UpdateUI to the player stat
 * event, so stat changes repaint the labels. Update reads input every frame, while FixedUpdate
 * redraws the timers, stars and task text. OnPause, OnResume, GameOver and GameComplete swap
 * panels through UIManager and change Time.timeScale, so a pause freezes time until OnResume sets
 * it back to 1.
 */
using System.Collections;
using LitJson;
using UnityEngine;
using UnityEngine.Advertisements;
using ZPStudio;

/// <summary>
/// 游戏中的ui界面控制
/// </summary>
    public class PlayPanel : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake, so the most recently awakened instance is the one other scripts such as
        /// ScoreManager reach.
        /// </summary>
        public static PlayPanel self;
        public UILabel          coinLabel;
        public UILabel          armorCountLabel;
        public UILabel          nutCountLabel;

        public GameObject       MagnetCDbutton;
        public GameObject       leftButton;
        public GameObject       rightButton;

        public GameObject       leftArrow;
        public GameObject       rightArrow;

        public GameObject       jumpButton;
        public GameObject       throwButton;

        public GameObject       guideObj;
        /// <summary>
        /// Heart icons in order. Index i is shown while i is below the player's HP, so the array
        /// length caps how many hearts can be drawn.
        /// </summary>
        public GameObject[]     bloods;
        /// <summary>
        /// The touch raycast in UpdateControl only hits colliders on these layers.
        /// </summary>
        public LayerMask        layerMask;
        /// <summary>
        /// Star icons. OnEnable hides the first three, and UpdateGrid lights as many as the
        /// record's Star count.
        /// </summary>
        public GameObject[]     stars;
        public GameObject       petSkillButton;
        public UISprite         petSkillIcon;
        public UILabel          petSkillNum;
        public UILabel          MagentTime;
        public UILabel          AmourTime;
        public GameObject       AmourObject;

        private float speed;
        /// <summary>
        /// Cleared at the start of each control pass and set again while a touch lies on the left
        /// or right button.
        /// </summary>
        private bool isMoving;
        public float delayStartTime;
        public float delayStopTime;

        public GameObject       attackEffect;
        public GameObject       coinSprite;
        private TweenScale      ts;
        /// <summary>
        /// When true, the next UpdateUI rewrites the coin label and plays the coin pop tween, then
        /// clears this flag.
        /// </summary>
        public bool isCoinUp;

        public GameObject hurtEffect;
        public TweenScale tsAttack;

        /// <summary>
        /// Seconds that each color is held during one step of the coin label flash.
        /// </summary>
        public float        flashTime       = 0.5f;
        public Color        flashColor      = Color.yellow;

        /// <summary>
        /// Count label of the active task widget. It is null when the mission has no task or an
        /// unknown type, and then UpdateTaskUI does nothing.
        /// </summary>
        private UILabel taskLabel;
        /// <summary>
        /// Heart chosen for the hurt animation. UpdateBlood sets it, and UpdateEffect and
        /// destoryEffect read it afterwards.
        /// </summary>
        private GameObject changeHeart;

        private void Awake()
        {
            PlayPanel.self = this;
            // From here on, every raised stat event calls UpdateUI.
            TSingleton<TmpRecordMgr>.Instance.playerStat.statEvent += UpdateUI;
            this.UpdateUI();
            // Draws the hearts from the current HP without the hurt animation.
            this.UpdateBlood(false);
            ts = coinSprite.GetComponent<TweenScale>(); 
        }

        public void initBtnEnable()
        {
            LevelData lvData = ConfigManager.Instance.GetLevelConfig(TSingleton<TmpRecordMgr>.Instance.CurrentMission);
            // Only these two scene names go through the tutorial check; every other level shows
            // the throw button.
            if(lvData.scname == "test1" || lvData.scname == "game02")
            {
                // 新手引导阶段，默认关闭攻击按键，必须先触发引导攻击之后，再启用
                GameObject guideAttackObj = GameObject.Find("GuideAttack");
                // The throw button shows when the GuideAttack object is absent or a demo control
                // is running. It stays hidden only while that object exists outside a demo.
                if (null == guideAttackObj 
                    || (null != GuideControl.GetInDemoControl()))
                {
                    throwButton.SetActive(true);
                }
                else
                {
                    throwButton.SetActive(false);
                }
            }
            else
            {
                throwButton.SetActive(true);
            }
            UpdateBlood(false);
        }

        private void OnEnable()
        {
            // Turns on the shared touch object while the HUD is visible; OnDisable turns it off
            // again.
            InitPlayer.touch.SetActive(true);
            // Resets the first three stars so UpdateGrid can light them again from the record's
            // count.
            for (int i = 0; i < 3; i++)
            {
                stars[i].SetActive(false);
            }

            //增加物件
            this.coinLabel.text = "X " + GameRecordUtil.GetCurrency(UICurrencyType.Coin);

            // UpdateUI leaves the coin label alone unless isCoinUp is set, which is why the coin
            // text is written just before this call.
            this.UpdateUI();

            // Chooses which task widget to show for the current mission before UpdateGrid starts
            // writing its text.
            this.InitTaskUI();

            UIManager.instance.ShowBossUI();
        }

        private void OnDisable()
        {
            // The null check lets this run after the touch object is gone.
            if(InitPlayer.touch != null)
            {
                InitPlayer.touch.SetActive(false);
            }
            UIManager.instance.HideBossUI();
        }

        private IEnumerator showPhySprite()
        {
            // After one second, spawns the phy fruit effect through ScoreManager with a one-second
            // rise.
            yield return new WaitForSeconds(1);
            ScoreManager.self.CraateFruit(ScoreManager.self.fruit.phy, 1f);
        }
        private void Update()
        {
            this.UpdateControl();
        }

        void FixedUpdate()
        {
            // Timers, stars and task text are redrawn on the physics tick rather than on every
            // rendered frame.
            UpdateGrid();
        }

        void UpdateControl()
        {
            // No input is read while a slide stop is counting.
            if (PlayerControl.self.slideStopTime != 0)
            {
                return;
            }
            //G2 游戏暂停时不响应控制按钮
            if (Time.timeScale == 0)
            {
                return;
            }
            // Jump and move state are cleared on every pass and set again only by a touch that is
            // still on a button, so releasing a button stops the action on the next frame.
            PlayerControl.self.flight.isFlightPressed = false;
            isMoving = false;

            // Escape opens the pause screen unless the death, upgrade-tip, upgrade-choice or
            // currency-buy panel is open, or a demo is running.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (null != UIManager.instance.GetPanel("DieOverPanel")
                    && UIManager.instance.GetPanel("DieOverPanel").activeSelf)
                {
                    return;
                }
                else if (null != UIManager.instance.GetPanel("StrongerTipsPanel2")
                    && UIManager.instance.GetPanel("StrongerTipsPanel2").activeSelf)
                {
                    //专属欲望达不到的提示界面需要等待用户的选择完成之后，才能选择其他功能
                    return;
                }
                else if (null != UIManager.instance.GetPanel("StrongerChoosePanel2")
                    && UIManager.instance.GetPanel("StrongerChoosePanel2").activeSelf)
                {
                    //当界面打开的时候，不要让其进入暂停界面
                    return;
                }
                else if (null != UIManager.instance.GetPanel("CurrencyBuyPanel_2")
                    && UIManager.instance.GetPanel("CurrencyBuyPanel_2").activeSelf)
                {
                    //当界面打开的时候，不要让其进入暂停界面
                    return;
                }
                else
                {
                    if (DemoPanel.isInDemo())
                    {
                        return;
                    }
                    else
                    {
                        this.OnPause();
                    }
                }
                
            }
            // Every active touch is tested, so one finger can move while another jumps or throws.
            if (Input.touchCount > 0)
            {
                for (int i = 0; i < Input.touchCount; i++)
                {
                    Touch t = Input.touches[i];
                    // The ray starts at the NGUI camera and reaches 10 units, hitting only
                    // layerMask colliders; the first collider hit decides which button is pressed.
                    Ray r = UICamera.currentCamera.ScreenPointToRay(t.position);
                    RaycastHit hitinfo;

                    // During a demo the buttons ignore touches.
                    if (!DemoPanel.isInDemo())
                    {
                        if (Physics.Raycast(r, out hitinfo, 10, layerMask))
                        {
                            if (hitinfo.collider.gameObject == leftButton)
                            {
                                isMoving = true;
                            }
                            else if (hitinfo.collider.gameObject == rightButton)
                            {
                                isMoving = true;
                            }
                            else if (hitinfo.collider.gameObject == jumpButton)
                            {
                                PlayerControl.self.flight.isFlightPressed = true;
                                // Holding jump also enters the double-jump guide step.
                                GuideControl.Enter(GuideControl.GuideType.DoubleJump);
                            }
                            else if (hitinfo.collider.gameObject == throwButton)
                            {
                                // ApplyThrow is called on every frame that the throw button stays
                                // touched.
                                PlayerControl.self.ApplyThrow();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// With isHurt, the heart at index HP plays a scale tween; after half a second the row is
        /// refreshed and a hit effect spawns on that heart. For example, with HP 2 the heart
        /// bloods[2] animates and is then hidden, because 2 &lt; 2 is false. Without isHurt, the
        /// row is refreshed at once.
        /// </summary>
        public void UpdateBlood(bool isHurt)
        {
            int hurt = PlayerControl.self.HP;
            if (isHurt)
            {
                changeHeart = bloods[hurt];
                // Coroutines cannot start on an inactive object, so the animation is skipped while
                // the HUD is hidden.
                if (this.gameObject.activeSelf)
                    StartCoroutine(UpdateEffect());
            }
            else
            {
                for (var i = 0; i < bloods.Length; i++)
                {
                    bloods[i].SetActive(i < PlayerControl.self.HP);
                }
            }

        }

        private IEnumerator UpdateEffect()
        {
            TweenScale t = changeHeart.GetComponent<TweenScale>();
            // The tween is enabled and rewound so that it replays from its first frame on each
            // hit.
            t.enabled=true;
            t.ResetToBeginning();
            t.PlayForward();

            yield return new WaitForSeconds(0.5f);

            for (var i = 0; i < bloods.Length; i++)
            {
                bloods[i].SetActive(i < PlayerControl.self.HP);
            }
            destoryEffect();
        }

        private void destoryEffect()
        {
            // The hit effect spawns at the changed heart and is destroyed one second later.
            var effect = GameObject.Instantiate(hurtEffect, changeHeart.transform.position, Quaternion.identity);
            GameObject.DestroyObject(effect,1);
        }

        public void OnJump()
        {
            // A jump is requested only when the player can jump or throw, by handing 0.1 to
            // PlayerControl as wantedJumpTime.
            if (PlayerControl.self.isCanJumpOrThrow())
            {
                PlayerControl.self.wantedJumpTime = 0.1f;
            }
        }

        public void OnPause()
        {
            if (GameState.state == eGameState.dead)
            {
                return;
            }

            // Pausing is ignored for the first five seconds after playerStat.gameTime. With
            // gameTime at 10, pausing works once Time.time passes 15.
            if (Time.time - TSingleton<TmpRecordMgr>.Instance.playerStat.gameTime > 5)
            {
                //G2 游戏暂停时不响应摇杆，没有暂停时的按钮显示问题，直接无视
                if (0 == Time.timeScale)
                {
                    return;
                }
                // Only OnResume undoes this freeze.
                Time.timeScale = 0;

                gameObject.SetActive(false);
                UIManager.instance.ShowPanel("game_PAUSE", 100);
                // Unity Ads shows an advertisement whenever the pause screen opens.
                Advertisement.Show();
            }
        }

        public void OnResume()
        {
            Time.timeScale = 1;

            UIManager.instance.HidePanel("game_PAUSE");
            UIManager.instance.ShowPanel("game_running");
        }

        public void GameOver()
        {
            UIManager.instance.HidePanel("game_running");

            AdsControl.Instance.showAds();
            // Players with no role level above 2 get DieOver3Panel; everyone else gets
            // DieOverPanel.
            if(!GameRecordUtil.IsHasRoleLevelMoreThan2())
            {
                UIManager.instance.ShowPanel("DieOver3Panel");
            }
            else
            {
                UIManager.instance.ShowPanel("DieOverPanel", 100);
            }
        }
        public void InitOver(){
            this.gameObject.SetActive(true);
        }

        public void GameComplete()
        {
            AdsControl.Instance.showAds();
            UIManager.instance.HidePanel("game_running");
            UIManager.instance.ShowPanel("game_COMPLETE", 100);
        }

        /// <summary>
        /// Nut, armor and pet skill displays are refreshed from their sources on every call; the
        /// coin label is refreshed only when flagged.
        /// </summary>
        public void UpdateUI()
        {


            if (isCoinUp)
            {
                ts.ResetToBeginning();
                ts.PlayForward();
                coinLabel.text = "X " + GameRecordUtil.GetCurrency(UICurrencyType.Coin);
            }
            nutCountLabel.text = "" + TSingleton<TmpRecordMgr>.Instance.playerStat.NutCount;
            armorCountLabel.text = "" + DataUtil.GetInt("Armor");
            nutCountLabel.text = "" + TSingleton<TmpRecordMgr>.Instance.playerStat.NutCount;

            // Pet button visibility, remaining skill uses and the icon sprite all come from the
            // PetControl instance.
            petSkillButton.SetActive(PetControl.instance.GetPetButtonVisiable());
            petSkillNum.text = "" + PetControl.instance.mlimitNum;
            petSkillIcon.spriteName = PetControl.instance.skillIcon;

            // Clearing the flag makes one coin gain play the pop only once.
            isCoinUp = false;
        }

        public void ActiveArmor()
        {
            // Shield lasts 5 seconds and uses one Armor; with none left it is refused.
            if (DataUtil.GetInt("Armor") <= 0)
            {
                return;
            }
            // invincibleStopTime also drives the shield timer that UpdateGrid shows.
            PlayerControl.self.invincibleStopTime = 5;
            DataUtil.SetInt("Armor", DataUtil.GetInt("Armor") - 1);
            UpdateUI();
        }

        /// <summary>
        /// With a magnet in stock, this grants five seconds of magnetTime, spends one magnet and
        /// records one use under cost item 4. Otherwise it opens a purchase for 10 magnets and
        /// freezes time 0.1 seconds later through SetTimePause.
        /// </summary>
        public void ActiveMagnet()
        {
            if (GameRecordUtil.GetCurrency(UICurrencyType.Tools2_Magnet) > 0)
            {
                PlayerControl.self.magnetTime = 5;
                GameRecordUtil.AddCurrency(UICurrencyType.Tools2_Magnet, -1);
                TSingleton<TmpRecordMgr>.Instance.AddCostItem(4, 1);
                UpdateUI();
            }
            else
            {
                Invoke("SetTimePause", 0.1f);
                GameRecordUtil.BuyCurrency(UICurrencyType.Tools2_Magnet, 10, true);
            }
        }

        public void SetTimePause()
        {
            Time.timeScale = 0;
        }

        public void OnPetSkill()
        {
            PetControl.instance.OnPlaySkillAnimation();
        }
        void UpdateGrid()
        {
            // The magnet button appears only while magnetTime is positive.
            MagnetCDbutton.SetActive(PlayerControl.self.magnetTime > 0);

            // 显示护盾的显示时间
            int amourValue = (int)PlayerControl.self.invincibleStopTime;
            // Shield seconds are truncated, so 4.7 shows as 00:04, and the widget hides once the
            // value drops below 1.
            AmourObject.SetActive(amourValue > 0);
            if (AmourTime.gameObject.activeSelf)
            {
                AmourTime.text = "00:0" + amourValue;
            }
            if (MagentTime.gameObject.activeSelf)
            {
                int magnetValue = (int) PlayerControl.self.magnetTime;
                // Two-digit values skip the padding zero: 12.3 gives 00:12, and 3.9 gives 00:03.
                if (magnetValue >= 10)
                {
                    MagentTime.text = "00:" + magnetValue.ToString();
                }
                else
                {
                    MagentTime.text = "00:0" + magnetValue.ToString();
                }
                
            }
           
            
            // Lights stars up to the record's Star count. Stars are never switched off here, only
            // in OnEnable.
            for (int i = 0; i < TSingleton<TmpRecordMgr>.Instance.Star; i++)
            {
                stars[i].SetActive(true);
            }
            UpdateTaskUI();
        }
        public void CheckBoss(Transform bossTrans){
        }
        public void DisableUI()
        {
            
            // Stops the player's speed, clears jump, hides the HUD and cancels running coroutines
            // such as the heart animation or the label flash.
            PlayerControl.self.speed = 0;
            PlayerControl.self.flight.isFlightPressed = false;
            gameObject.SetActive(false);
            StopAllCoroutines();
        }

        public void flshLabel()
        {
            StartCoroutine(flash());
        }

        public IEnumerator flash()
        {
            // Three cycles of the flash color and then white, each held for flashTime; the default
            // of 0.5 gives three seconds in all.
            for (int i = 0; i < 3;i++ )
            {
                coinLabel.color = flashColor;
                yield return new WaitForSeconds(flashTime);
                coinLabel.color = Color.white;
                yield return new WaitForSeconds(flashTime);
            }
        }

        private void InitTaskUI()
        {
            // All three task widgets are hidden first, so a mission without a task config shows
            // none of them.
            Transform timeTask = transform.Find("Task/TimeLimit");
            Transform collectionTask = transform.Find("Task/Collection");
            Transform rescueTask = transform.Find("Task/TrapAnimal");

            Transform selectTask = null;

            timeTask.gameObject.SetActive(false);
            collectionTask.gameObject.SetActive(false);
            rescueTask.gameObject.SetActive(false);

            taskLabel = null;

            TaskConfig config = ConfigManager.Instance.GetTaskConfig(TSingleton<TmpRecordMgr>.Instance.CurrentMission);
            if (config == null)
            {
                return;
            }
            // Type 1 picks the TimeLimit widget, type 2 Collection and type 3 TrapAnimal; any
            // other type leaves none shown.
            if (config.type == 1)
            {
                selectTask = timeTask;
            }
            else if (config.type == 2)
            {
                selectTask = collectionTask;
            }
            else if (config.type == 3)
            {
                selectTask = rescueTask;
            }

            if (selectTask != null)
            {
                selectTask.gameObject.SetActive(true);
                // Each task widget needs a child named Count that carries a UILabel.
                taskLabel = selectTask.Find("Count").GetComponent<UILabel>();
            }
        }

        private void UpdateTaskUI()
        {
            if (taskLabel == null)
            {
                return;
            }
            // The config is looked up again on every tick rather than kept from InitTaskUI.
            TaskConfig config = ConfigManager.Instance.GetTaskConfig(TSingleton<TmpRecordMgr>.Instance.CurrentMission);
            if (config == null)
            {
                return;
            }
            if (config.type == 1)
            { // 生存时间
                // Remaining seconds are need minus the whole seconds since GameTime, clamped at
                // zero: need 60 with 12.8 seconds gone gives 48.
                int leftTime = config.need - (int)(Time.time - TSingleton<TmpRecordMgr>.Instance.playerStat.GameTime);
                leftTime = Mathf.Max(0, leftTime);
                taskLabel.text = "the remaining time" + leftTime + "s";
            }
            else if (config.type == 2)
            {
                // Honey still needed, clamped at zero: need 30 with 10 collected shows Remaining
                // honey:20.
                int left = config.need - TSingleton<TmpRecordMgr>.Instance.Honey;
                left = Mathf.Max(0, left);
                taskLabel.text = left == 0 ? "Collection task reached" : "Remaining honey:" + left;
            }
            else if (config.type == 3)
            {
                // Same countdown for rescued pets; at zero the reached text replaces the number.
                int left = config.need - TSingleton<TmpRecordMgr>.Instance.RescuePet;
                left = Mathf.Max(0, left);
                taskLabel.text = left == 0 ? "Rescue mission reached " : " Pets to be saved:" + left;
            }
        }
    }
