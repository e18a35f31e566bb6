using System.Collections.Generic;
using UnityEngine;
//클래스명은 - SoundManager
//이용안내 - 본 클래스는 사운드 매니져로, 정적 클래스로 이용하기 위해서만 정의되었습니다.
//사용시에 본 거에 적혀있는 대로만 참조 하세요.
namespace Game39{
public class SoundManager : MonoBehaviour
{
    //자원 미리 저장할 변수들
    public AudioClip[] AllSounds;
    public List<AudioClip> m_AllMusic = new List<AudioClip>();
    public bool isTestSound = false;

    //AudioSource 자원형
    AudioSource[] loopMusic = new AudioSource[15];
    static SoundManager _instance = null;
    //이 클래스에서 쓰일 가장 중요한 속성이라 보여집니다.
    public static SoundManager GetInstance {
        get {
            if (_instance == null)
                _instance = FindObjectOfType<SoundManager>();
            if (_instance == null)
                _instance = new SoundManager();
            return _instance;
        }
    }
    // Use this for initialization
    void Awake ()
    {
        // The scene object replaces any instance made earlier by the getter.
        _instance = this;
        //사운드 리스트를 세팅하기 전 각 항목에 대한 사운드들을 미리 로드합니다.
        if(isTestSound)
            Init();
	}
    private void TestLoadMusic(string filename){
	    string filepath = "file://"+Utility.RentetiaUtility.GetDocFileName(filename);
	    WWW www = new WWW(filepath);

        // Spins until the file has loaded, so the frame is blocked for the whole load.
        while(!www.isDone){
            ;
        }

        // Loaded clips are appended in call order. With isTestSound set, GetSound indexes this
        // list instead of AllSounds.
        m_AllMusic.Add(www.GetAudioClip(true,false));
	}
    public void Init(){
        TestLoadMusic("Game39BgmBG.ogg");
        TestLoadMusic("Game39BgmNG.ogg");
    }
    //한번만 플레이시 | 백테이블 1회 플레이시 호출 OFFLINE
    public AudioSource PlayOnce(int index)
    {
        return SoundPlayer.PlaySound(GetSound(index),
            false,
            SoundPlayer.FadeType.None,
            SoundPlayer.SoundType.Sound);
    }
    //무한 루프 | 백테이블 1회 플레이시 호출 OFFLINE
    public AudioSource BGLoop(int index)
    {
        return SoundPlayer.PlaySound(GetSound(index),
            true,
            SoundPlayer.FadeType.None,
            SoundPlayer.SoundType.Sound);
    }
    //채널에 실행 , 해당 채널에 넣어있는 항목 플레이 BGOFFTimeFadeOutProc
    public void PlayLoop(AudioClip audio, int channel)
    {
        // The source is kept per channel so StopLoop can stop it later. A channel must be 0 to 14.
        if (loopMusic[channel] != null)
            loopMusic[channel].Stop();
        loopMusic[channel] = SoundPlayer.PlaySound(audio, //재생할 클립
            true, //반복재생
            SoundPlayer.FadeType.None,
            SoundPlayer.SoundType.Sound);
    }

    //BG2에 있는 음악 중지
    public void StopLoop(int channel)
    {
        // Channels at or above the array size are ignored.
        if (channel >= loopMusic.Length)
            return;
        if(loopMusic[channel] != null)
        {
            loopMusic[channel].Stop();
            // The slot is cleared so a second StopLoop on the same channel does nothing.
            loopMusic[channel] = null;
        }
    }
    
    //BG2PlayFadeOut 플레이에서 더이상 플레이 하지 않아도 되는것들, BG2OFFTimeFadeOutProc
    public void PlaySoundFadeOut(int index)
    {
        PlayOnce(index);
    }
    public void CloseInfoSoundPlay(){
        AudioSource nowlayer = SoundPlayer.PlaySound(Game39Main.GetInstance.gameControlMgr.m_soundBtnCloseInfo,
                                        false,SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
    }

    //사운드 클립형, GetSound(int 인덱스 정수형)
    public AudioClip GetSound(int soundIndex)
    {
        //메인 아이템스 하에 리스트를 참조하여 대상이 되는 사운드 클립만 리턴시킵니다.
        if (_instance != null)
        {
            // An index out of range, or no instance, returns null instead of a clip.
            if (soundIndex >= 0 && soundIndex < _instance.AllSounds.Length)
            {
                if(!isTestSound)
                    return _instance.AllSounds[soundIndex];
                else if (soundIndex < m_AllMusic.Count)
                    return m_AllMusic[soundIndex];
            }
        }
        return null;
    }

    /// <summary>
    /// Clears the static instance and stops every source still held on a channel, so no loop keeps
    /// playing after this object is gone.
    /// </summary>
    void OnDestroy(){
        _instance = null;
        for (int i = 0; i < loopMusic.Length; i++) {
            if (loopMusic[i] != null) {
                loopMusic[i].Stop();
                loopMusic[i] = null;
            }
        }
    }
}
}
