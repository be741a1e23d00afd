/*
 * Plays background music through one inspector-assigned AudioSource and sound effects through a
 * pool of AudioSources created on demand under this object. Awake indexes the inspector clip
 * arrays by clip name, so music and effects are requested by name. The mute flags are stored so
 * that each newly played source takes the current setting. Playback errors such as an unknown name
 * are caught and ignored.
 */
using UnityEngine;
using System.Collections.Generic;

namespace EveryPang.OutGame
{
	public class SoundManager : MonoBehaviour 
	{
		static SoundManager instance_;
		public static SoundManager Instance
		{
			get { return SoundManager.instance_; }
		}

		[SerializeField]
		AudioSource bgmAudioSource_;
		[SerializeField]
		AudioClip[] bgmClipList_;
		[SerializeField]
		AudioClip[] fxClipList_;

		List<AudioSource> fxList_ = new List<AudioSource>();
		
		Dictionary<string, AudioClip> dicFxClip_ = new Dictionary<string, AudioClip>();
		Dictionary<string, AudioClip> dicBgmClip_ = new Dictionary<string, AudioClip>();

		string curBgmName_ = string.Empty;

		bool isMuteBgm_ = false;
		bool isMuteFx_ = false;

		public string playName_ = string.Empty;
		public bool playNow_ = false;
		public bool isFxLoop_ = false;

		void Awake()
		{
			instance_ = this;
			
			// Clip names must be unique within each array; a duplicate makes Dictionary.Add throw
			// and stops the rest of Awake.
			for (int i = 0; i < bgmClipList_.Length; ++i)
			{
				dicBgmClip_.Add(bgmClipList_[i].name, bgmClipList_[i]);
			}
			
			for (int i = 0; i < fxClipList_.Length; ++i)
			{
				dicFxClip_.Add(fxClipList_[i].name, fxClipList_[i]);
			}
		}

		void OnDestroy()
		{
			instance_ = null;
		}

		// Use this for initialization
		void Start () 
		{
			
		}

		public void SetMuteBgm(bool _isMute)
		{
			bgmAudioSource_.mute = _isMute;
			isMuteBgm_ = _isMute;
		}

		public void SetMuteFx(bool _isMute)
		{
			foreach( AudioSource source in fxList_ )
			{
				source.mute = _isMute;
			}

			isMuteFx_ = _isMute;

			// NGUITools.soundVolume is also set to 0 or 1, so sounds played through NGUI follow
			// the same mute setting.
			if( _isMute )
				NGUITools.soundVolume = 0f;
			else
				NGUITools.soundVolume = 1f;
		}

		public void PlayFx(string _name, bool _isLoop = false)
        {
			try
			{
				int index = -1;
				
				// 1. Find Empty Source
				for( int i = 0; i < fxList_.Count; i ++ )
				{
					// The first idle source is reused; only when every source is busy does the
					// pool grow by one, and it never shrinks.
					if( fxList_[i].isPlaying == false )
					{
						index = i;
						break;
					}
				}
				
				AudioSource audioSource = null;				
				if( index == -1 )
				{
					GameObject obj = new GameObject();
					audioSource = obj.AddComponent<AudioSource>();
					fxList_.Add(audioSource);
					
					audioSource.transform.parent = this.transform;
					audioSource.name = "FX_AudioSource_" + fxList_.Count.ToString();
				}
				else
				{
					audioSource = fxList_[ index ];
				}
				
				if( _isLoop == false )
				{
					// A one-shot leaves the source's clip alone and can overlap other sounds,
					// while a looping effect takes over the source's clip and keeps it busy until
					// StopFXAll.
					audioSource.PlayOneShot(dicFxClip_[_name]);				
				}
				else
				{
					audioSource.clip = dicFxClip_[_name];
					audioSource.Play();
				}

				// Mute and loop are applied after play starts; an unknown name throws before this
				// point, leaving any source just created idle in the pool.
				audioSource.mute = isMuteFx_;
				audioSource.loop = _isLoop;
			}
			catch
			{
			}			
		}
		
		// audioClip 으로 바로 넣어서 재생해야할 필요가 있어서 추가함. 일반 함수 사용해주세요.
		public void PlayFx(AudioClip _clip, bool _isLoop = false)
		{
			try
			{
				int index = -1;
				
				// 1. Find Empty Source
				for( int i = 0; i < fxList_.Count; i ++ )
				{
					if( fxList_[i].isPlaying == false )
					{
						index = i;
						break;
					}
				}
				
				AudioSource audioSource = null;				
				if( index == -1 )
				{
					GameObject obj = new GameObject();
					audioSource = obj.AddComponent<AudioSource>();
					fxList_.Add(audioSource);
					
					audioSource.transform.parent = this.transform;
					audioSource.name = "FX_AudioSource_" + fxList_.Count.ToString();
				}
				else
				{
					audioSource = fxList_[ index ];
				}
				
				if( _isLoop == false )
				{
					audioSource.PlayOneShot(_clip);				
				}
				else
				{
					audioSource.clip = _clip;
					audioSource.Play();
				}
				
				audioSource.mute = isMuteFx_;
				audioSource.loop = _isLoop;
			}
			catch
			{
			}
		}

		public AudioClip GetAudioClip(string _name)
		{
			return dicFxClip_[_name];
		}

		// Update is called once per frame
		void Update () 
		{
			// Setting playNow_ together with playName_ plays that effect once on the next frame
			// and then clears the flag.
			if( playNow_ == true )
			{
				PlayFx( playName_, false );			
				playNow_ = false;
			}
		}

		public void StopFXAll()
		{
			foreach (var item in fxList_) 
			{
				if( item.isPlaying )
				{
					item.Stop();
				}
			}
		}

		public void PlayBgm(string _name)
		{
			// Asking for the track already playing does nothing, so it never restarts; StopBgm
			// clears the name so the same track can play again.
			if( curBgmName_ == _name ) return;
			
			try
			{
				// Stop runs before the clip lookup, so an unknown name stops the current music
				// while curBgmName_ keeps the old name.
				bgmAudioSource_.Stop();
				bgmAudioSource_.clip = dicBgmClip_[_name];
				bgmAudioSource_.Play();
				bgmAudioSource_.mute = isMuteBgm_;
				curBgmName_ = _name;
			}
			catch
			{
			}
		}
		
		public void PlayBgm(AudioClip _clip)
		{
			if( curBgmName_ == _clip.name ) return;
			
			try
			{
				bgmAudioSource_.Stop();
				bgmAudioSource_.clip = _clip;
				bgmAudioSource_.Play();
				bgmAudioSource_.mute = isMuteBgm_;
				curBgmName_ = _clip.name;
			}
			catch
			{
			}
		}
		
		public void StopBgm()
		{
			bgmAudioSource_.Stop();
			
			curBgmName_ = string.Empty;
		}
	}
}
