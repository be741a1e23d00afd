using System.Collections.Generic;
using UnityEngine;

namespace Evdanix
{
	// 인게임 사운드: Resources/Sound/<group>/<name> 의 AudioClip 을 재생한다
	public class GameSoundManager : MonoBehaviour
	{
		public const string RESOURCE_ROOT = "Sound";

		public static bool enableBGM = true;		// 배경음 설정
		public static bool enableSound = true;		// 효과음 설정

		protected static GameSoundManager _instance = null;

		private AudioSource _bgmSource;
		private AudioSource _soundSource;
		private Dictionary<string, AudioClip> _clipDic = new Dictionary<string, AudioClip>();
		private string _bgmGroup;
		private string _bgmName;

		public static GameSoundManager I
		{
			get
			{
				if(_instance == null)
				{
					_instance = FindObjectOfType<GameSoundManager>();
					if(_instance == null)
					{
						_instance = new GameObject("GameSoundManager").AddComponent<GameSoundManager>();
					}
				}
				return _instance;
			}
		}

		void Awake()
		{
			_bgmSource = gameObject.AddComponent<AudioSource>();
			_bgmSource.loop = true;
			_soundSource = gameObject.AddComponent<AudioSource>();
		}

		void OnDestroy()
		{
			if(_instance == this)
			{
				_instance = null;
			}
		}

		private AudioClip GetClip(string group_, string name_)
		{
			string path = string.Format("{0}/{1}/{2}", RESOURCE_ROOT, group_, name_);

			AudioClip clip;
			if(_clipDic.TryGetValue(path, out clip) == false)
			{
				clip = Resources.Load<AudioClip>(path);
				_clipDic.Add(path, clip);
			}
			return clip;
		}

		public void PlaySound(string group_, string name_)
		{
			if(enableSound == false)
			{
				return;
			}

			PlaySound(GetClip(group_, name_), 1.0f);
		}

		public void PlaySound(AudioClip clip_, float volume_ = 1.0f)
		{
			if(enableSound == false || clip_ == null)
			{
				return;
			}

			_soundSource.PlayOneShot(clip_, volume_);
		}

		// 배경음 지정 후 재생
		public void PlayBGM(string group_, string name_)
		{
			_bgmGroup = group_;
			_bgmName = name_;

			PlayBGM();
		}

		// 지정된 배경음 (다시) 재생
		public void PlayBGM()
		{
			if(enableBGM == false || _bgmName == null)
			{
				return;
			}

			_bgmSource.clip = GetClip(_bgmGroup, _bgmName);
			_bgmSource.Play();
		}

		public void StopBGM()
		{
			_bgmSource.Stop();
		}
	}
}
