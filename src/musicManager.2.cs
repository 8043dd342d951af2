/*
 * Plays background music and sound effects from two AudioSources on the same GameObject, with the
 * first looping for background and the second one-shot for effects. Both are assigned only when
 * Awake finds at least two sources. Every play method returns silently while
 * GameRecordUtil.MusicVolumn is zero or below, which is how RoleCreator's muted first move stays
 * silent.
 */
using UnityEngine;

public class musicManager : MonoBehaviour
{
    public static  musicManager self;
    public AudioClip[]          RolesChose;     //选角色
    public AudioClip            Btnclick;       //按钮点击
    private AudioSource         BG;             //BG背景
    private AudioSource         EFF;            //音效
    
    public void Awake()
    {
        self = this;
        AudioSource[] srcArray = GetComponents<AudioSource>();
        if (srcArray.Length >= 2)
        {
            #region  背景声音
            BG      = srcArray[0];
            BG.loop = true;
            #endregion
            #region  音效声音
            EFF     = srcArray[1];
            EFF.loop    = false;
            #endregion
        }
    }

    void play(AudioSource _audio, AudioClip _clip)
    {
        if (GameRecordUtil.MusicVolumn <= 0.0f)
            return; 

        // Does not restart a clip that is already playing on that source.
        if (_clip == _audio.clip && _audio.isPlaying)
        {
            return;
        }
        _audio.clip     =   _clip;
        _audio.Play();
    }
    #region  按钮点击
    public void onClickBtn()
    {
        if(GameRecordUtil.MusicVolumn <= 0.0f)
            return;
        EFF.PlayOneShot(Btnclick);
    }
    #endregion
    #region  选角色
    public void onChoseRole()
    {
        if (GameRecordUtil.MusicVolumn <= 0.0f)
            return;
        // RoleID is 1-based, so RoleID 1 plays RolesChose[0].
        play(EFF, RolesChose[GameRecordUtil.GetInt("RoleID")-1]);
    }
    #endregion
    #region  选角色背景
    public void onPlayBG_RoleSelect()
    {
        if (MusicManager.self)
        {
            // MusicManager here is a separate class from this musicManager, and its first
            // AudioSource is the one stopped.
            MusicManager.self.GetComponent<AudioSource>().Stop();
        }
    }
    #endregion

    public static void stopBG()
    {
        // BG is only assigned when Awake found two sources.
        if (self)
            self.BG.Stop();
    }
}
