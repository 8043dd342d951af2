/*
 * Keeps an AudioSource's volume in step with the stored music volume. OnEnable applies the volume,
 * plays any assigned clip and subscribes to changes; OnDisable unsubscribes so the static event
 * stops calling a disabled or destroyed component.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour {
	public static MusicManager self;
	public bool isBackgroundMusic;

	void Awake()
    {
		if( isBackgroundMusic ) {
			self = this;

			musicManager.stopBG();
		}
	}

	void OnEnable() {
		GameRecordUtil.MusicEvent += OnMusicChange;
		GetComponent<AudioSource>().volume = GameRecordUtil.MusicVolumn;
		if( GetComponent<AudioSource>().clip!=null )
		    GetComponent<AudioSource>().Play();
	}

	void OnMusicChange( float obj ) {
		GetComponent<AudioSource>().volume = obj;
	}

	void OnDisable() {
		GameRecordUtil.MusicEvent -= OnMusicChange;
	}
}
