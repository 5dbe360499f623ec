/*
 * Plays one-shot sound effects through the AudioSource on the same object and wraps TTSManager
 * text-to-speech. It starts speech support in Start, receives the init result by callback and
 * shuts it down on destroy. A left click that does not land on an object tagged Readme stops
 * current speech. The singleton lives on the object tagged MainManager.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(AudioSource))]
public class AudioManager : MonoBehaviour
{
	private static AudioManager _instance;

	public AudioClip clickSound;

	public AudioClip boardCardSound;

	public AudioClip jumpSound;

	public AudioClip badgeSound;

	public AudioClip fotoSound;

	public AudioClip circleUp;

	public AudioClip popUp;

	public AudioClip disappearance;

	public AudioClip bonus;

	public AudioClip correct_answer;

	public AudioClip wrong_answer;

	public AudioClip zoom;

	public AudioClip paper;

	public AudioClip snake;

	public AudioClip fly;

	public AudioClip coupBoards;

	public AudioClip waterDrop;

	public AudioClip no_bonus;

	public AudioClip bonus_rucksack;

	public AudioClip lion;

	public AudioClip winFanfare;

	public AudioClip arrowCard;

	public AudioClip catCard;

	public AudioClip cutOff;

	public AudioClip gift;

	public AudioClip startSound;

	public AudioClip cubeFly;

	public AudioClip levelUp;

	public AudioClip present;

	public AudioClip lose;

	public AudioClip dialogues_2;

	public AudioClip choice;

	public bool readmeOn;

	private bool _initializeError;

	private AudioSource audioSource;

	private void InitSynthesizer()
	{
	}

	/// <summary>
	/// Stops only if TTSManager reports it is initialized.
	/// </summary>
	public static void StopTalk()
	{
		if (TTSManager.IsInitialized())
		{
			TTSManager.Stop();
		}
	}

	/// <summary>
	/// Maps a language folder to a locale tag: de, ru, sv and by have their own, and any other
	/// falls back to en-US.
	/// </summary>
	private static string FolderToString(Locale.LanguageFolders lfolder)
	{
		string result = "en-US";
		switch (lfolder)
		{
		case Locale.LanguageFolders.de:
			result = "de-DE";
			break;
		case Locale.LanguageFolders.ru:
			result = "ru-RU";
			break;
		case Locale.LanguageFolders.sv:
			result = "sv-SE";
			break;
		case Locale.LanguageFolders.by:
			result = "be-BY";
			break;
		default:
			result = "en-US";
			break;
		}
		return result;
	}

	/// <summary>
	/// Speaks with fixed settings on the music stream; lfolder is only used in the log line.
	/// </summary>
	public static void SayFromFolder(string text, Locale.LanguageFolders lfolder)
	{
		if (TTSManager.IsInitialized())
		{
			TTSManager.Speak(text, false, TTSManager.STREAM.Music, 1f, 0f);
		}
		else
		{
			UnityEngine.Debug.Log("Don't Initialized");
		}
		MonoBehaviour.print("speaking " + text + " " + lfolder);
	}

	/// <summary>
	/// Does nothing if the clip or the cached AudioSource is null.
	/// </summary>
	public void PlayOnce(AudioClip _ac)
	{
		if (_ac != null && this.audioSource != null)
		{
			this.audioSource.PlayOneShot(_ac);
		}
	}

	/// <summary>
	/// Takes or adds the AudioManager on the object tagged MainManager; if no such object exists,
	/// FindGameObjectWithTag returns null and GetComponent throws.
	/// </summary>
	public static AudioManager instance
	{
		get
		{
			if (AudioManager._instance == null)
			{
				GameObject mainManager = GameObject.FindGameObjectWithTag("MainManager");
				AudioManager._instance = mainManager.GetComponent<AudioManager>();
				if (!AudioManager._instance)
				{
					AudioManager._instance = mainManager.AddComponent<AudioManager>();
				}
			}
			return AudioManager._instance;
		}
	}

	/// <summary>
	/// Only the first instance claims _instance and caches its AudioSource; a later one keeps
	/// audioSource null, so PlayOnce on it does nothing.
	/// </summary>
	private void Awake()
	{
		if (AudioManager._instance == null)
		{
			AudioManager._instance = this;
			this.audioSource = base.GetComponent<AudioSource>();
		}
	}

	private void Start()
	{
		// TTSManager reports back by calling OnTTSInit by name on this object, so that method name
		// must stay in step with this string.
		TTSManager.Initialize(base.transform.name, "OnTTSInit");
	}

	private void OnTTSInit(string message)
	{
		// int.Parse throws on a non-numeric message; codes other than 0 and -1 are ignored.
		int status = int.Parse(message);
		switch (status)
		{
		case 0:
			UnityEngine.Debug.Log("TTSManager::SUCCESS");
			break;
		case -1:
			UnityEngine.Debug.Log("TTSManager::ERROR");
			this._initializeError = true;
			break;
		}
	}

	private void OnDestroy()
	{
		TTSManager.Shutdown();
	}

	private void Update()
	{
		// Speech stops when nothing is selected or the selection is not tagged Readme, so clicking
		// a Readme control keeps it talking.
		if (Input.GetMouseButtonDown(0) && EventSystem.current != null)
		{
			if (EventSystem.current.currentSelectedGameObject == null)
            {
				StopTalk();
				MonoBehaviour.print("i am null:");
			}
			else if (EventSystem.current.currentSelectedGameObject.tag != "Readme")
            {
				StopTalk();
				MonoBehaviour.print("me no readme");
			}
		}
	}
}
