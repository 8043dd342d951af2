/*
 * On every physics tick, activates the object whose suffix matches the configured ani string for
 * this pet's current level.
 */
using UnityEngine;

public class pet_update : MonoBehaviour
{
	public int petIIndex;
	public GameObject type1;
	public GameObject type2;
	public GameObject type3;
	public GameObject type4;
	
	private static string petName;
	private static string petAni;
	private static string needApple;
	private static string petSkill;
	// Use this for initialization
	void Start()
	{
		
	}		
	// Update is called once per frame
	void Update()
	{
	}
	void FixedUpdate()
	{
		// petIIndex 4 produces the key 41 for type1, and foundPetType runs once for each
		// comparison.
		type1.SetActive (foundPetType () == petIIndex + "1");
		type2.SetActive (foundPetType () == petIIndex + "2");
		type3.SetActive (foundPetType () == petIIndex + "3");
	}
	/// <summary>
	/// 找到当前宠物类型
	/// </summary>
	/// <returns>The pet type.</returns>
	public string foundPetType()
	{
		// With no config for this level it returns null, which matches none of the keys, so all
		// three objects are hidden.
		int level = Pet_Manager.GetPetLevel(petIIndex);
		PetXmlData data = ConfigManager.Instance.GetPetConfig(petIIndex,level);
		if(data != null)
		{
			return data.ani;
		}else
		{
			return null;
		}
	}
}
