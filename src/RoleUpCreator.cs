/*
 * Builds a second set of hero slots for DieUpdatePanel. It makes the same RoleCreateGrid per hero
 * config with its stage object hidden, stores each slot by heroId, and fills
 * DieUpdatePanel.self.Roles by index. It also writes RoleRelatePanel.self.RoleName, so that array
 * must already exist with at least as many entries as there are heroes. When every slot is built,
 * it sends "UpdateRolesShow" to the panel.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class RoleUpCreator : MonoBehaviour
{
    public static RoleUpCreator Instance;
    public  UnityEngine.GameObject PrefabObj;           //初始化对象
    public  Dictionary<int, RoleCreateGrid> Roles = new Dictionary<int, RoleCreateGrid>();
    private int curFocusID;

    void Awake()
    {
        Instance = this;
        curFocusID = GameRecordUtil.GetInt("RoleID");
        Dictionary<int, HeroData> gameHeros = ConfigManager.Instance.GetHeroConfig();

        DieUpdatePanel.self.Roles = new GameObject[gameHeros.Count];
        for (int i = 0; i < gameHeros.Count; i++)
        {
            GameObject go = UnityEngine.Object.Instantiate(PrefabObj);
            RoleCreateGrid grid = go.GetComponent<RoleCreateGrid>();
            if (grid == null)
            {
                grid = go.AddComponent<RoleCreateGrid>();
            }
            go.transform.parent = transform;
            // Heroes are read by key i + 1, so keys 1..Count must exist; the slot is built before
            // its stage object is hidden.
            grid.CreateGridData(gameHeros[i + 1]);
            grid.stageObj.SetActive(false);
            go.name = "role" + gameHeros[i + 1].heroId;
            // Dictionary.Add throws if two heroes share a heroId.
            Roles.Add(gameHeros[i + 1].heroId, grid);
            RoleRelatePanel.self.RoleName[i] = gameHeros[i + 1].desc;

            if (DieUpdatePanel.self.Roles[i] == null)
            {
                DieUpdatePanel.self.Roles[i] = go;
            }
        }
        // SendMessage calls UpdateRolesShow by name on the scripts of the panel's GameObject;
        // Unity logs an error if none has it.
        DieUpdatePanel.self.SendMessage("UpdateRolesShow");
    }
}
