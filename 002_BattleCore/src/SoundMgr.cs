/*
 * Plays background music, sound effects and chat audio on three child AudioSources, loading clips
 * by configured id and caching them in a dictionary keyed by that id. PlaySound plays a cached
 * clip at once, or loads it and plays it when the load completes; Play then routes by clip type
 * and by config flags that can stop effects or pause the music until a timer restores the last
 * looping track. Volumes live in PlayerPrefs: the property getters read the stored value while the
 * setters only change the sources, so SaveVolume must run for a change to persist. Init must run
 * before the other members, since it creates all three sources.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

public class SoundMgr : MonoBehaviourSingleton<SoundMgr>
{
	const string VolumeInit = "VolumeInit";
	const string BGM_Key = "BGM_AudioSound";
	const string Eff_Key = "Eff_AudioSound";
	const string Chat_Key = "Chat_AudioSound";
	const string RootPath = "Music/";
	const string LoginBgResPath = RootPath+"login";
    
	private AudioSource _asBgm;
	private AudioSource _asEff;
	private AudioSource _asChat;
    
	/// <summary>
	/// Loaded clips by music id; an id is added only once, so a later load of the same id keeps the
	/// first clip.
	/// </summary>
	private readonly Dictionary<int, AudioClip> _resAudioClip = new Dictionary<int, AudioClip>();
	/// <summary>
	/// Ids of effects that have been played; ClearResReference keeps these clips and drops every
	/// other cached entry.
	/// </summary>
	private readonly List<int> _resEffid = new List<int>();
	private readonly List<int> _resChatId = new List<int>();

	private AudioClip _lastChatClip;
	private AudioClip _lastEffClip;
	private AudioClip _lastBgmClip;
	private AudioClip lastClip;

	/// <summary>
	/// Per effect id, the remaining seconds of each copy still playing; Update counts these down
	/// and IsFull compares their number with the config limit.
	/// </summary>
	private Dictionary<int, List<float>> _playingId = new Dictionary<int, List<float>>();
	/// <summary>
	/// Id of the most recent BGM request, resumed after a timed pause; -1 means none.
	/// </summary>
	private int _lastLoopId = -1;
	private readonly List<int> _removeId = new List<int>();
	private List<int> lastId = new List<int>();
	public void SaveVolume()
	{
		PlayerPrefs.SetFloat(BGM_Key,_asBgm.volume);
		PlayerPrefs.SetFloat(Eff_Key, _asEff.volume);
		PlayerPrefs.SetFloat(Chat_Key, _asChat.volume);
	}

	/// <summary>
	/// Each getter reads PlayerPrefs and each setter applies to a source, so this pushes the saved
	/// volumes back onto the sources and discards unsaved changes.
	/// </summary>
	public void ReSetVolume()
	{
		bgmVolume =  bgmVolume;
		effVolume = effVolume;
		chatVolume = chatVolume;
	}
	
	public float bgmVolume
	{
		get { return PlayerPrefs.GetFloat(BGM_Key); }
		set
		{
			// Play is called before the source is re-enabled so that raising the volume from 0
			// restarts the music; any value of 0 or below disables the source.
			if (value > 0)
			{
				if (!_asBgm.enabled)
				{
					_asBgm.Play();
				}
			}
			_asBgm.enabled = value > 0;
			_asBgm.volume = value;
		}
	}

	public float effVolume
	{
		get { return PlayerPrefs.GetFloat(Eff_Key); }
		set
		{
            // The effect volume also scales FairyGUI's button sound and stage sound volume.
            FairyGUI.UIConfig.buttonSoundVolumeScale = value;
            FairyGUI.Stage.inst.soundVolume = value;
			_asEff.enabled = value > 0;
			_asEff.volume = value;
		}
	}

	public float chatVolume
	{
		get { return PlayerPrefs.GetFloat(Chat_Key); }
		set
		{
			_asChat.enabled = value > 0;
			_asChat.volume = value;
		}
	}


	//暂时关闭音乐
	public void TempClose()
	{
		// Null checks let this run before Init has created the sources; the chat source is left
		// untouched.
		if (_asEff != null)
		{
			_asEff.enabled = false;
		}

		if (_asBgm != null)
		{
			_asBgm.enabled = false;
		}
	}

	public void RestTempClose()
	{
		// Re-enables each source only if its saved volume is above 0.
		_asBgm.enabled = bgmVolume > 0;
		_asEff.enabled = effVolume > 0;
	}
	

	public void Init()
	{
		AudioListener listener = GetComponent<AudioListener>();
		if (listener == null)
		{
			listener = gameObject.AddComponent<AudioListener>();
		}
		
		GameObject _goOwnerBgm = new GameObject();
		_goOwnerBgm.name = BGM_Key;
		_goOwnerBgm.transform.SetParent(this.transform);
		_goOwnerBgm.transform.localPosition = Vector3.zero;
		_goOwnerBgm.transform.localEulerAngles = Vector3.zero;
		_goOwnerBgm.transform.localScale = Vector3.one;
		_asBgm = _goOwnerBgm.AddComponent(typeof(AudioSource)) as AudioSource;
		_asBgm.loop = false;
		_asBgm.volume = 1;

		GameObject _goOwnerEff = new GameObject();
		_goOwnerEff.name = Eff_Key;
		_goOwnerEff.transform.SetParent(this.transform);
		_goOwnerEff.transform.localPosition = Vector3.zero;
		_goOwnerEff.transform.localEulerAngles = Vector3.zero;
		_goOwnerEff.transform.localScale = Vector3.one;
		_asEff = _goOwnerEff.AddComponent(typeof(AudioSource)) as AudioSource;
		_asEff.loop = false;
		_asEff.volume = 1;
		
		GameObject _goOwnerChat = new GameObject();
		_goOwnerChat.name = Chat_Key;
		_goOwnerChat.transform.SetParent(this.transform);
		_goOwnerChat.transform.localPosition = Vector3.zero;
		_goOwnerChat.transform.localEulerAngles = Vector3.zero;
		_goOwnerChat.transform.localScale = Vector3.one;
		_asChat = _goOwnerChat.AddComponent(typeof(AudioSource)) as AudioSource;
		_asChat.loop = false;
		_asChat.volume = 1;

		// An empty marker means the first run: all volumes are set to 1, saved, and the marker is
		// written so later runs reapply the stored values instead.
		string volumeDesignVal = PlayerPrefs.GetString(VolumeInit);
		if (string.IsNullOrEmpty(volumeDesignVal))
		{
			bgmVolume = 1f;
			effVolume = 1f;
			chatVolume = 1f;
			SaveVolume();
			PlayerPrefs.SetString(VolumeInit, VolumeInit);
		}
		else
		{
			bgmVolume = bgmVolume;
			effVolume = effVolume;
			chatVolume = chatVolume;
		}

		// Once loaded, this clip becomes FairyGUI's button click sound.
		LoadMusic(3002, delegate(AudioClip obj)
		{
            FairyGUI.UIConfig.buttonSound = new FairyGUI.NAudioClip(obj);
		});
        
    }

	public delegate void Callback1(AudioClip obj);
	private void LoadMusic(int id, Callback1 loadCallBack)
	{
		// An id missing from the music config is ignored, so the callback never runs.
		if (Singleton<ConfigManager>.Instance.DicMusic.ContainsKey(id))
		{
			MusicSt tmpMusicSt = Singleton<ConfigManager>.Instance.DicMusic[id];

			var loadType = GetAudioResType(tmpMusicSt.audioType);
			// The clip arrives through the callback; a null result is dropped without caching.
			ResFunc.ReadSimpleRes<AudioClip>(null, loadType, tmpMusicSt.address, null, delegate(AudioClip obj, int reqID)
			{
				if (obj == null)
				{
					return;
				}

				ResFunc.AddLifeRef(obj, tmpMusicSt.address);

				AudioClip clip = obj;

				if (!_resAudioClip.ContainsKey(tmpMusicSt.id))
				{
					_resAudioClip.Add(tmpMusicSt.id, clip);
				}

				if (loadCallBack != null)
				{
					loadCallBack(clip);
				}
			}, true);
		}

	}

	public void PlaySound(int id)
	{
		Dictionary<int, MusicSt> dic = Singleton<ConfigManager>.Instance.DicMusic;
		if (dic.ContainsKey(id))
		{
			MusicSt info = dic[id];
			if (info != null)
			{
				// An uncached id is loaded first, and LoadClip plays it only if the id is still
				// configured when the load finishes.
				if (_resAudioClip.ContainsKey(id))
				{
					Play(info, _resAudioClip[id]);
				}
				else
				{
					LoadClip(info, true);
				}
				
			}
		}

	}

	public void UnloadSound(int id)
	{
		if (_resAudioClip.ContainsKey(id))
		{
			// Unloads the asset and forgets it, so the next PlaySound of this id loads it again.
			ResFunc.UnloadAsset(_resAudioClip[id]);
			_resAudioClip.Remove(id);
		}
	}

	private ResExtType GetAudioResType(AudioType audioType)
	{
		// WAV and OGG map to their own resource types; every other audio type falls back to the
		// plain AudioClip type.
		ResExtType result = ResExtType.AudioClip;
		if (audioType == AudioType.WAV)
		{
			result = ResExtType.AudioClipWav;
		}
		else if (audioType == AudioType.OGG)
		{
			result = ResExtType.AudioClipOgg;
		}

		return result;
	}

	private int _mIRecoverBgmTimerId = 0;
	private int _mIRecoverId = 0;
	public void CancelSound(int id)
	{
		// A negative id cancels any pending music restore; otherwise the restore is cancelled only
		// when it was started by this same id.
		if (id < 0 || (_mIRecoverId != 0 && _mIRecoverId == id && _mIRecoverBgmTimerId != 0))
		{ 
			MonoBehaviourSingleton<ModelTimerMgr>.Instance.DelTimer(_mIRecoverBgmTimerId);
			_mIRecoverBgmTimerId = 0;
			_mIRecoverId =0;
		}
	}

	private void Play(MusicSt info, AudioClip clip)
	{
		
		
		// func 1 stops effects and chat and clears the effect counters; func 2 on a non-BGM clip
		// pauses the music for the clip's length, and a new timer replaces any pending one.
		if (info.func == 1)
		{
			_asEff.Stop();
			_asChat.Stop();
			_playingId.Clear();
		}
		else if (info.func == 2 && info.clipType != ClipType.BGM)
		{
			Debugger.LogFormat("暂停背景音乐！！！{0}  {1}",info.id,clip.length);
			_asBgm.Pause();
			if (_mIRecoverBgmTimerId != 0)
			{
				MonoBehaviourSingleton<ModelTimerMgr>.Instance.DelTimer(_mIRecoverBgmTimerId);
			}
			Debugger.LogFormat("暂停bgm: {0}  需要恢复的BMG :{1}",info.id,_lastLoopId);
			// The restore plays whatever _lastLoopId holds when the timer fires, so a track
			// requested meanwhile is the one resumed.
			_mIRecoverId = info.id;
			_mIRecoverBgmTimerId = MonoBehaviourSingleton<ModelTimerMgr>.Instance.AddTimer(TimeModel.Others,
				delegate()
				{
					_mIRecoverBgmTimerId = 0;
					_mIRecoverId = 0;
					Debugger.LogFormat("恢复背景音乐:{0}",_lastLoopId);
					PlaySound(_lastLoopId);
				}
				, clip.length, "");
		}
		
		// While a restore timer is pending, a BGM request only sets the clip and _lastLoopId
		// without playing, so the timer later resumes it.
		if (info.clipType == ClipType.BGM)
		{
			_asBgm.clip = clip;
			_asBgm.loop = true;
			_lastLoopId = info.id;
			if(_asBgm.enabled &&_mIRecoverBgmTimerId ==0)
			{
				_lastBgmClip = clip;
				_asBgm.Play();
			}
		}
		else if (info.clipType == ClipType.EFF)
		{
			// Effects are skipped while the source is disabled or while the per-id limit is
			// reached.
			if (_asEff.enabled && !IsFull(info))
			{
				_lastEffClip = clip;
				AddEffQueue(info.id);
				_asEff.PlayOneShot(clip);
				AddEffCount(info, clip.length);
			}
		}
		else if (info.clipType == ClipType.CHAT)
		{
			if (_asChat.enabled)
			{
				_lastChatClip = clip;
				AddChatQueue(info.id);
				_asChat.PlayOneShot(clip);
			}
		}
	}

	public void PlayLoginBg()
	{
		LoadMusic(1003, delegate (AudioClip obj)
		{
			PlaySound(1003);
		});
	}

	private void LoadClip(MusicSt info, bool isPlayNow = false)
	{
		string path = info.address;
		int id = info.id;

		var loadType = GetAudioResType(info.audioType);
		ResFunc.ReadSimpleRes<AudioClip>(null, loadType, path, null, delegate(AudioClip obj, int reqID)
		{
			if (obj == null)
			{
				Debug.LogWarningFormat("{0} 加载出来是nil",path);
				return;
			}

			if (Singleton<ConfigManager>.Instance.DicMusic.ContainsKey(id))
			{
				ResFunc.AddLifeRef(obj, path);

				if (!_resAudioClip.ContainsKey(info.id))
				{
					_resAudioClip.Add(info.id, obj);
				}

				Play(Singleton<ConfigManager>.Instance.DicMusic[id], obj);
			}
		}, true);
	}

	private void AddEffQueue(int id)
	{
		if (!_resEffid.Contains(id))
		{
			_resEffid.Add(id);
		}
	}

	private void AddChatQueue(int id)
	{
		if (!_resChatId.Contains(id))
		{
			_resChatId.Add(id);
		}
	}


	private bool IsFull(MusicSt conf)
	{
		if (conf.limit <= 0)
		{
			return false;
		}

		// Uses a strict comparison: with limit 2, a play is refused only once three copies are
		// counted as playing.
		return _playingId.ContainsKey(conf.id) && _playingId[conf.id].Count > conf.limit;
	}

	/// <summary>
	/// Ids with a limit of 0 or below are never counted, so IsFull always lets them play.
	/// </summary>
	private void AddEffCount(MusicSt conf, float clipLength)
	{
		if (conf.limit <= 0)
		{
			return;
		}

		if (!_playingId.ContainsKey(conf.id))
		{
			_playingId.Add(conf.id, new List<float>());
		}

		_playingId[conf.id].Add(clipLength);
	}

	private void Update()
	{
		if (_playingId != null)
		{
			foreach (var one in _playingId)
			{
				// Removing at i and stepping i back keeps the next entry from being skipped; e.g.
				// [0.01, 2] with a 0.02 s frame becomes [1.98].
				for (int i = 0; i < one.Value.Count; i++)
				{
					one.Value[i] -= Time.deltaTime;
					if (one.Value[i] <= 0)
					{
						one.Value.RemoveAt(i);
						i--;
					}
				}
			}
		}
	}

	private void OnceClipFinish()
	{
		int id = _lastLoopId;
		_lastLoopId = -1;
		PlaySound(id);
	}

	public void PlaySceneSound(GameStageType stateType)
	{
		// None loads and plays the login music itself; Battle and any unlisted stage keep -1 and
		// start nothing here.
		int musicId = -1;
		switch (stateType)
		{
			case GameStageType.None:
				PlayLoginBg();
				break;
			case GameStageType.City:
				musicId = 100003;
				break;
			case GameStageType.World:
				musicId = 1001;
				break;
			case GameStageType.Battle:
                break;
		}

        if (musicId != -1)
		{
			PlaySound(musicId);
		}
	}

	public void SetSoundVolume(int type, float num)
	{
		// Any type other than BGM or EFF is treated as chat, both here and in GetSoundVolume.
		ClipType clipType = (ClipType) type;
		if (clipType == ClipType.BGM)
		{
			bgmVolume = num;
		}
		else if (clipType == ClipType.EFF)
		{
			effVolume = num;
		}
		else
		{
			chatVolume = num;
		}
	}

	public float GetSoundVolume(int type)
	{
		ClipType clipType = (ClipType) type;
		if (clipType == ClipType.BGM)
		{
			return bgmVolume;
		}
		else if (clipType == ClipType.EFF)
		{
			return effVolume;
		}
		else
		{
			return chatVolume;
		}
	}

	/// <summary>
	/// 通常不应该手动卸载
	/// </summary>
	public void ClearResReference()
	{
		// Drops every cached clip whose id is not in the effect list, without calling UnloadAsset.
		_removeId.Clear();
		foreach (var res in _resAudioClip)
		{
			if (!_resEffid.Contains(res.Key))
			{
				_removeId.Add(res.Key);    
			}
		}

		foreach (int id in _removeId)
		{
			_resAudioClip.Remove(id);
		}
	}
}
