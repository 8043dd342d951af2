using UnityEngine;

public class LocalizeConfig : MonoBehaviour {
	
	public LocalString[] localizations;
	
	/// <summary>
	/// Returns {english, chinese} for the entry; an out-of-range index throws.
	/// </summary>
	public string[] Get(int index){
		 return new string[] { localizations[index].english, localizations[index].chinese };
	}

    //this runs every time this script is loaded or a value is changed
    void OnValidate()
    {
        Localization.Reload();
    }
}

[System.Serializable]
public class LocalString{
	public string key;
	public string english;
	public string chinese;		
}
