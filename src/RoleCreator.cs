/*
 * Shows each hero as a slot in a carousel of scaled and offset models. RoleCreator.Awake
 * instantiates one RoleCreateGrid per hero config and stores each slot, its TweenPosition and its
 * TweenScale by hero id. It also fills RoleRelatePanel's per-hero arrays and triggers one initial
 * RoleRelatePanel.OnRightClick with music volume forced to zero. updateRolePos tweens every slot
 * to its new carousel place relative to curFocusID, and OnStayPos sets the same kind of layout
 * instantly. Both then reload curFocusID from the saved "RoleID". Keys K and J step left and
 * right.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class RoleCreateGrid:MonoBehaviour
{
    public Transform roleTrans;
    public UITexture bg;
    public UILabel name;
    private HeroData hd;
    public GameObject stageObj;

    /// <summary>
    /// 创建角色格子数据
    /// </summary>
    /// <param name="role"></param>
    public void CreateGridData(HeroData role)
    {
        // Builds only once: if roleTrans already has a child, nothing happens, and hd is not set
        // either.
        if (roleTrans != null && roleTrans.childCount == 0)
        {
            hd = role;
            GameObject go = UnityEngine.Object.Instantiate(Resources.Load("prefab/chr/UI_" + role.prefab, typeof(GameObject))) as GameObject;
            go.SetActive(true);
            go.transform.parent = roleTrans;
            go.transform.localScale = new Vector3(16000, 16000, 16000);
            go.transform.localPosition = Vector3.zero;
            // Resets the slot's own transform after the caller has parented it.
            gameObject.transform.localScale = Vector3.one;
            gameObject.transform.localPosition = Vector3.zero;
            // Concatenating with "" turns a null desc into an empty label.
            name.text = "" + role.desc;
        }
    }
}

public class RoleCreator : MonoBehaviour 
{
    public static RoleCreator Instance;
    public  UnityEngine.GameObject PrefabObj;           //初始化对象
   
    /// <summary>
    /// Keyed by heroId; updateRolePos and OnStayPos index these dictionaries with 1..Roles.Count,
    /// so hero ids must be exactly that range.
    /// </summary>
    public  Dictionary<int, RoleCreateGrid> Roles = new Dictionary<int, RoleCreateGrid>();
    Dictionary<int, TweenScale> RolesScale = new Dictionary<int, TweenScale>();
    Dictionary<int, TweenPosition> RolesPos = new Dictionary<int, TweenPosition>();
    private AnimationCurve leftToCenter;
    private AnimationCurve CenterToRight;
    /// <summary>
    /// Centre slot at scale 1, its neighbours at 0.75 and farther slots at 0.4. Neighbours sit at
    /// ±450 and farther slots at twice that offset.
    /// </summary>
    private Vector3 scaleCur = Vector3.one;
    private Vector3 scaleNext = new Vector3(0.75f, 0.75f, 0.75f);
    private Vector3 scaleLast = new Vector3(0.4f, 0.4f, 0.4f);
    private Vector3 posCur = Vector3.zero;
    private Vector3 posLeft = new Vector3(-450f, 15, 0);
    private Vector3 posRight = new Vector3(450f, 15, 0);
    private int curFocusID;

    void Awake()
    {
        Instance = this;
        // RoleID is written to 2 before it is read, so curFocusID always starts at 2.
        GameRecordUtil.SetInt("RoleID", 2);
        curFocusID = GameRecordUtil.GetInt("RoleID");
        Dictionary<int, HeroData> gameHeros = ConfigManager.Instance.GetHeroConfig();

        // Taken from this object's TweenPosition; CenterToRight is later taken from the first
        // slot's TweenPosition.
        leftToCenter = transform.GetComponent<TweenPosition>().animationCurve;

        // These arrays are sized to the hero count and indexed by i, that is hero key − 1.
        RoleRelatePanel.self.animators = new Animator[gameHeros.Count];
        RoleRelatePanel.self.comeinFirst = new int[gameHeros.Count];
        RoleRelatePanel.self.toStand = new int[gameHeros.Count];
        RoleRelatePanel.self.RoleName = new string[gameHeros.Count];
        // Fills RoleRelatePanel's arrays by index i, so RoleRelatePanel.self must exist first.
        for (int i = 0; i < gameHeros.Count; i++)
        {
            GameObject go = UnityEngine.Object.Instantiate(PrefabObj);
            RoleCreateGrid grid = go.GetComponent<RoleCreateGrid>();
            // Adds the component when the prefab lacks it, so the loop always has a grid.
            if (grid == null)
            {
                grid = go.AddComponent<RoleCreateGrid>();
            }
            go.transform.parent = transform;
            // Heroes are read by key i + 1, so keys 1..Count must all exist.
            grid.CreateGridData(gameHeros[i + 1]);
            go.name = "role" + gameHeros[i + 1].heroId;
            Roles.Add(gameHeros[i + 1].heroId, grid);
            if (CenterToRight == null)
                CenterToRight = go.GetComponent<TweenPosition>().animationCurve;
            RoleRelatePanel.self.RoleName[i] = gameHeros[i + 1].desc;
            RolesPos.Add(gameHeros[i + 1].heroId, go.GetComponent<TweenPosition>());
            RolesScale.Add(gameHeros[i + 1].heroId, go.GetComponent<TweenScale>());
            if (RoleRelatePanel.self.animators[i] == null)
            {
                // Takes the first Animator among the slot's children, including inactive ones; a
                // slot with none throws IndexOutOfRangeException.
                RoleRelatePanel.self.animators[i] = grid.gameObject.GetComponentsInChildren<Animator>(true)[0];
                RoleRelatePanel.self.comeinFirst[i] = Animator.StringToHash("comein");
                RoleRelatePanel.self.toStand[i] = Animator.StringToHash("stand");    
            }
        }
        for (int i = 0; i < RoleRelatePanel.self.animators.Length; i++)
        {
            RoleRelatePanel.self.animators[i].SetBool(RoleRelatePanel.self.toStand[i], true);
        }

        // Volume is zeroed during the first OnRightClick so that the initial focus move makes no
        // sound. It is then set back to the value it had before.
        float previousVolume = GameRecordUtil.MusicVolumn;
        GameRecordUtil.MusicVolumn = 0.0f;
        RoleRelatePanel.self.OnRightClick();
        // If the volume was already zero it stays zero.
        if (previousVolume > 0.0f)
        {
            GameRecordUtil.MusicVolumn = previousVolume;
        }
        Debug.Log("focusID:" + curFocusID);
    }

    void Update()
    {
        // Each key handler returns, so CheckRunInRunOut is skipped on that frame.
        if (Input.GetKeyDown(KeyCode.K))   {RoleRelatePanel. self.OnLeftClick();        return;        }
        if (Input.GetKeyDown(KeyCode.J))    {RoleRelatePanel. self.OnRightClick();      return;        }
        RoleRelatePanel.self.CheckRunInRunOut();
    }

    public void updateRolePos(bool isleft)
    {
        int curID = curFocusID;
        // Neighbour ids wrap around: with 5 roles and curID 5, center = 1, right = 2, left = 4 and
        // leftleft = 3.
        int center = curID + 1 > Roles.Count ? 1 : curID + 1;
        int right = center + 1 > Roles.Count ? 1 : center + 1;
        int left = curID - 1 <= 0 ? Roles.Count : curID - 1;
        int leftleft = left - 1 <= 0 ? Roles.Count : left - 1;

        int a = center, b = right;
        // Moving left mirrors the roles: with 5 roles and curID 1, center becomes 5, left 2, right
        // 4 and leftleft 3.
        if (isleft)
        {
            center = left;
            left = a;
            right = leftleft;
            leftleft = b;
        }
        // The branches are tested in order, so with few roles, where ids coincide, the earlier
        // branch wins. For example, with 2 roles and curID 1, both right and leftleft equal 1 and
        // the curID branch handles it.
        for (int i = 1; i <= Roles.Count; i++)
        {
            // Rewinds every tween before its from/to values change, so PlayForward below restarts
            // from the new start values.
            RolesScale[i].ResetToBeginning();
            RolesPos[i].ResetToBeginning();

            // Background alpha fades from 1 to 0.8 for the slot leaving the centre and from 0.8 to
            // 1 for the one entering; all others hold at 0.8.
            if (i == curID)
            {
                TweenAlpha tAlpha = Roles[i].bg.GetComponent<TweenAlpha>();
                tAlpha.ResetToBeginning();
                tAlpha.from = 1f;
                tAlpha.to = 0.8f;
                tAlpha.PlayForward();
            }
            else if (i == center)
            {
                TweenAlpha tAlpha = Roles[i].bg.GetComponent<TweenAlpha>();
                tAlpha.ResetToBeginning();
                tAlpha.from = 0.8f;
                tAlpha.to = 1f;
                tAlpha.PlayForward();
            }
            else 
            {
                TweenAlpha tAlpha = Roles[i].bg.GetComponent<TweenAlpha>();
                tAlpha.ResetToBeginning();
                tAlpha.from = 0.8f;
                tAlpha.to = 0.8f;
                tAlpha.PlayForward();
            }
            
            // The outgoing slot shrinks to 0.75 and leaves towards posLeft when isleft is set,
            // otherwise towards posRight.
            if (i == curID)
            {
                RolesScale[i].from = scaleCur;
                RolesScale[i].to = scaleNext;
                RolesPos[i].from = posCur;
                RolesPos[i].to = posLeft;
                if (!isleft)
                    RolesPos[i].to = posRight;
                
                RoleRelatePanel.self.OnLightClose();
            }
            else if (i == center)
            {
                RolesScale[i].from = scaleNext;
                RolesScale[i].to = scaleCur;
                // The incoming slot comes from the side opposite to where the outgoing one goes.
                Vector3 from = posRight;
                if (!isleft)
                    from = posLeft;
                RolesPos[i].from = from;
                RolesPos[i].to = posCur;
                RolesPos[i].AddOnFinished(RoleRelatePanel.self.OnLightComin);
            }
            else if (i == right)
            {
                RolesScale[i].from = scaleLast;
                RolesScale[i].to = scaleNext;
                Vector3 to = posRight;
                if (!isleft)
                    to = posLeft;
                // Multiplying by 2 also doubles y, so with isleft it slides from (900, 30, 0) in
                // to (450, 15, 0).
                RolesPos[i].from = 2f * to;
                RolesPos[i].to = to;
            }
            else if (i == left)
            {
                RolesScale[i].from = scaleNext;
                RolesScale[i].to = scaleLast;
                Vector3 from = posLeft;
                if (!isleft)
                    from = posRight;
                RolesPos[i].from = from;
                // The slot leaving the visible neighbour spot moves from ±450 out to ±900 and
                // shrinks to 0.4.
                RolesPos[i].to = 2f * from;
            }
            else if (i == leftleft)
            {
                // Parked slots keep the same from and to values, so they stay still off to the
                // side.
                RolesScale[i].from = scaleLast;
                RolesScale[i].to = scaleLast;
                Vector3 from = posLeft;
                if (!isleft)
                    from = posRight;
                RolesPos[i].from = 2f * from;
                RolesPos[i].to = 2f * from;
            }
            else
            {
                RolesScale[i].from = scaleLast;
                RolesScale[i].to = scaleLast;
                Vector3 from = posLeft;
                if (!isleft)
                    from = posRight;
                RolesPos[i].from = 2f * from;
                RolesPos[i].to = 2f * from;
            }
            RolesScale[i].PlayForward();
            RolesPos[i].PlayForward();
        }
        // Reloads the focus from the saved RoleID, so the next call measures neighbours from
        // whatever id was stored.
        curFocusID = GameRecordUtil.GetInt("RoleID");
    }

    /// <summary>
    /// Places every slot at once without tweens, with curId in the centre at scale 1 and alpha 1.
    /// The previous ids go on the posRight side and the following ids on the posLeft side; all
    /// others are parked at twice posLeft.
    /// </summary>
    public void OnStayPos(int curId)
    {
        int curID = curId;
        int center = curID + 1 > Roles.Count ? 1 : curID + 1;
        int right = center + 1 > Roles.Count ? 1 : center + 1;
        int left = curID - 1 <= 0 ? Roles.Count : curID - 1;
        int leftleft = left - 1 <= 0 ? Roles.Count : left - 1;

        for (int i = 1; i <= Roles.Count; i++)
        {
            if (i == curID)
            {
                Roles[i].transform.localScale = scaleCur;
                Roles[i].transform.localPosition = posCur;
                Roles[i].bg.alpha = 1;
                // Registers the centre callback on the position tween even though no tween is
                // started here.
                RolesPos[i].AddOnFinished(RoleRelatePanel.self.OnLightComin);
            }
            else if (i == left)
            {
                Roles[i].transform.localScale = scaleNext;
                Roles[i].transform.localPosition = posRight;
                Roles[i].bg.alpha = 0.8f;
            }
            else if (i == leftleft)
            {
                Vector3 to = posRight;
                Roles[i].transform.localScale = scaleLast;
                Roles[i].transform.localPosition = 2f * to;
                Roles[i].bg.alpha = 0.8f;
            }
            else if (i == center)
            {
                Vector3 to = posLeft;
                Roles[i].transform.localScale = scaleNext;
                Roles[i].transform.localPosition = to;
                Roles[i].bg.alpha = 0.8f;
            }
            else if (i == right)
            {
                Vector3 to = posLeft;
                Roles[i].transform.localScale = scaleLast;
                Roles[i].transform.localPosition = 2f * to;
                Roles[i].bg.alpha = 0.8f;
            }
            else
            {
                Vector3 to = posLeft;
                Roles[i].transform.localScale = scaleLast;
                Roles[i].transform.localPosition = 2f * to;
                Roles[i].bg.alpha = 0.8f;
            }
        }
        curFocusID = GameRecordUtil.GetInt("RoleID");
    }
}
