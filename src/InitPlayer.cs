/*
 * Replaces the scene's "Player" object with a character prefab chosen by the stored role id,
 * keeping its position, rotation and parent, and binds the camera to it. ChangeRole removes the
 * current pet, stores the previous role id, saves the new one and rebuilds through initPlayer.
 * getPlayer returns the spawned object from a static field. A touch object is instantiated once
 * and kept inactive.
 */
using UnityEngine;
using ZPStudio;

public class InitPlayer : MonoBehaviour {
	static GameObject curPlayer;
	public static GameObject touch;
	
	public static void initPlayer()
	{
		// Requires an object named "Player" in the scene; otherwise the next line throws on null.
		GameObject oldPlayer = GameObject.Find("Player");//登录场景里面的
		Vector3 oldPos = oldPlayer.transform.position;
		Quaternion oldRotation = oldPlayer.transform.rotation;
		Transform oldParent = oldPlayer.transform.parent;
		int roleId = GameRecordUtil.GetInt("RoleID");
		HeroData hero = ConfigManager.Instance.GetHeroConfig(roleId);
		string playerPath = "prefab/chr/" + hero.prefab;
			
		curPlayer = Instantiate(Resources.Load(playerPath, typeof(GameObject)), oldPos, oldRotation) as GameObject;
		curPlayer.SetActive(true);
		curPlayer.transform.parent = oldParent;
		// Renamed to "Player" so the next initPlayer call finds it through GameObject.Find and
		// replaces it in turn.
		curPlayer.transform.name = "Player";
		if(null == touch)
		{
			touch = Instantiate(Resources.Load("EasyTouch", typeof(GameObject)), oldPos, oldRotation) as GameObject;
			touch.transform.parent = oldParent;
			touch.SetActive(false);
		}
		
		if(roleId == 3) //熊二
		{
			//改变副本12的外部熊二和熊大的图片
			GameObject gameCom = GameObject.Find("Game Complete");
			if(gameCom)
			{
				GameObject xiongEr = gameCom.GetComponent<GameCompleteTrigger>().xiongEr;
				Texture2D tex = Resources.Load("texture/chr/texture_xiongda", typeof(Texture2D)) as Texture2D;
				changeTexture(xiongEr.transform, "texture_xionger", tex);
			}
		}
		
		//相机绑定角色	
		CameraControl.self.SetTarget(curPlayer);
		
		
		
		Destroy(oldPlayer);
	}
	
	public static void ChangeRole(int roleId)
	{
		PetControl.instance.DestroyCurrentPet();
		// Read before SetInt overwrites the record, so OldRoleId receives the previous role.
		TSingleton<TmpRecordMgr>.Instance.OldRoleId = GameRecordUtil.GetInt("RoleID");
		
		GameRecordUtil.SetInt("RoleID", roleId);
		initPlayer();
	}
	
	public static void changeTexture(Transform tran, string oldTextureName, Texture2D newTexture)
	{
		// Depth-first: a matching renderer gets the new main texture and its children are not
		// visited; a non-matching node recurses into all its children.
		if(tran.GetComponent<Renderer>()!=null &&
			tran.GetComponent<Renderer>().material != null &&
		   tran.GetComponent<Renderer>().material.mainTexture != null && 
			tran.GetComponent<Renderer>().material.mainTexture.name == oldTextureName)
		{
			tran.GetComponent<Renderer>().material.mainTexture = newTexture;
		}
		else
		{
			for(int i=0; i<tran.childCount; i++)
				changeTexture(tran.GetChild(i), oldTextureName, newTexture);
		}
	}
	
	public static GameObject getPlayer()
	{
		return curPlayer;
	}
}
