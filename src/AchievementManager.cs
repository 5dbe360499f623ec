/*
 * Keeps per-player achievement records, saves each as a JSON file under
 * Application.persistentDataPath and loads them back for every player id from SqliteManager.
 * Gameplay calls the Achievement record's Add methods, which raise a counter and pass the highest
 * threshold reached to AddNew. AddNew sets the flag, saves the current player's record and shows a
 * popup through a lazily found UIManager. CheckLevel turns the number of set flags into a level,
 * saves it and refreshes the in-game player plates. A single manager is reached through the
 * instance property.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class AchievementManager : MonoBehaviour
{
	/// <summary>
	/// Cached singleton, filled lazily by the instance property.
	/// </summary>
	private static AchievementManager _instance;

	/// <summary>
	/// Found with FindObjectOfType by AddNew the first time it is null; AddNew and CheckLevel show
	/// their popups through it.
	/// </summary>
	private UIManager uiManager;

	/// <summary>
	/// One record per player id, rebuilt by LoadAllAchievements and reordered by SortAchivements.
	/// </summary>
	public List<AchievementManager.Achievement> currentAchievements = new List<AchievementManager.Achievement>();

	public AchievementManager.AchiementsType currentAchievement;

	public AchievementManager.LevelType currentLevel;

	private int[] levelsPlus = new int[]
	{
		3,
		4,
		5,
		5,
		6
	};

	/// <summary>
	/// Returns the cached manager, else any AchievementManager already in the scene, else creates a
	/// new GameObject kept across scene loads and attaches one to it, so a manager exists after the
	/// first call.
	/// </summary>
	public static AchievementManager instance
	{
		get
		{
			if (AchievementManager._instance == null)
			{
				AchievementManager._instance = (UnityEngine.Object.FindObjectOfType(typeof(AchievementManager)) as AchievementManager);
				if (AchievementManager._instance == null)
				{
					GameObject managerObject = new GameObject("_AchievementManager");
					UnityEngine.Object.DontDestroyOnLoad(managerObject);
					AchievementManager._instance = managerObject.AddComponent<AchievementManager>();
				}
			}
			return AchievementManager._instance;
		}
	}

	public void SortAchivements()
	{
		// Records with more set flags come first; ties are ordered by dateLastPlayed ascending,
		// parsed from its stored text, so among equals the one played longest ago comes first. A
		// dateLastPlayed that Convert.ToDateTime cannot parse throws here.
		this.currentAchievements = (from x in this.currentAchievements
		orderby (from y in x.gotAchievements
		where y
		select y).Count<bool>() descending, Convert.ToDateTime(x.dateLastPlayed)
		select x).ToList<AchievementManager.Achievement>();
	}

	public void LoadAllAchievements()
	{
		// Starts from an empty list so a reload keeps no stale records; a player without a file
		// gets a default record from LoadAchievement.
		this.currentAchievements = new List<AchievementManager.Achievement>();
		List<string> allPlayerIds = SqliteManager.instance.GetAllPlayerIds();
		foreach (string playerId in allPlayerIds)
		{
			// Ids arrive as strings; Convert.ToInt32 throws on a non-numeric one.
			this.currentAchievements.Add(this.LoadAchievement(Convert.ToInt32(playerId)));
		}
	}

	public void SaveAchievement(AchievementManager.Achievement achievement)
	{
		// File name is the player id plus _achievements.txt, e.g. 7_achievements.txt;
		// LoadAchievement builds the same path, so the two must change together.
		string path = Application.persistentDataPath + "/" + achievement.idDbPlayer;
		path += "_achievements.txt";
		// Overwrites the whole file with the record's public fields as JSON.
		File.WriteAllText(path, JsonUtility.ToJson(achievement));
		UnityEngine.Debug.Log(JsonUtility.ToJson(achievement).ToString());
	}

	public AchievementManager.Achievement LoadAchievement(int idDb)
	{
		string path = Application.persistentDataPath + "/" + idDb;
		path += "_achievements.txt";
		if (File.Exists(path))
		{
			string json = File.ReadAllText(path);
			return JsonUtility.FromJson<AchievementManager.Achievement>(json);
		}
		// No file yet: a fresh record with both dates set to now, all counts zero and idDbPlayer
		// left at 0.
		return new AchievementManager.Achievement();
	}

	/// <summary>
	/// Per-player progress record, serialized whole by JsonUtility.
	/// </summary>
	public class Achievement
	{
		public int idDbPlayer;

		public string playerName;

		public AchievementManager.LevelType level;

		public int photoCount;

		public int answerCount;

		public int winCount;

		public bool backsackOpened;

		public bool albumOpened;

		public bool albumBeforeZooCollected;

		public int daysPlayed;

		public int tracesPased;

		public int treeGathered;

		/// <summary>
		/// Both dates are stored as DateTime.ToString text and parsed back with Convert.ToDateTime
		/// in AddDays and SortAchivements.
		/// </summary>
		public string dateStarted;

		public string dateLastPlayed;

		/// <summary>
		/// One flag per AchiementsType member, indexed by its enum value; the enum has 27 members,
		/// so its order must stay fixed for saved files to keep their meaning, and a new member
		/// needs this size raised.
		/// </summary>
		public bool[] gotAchievements = new bool[27];

		public Achievement()
		{
			this.dateLastPlayed = (this.dateStarted = DateTime.Now.ToString());
		}

		/// <summary>
		/// Counts set flags and maps them to a level: 3 gives Newbie, 7 Junior, 12 Senior, 17
		/// Master, 23 Expert. Below 3 the level is left as it was, so this method never lowers it.
		/// E.g. 12 flags give Senior.
		/// </summary>
		public void CheckLevel()
		{
			int gotCount = 0;
			foreach (bool isGot in this.gotAchievements)
			{
				if (isGot)
				{
					gotCount++;
				}
			}
			AchievementManager.LevelType previousLevel = this.level;
			if (gotCount >= 23)
			{
				this.level = AchievementManager.LevelType.Expert;
			}
			else if (gotCount >= 17)
			{
				this.level = AchievementManager.LevelType.Master;
			}
			else if (gotCount >= 12)
			{
				this.level = AchievementManager.LevelType.Senior;
			}
			else if (gotCount >= 7)
			{
				this.level = AchievementManager.LevelType.Junior;
			}
			else if (gotCount >= 3)
			{
				this.level = AchievementManager.LevelType.Newbie;
			}
			// Only on a change: copy the level to the current player's record, save that record,
			// show the level popup and re-run Init on each in-game player plate.
			if (this.level != previousLevel)
			{
				GameManager.instance.currentPlayer.achievement.level = this.level;
				AchievementManager.instance.SaveAchievement(GameManager.instance.currentPlayer.achievement);
				AchievementManager._instance.uiManager.ShowAchievementLevel(this.level);
				foreach (InnerPlate innerPlate in GameManager.instance.uiManager.inGamePlayersPanel.innerPlates)
				{
					innerPlate.Init();
				}
			}
		}

		public void AddNew(AchievementManager.AchiementsType achiementsType)
		{
			// Computer players earn nothing, and nothing is saved for them.
			if (!GameManager.instance.currentPlayer.ishuman)
			{
				return;
			}
			if (AchievementManager.instance.uiManager == null)
			{
				AchievementManager.instance.uiManager = (UnityEngine.Object.FindObjectOfType(typeof(UIManager)) as UIManager);
			}
			// Every call saves the counts; an already set flag returns early, so the popup shows once
			// per type.
			if (this.gotAchievements[(int)achiementsType])
			{
				AchievementManager.instance.SaveAchievement(GameManager.instance.currentPlayer.achievement);
				return;
			}
			// The flag is set before the save and the popup.
			this.gotAchievements[(int)achiementsType] = true;
			AchievementManager.instance.SaveAchievement(GameManager.instance.currentPlayer.achievement);
			AchievementManager.instance.uiManager.ShowAchievement(achiementsType);
		}

		/// <summary>
		/// Only the highest threshold reached goes to AddNew; the count rises by one per call, so
		/// each lower threshold was passed on an earlier call. E.g. the 15th photo awards Photo15,
		/// and the 16th calls AddNew(Photo15) again, which only saves.
		/// </summary>
		public void AddPhoto()
		{
			this.photoCount++;
			if (this.photoCount >= 100)
			{
				this.AddNew(AchievementManager.AchiementsType.Photo100);
			}
			else if (this.photoCount >= 50)
			{
				this.AddNew(AchievementManager.AchiementsType.Photo50);
			}
			else if (this.photoCount >= 30)
			{
				this.AddNew(AchievementManager.AchiementsType.Photo30);
			}
			else if (this.photoCount >= 15)
			{
				this.AddNew(AchievementManager.AchiementsType.Photo15);
			}
			else if (this.photoCount >= 1)
			{
				this.AddNew(AchievementManager.AchiementsType.Photo1);
			}
		}

		/// <summary>
		/// Same pattern as AddPhoto, with thresholds 1, 10, 30, 50 and 100.
		/// </summary>
		public void AddAnswer()
		{
			this.answerCount++;
			if (this.answerCount >= 100)
			{
				this.AddNew(AchievementManager.AchiementsType.Answer100);
			}
			else if (this.answerCount >= 50)
			{
				this.AddNew(AchievementManager.AchiementsType.Answer50);
			}
			else if (this.answerCount >= 30)
			{
				this.AddNew(AchievementManager.AchiementsType.Answer30);
			}
			else if (this.answerCount >= 10)
			{
				this.AddNew(AchievementManager.AchiementsType.Answer10);
			}
			else if (this.answerCount >= 1)
			{
				this.AddNew(AchievementManager.AchiementsType.Answer1);
			}
		}

		/// <summary>
		/// Same pattern, with thresholds 1, 3, 5, 10 and 20.
		/// </summary>
		public void AddWin()
		{
			this.winCount++;
			if (this.winCount >= 20)
			{
				this.AddNew(AchievementManager.AchiementsType.Win20);
			}
			else if (this.winCount >= 10)
			{
				this.AddNew(AchievementManager.AchiementsType.Win10);
			}
			else if (this.winCount >= 5)
			{
				this.AddNew(AchievementManager.AchiementsType.Win5);
			}
			else if (this.winCount >= 3)
			{
				this.AddNew(AchievementManager.AchiementsType.Win3);
			}
			else if (this.winCount >= 1)
			{
				this.AddNew(AchievementManager.AchiementsType.Win1);
			}
		}

		/// <summary>
		/// Tracks consecutive play. If more than one day has passed since dateLastPlayed, the run
		/// restarts now with daysPlayed 0; otherwise daysPlayed becomes the whole days since
		/// dateStarted, truncated.
		/// </summary>
		public void AddDays()
		{
			DateTime now = DateTime.Now;
			DateTime started = Convert.ToDateTime(this.dateStarted);
			DateTime lastPlayed = Convert.ToDateTime(this.dateLastPlayed);
			TimeSpan timeSpan = now.Subtract(lastPlayed);
			double daysSinceLastPlayed = timeSpan.TotalDays;
			if (daysSinceLastPlayed > 1.0)
			{
				this.dateLastPlayed = (this.dateStarted = DateTime.Now.ToString());
				this.daysPlayed = 0;
			}
			else
			{
				timeSpan = now.Subtract(started);
				double daysSinceStart = timeSpan.TotalDays;
				this.dateLastPlayed = DateTime.Now.ToString();
				// E.g. a run started 3.5 days ago and last played 20 hours ago gives daysPlayed 3,
				// which awards Days3 below.
				this.daysPlayed = (int)daysSinceStart;
			}
			// Each threshold is one less than the number in the flag's name, e.g. 1 elapsed day
			// awards Days2.
			if (this.daysPlayed >= 9)
			{
				this.AddNew(AchievementManager.AchiementsType.Days10);
			}
			else if (this.daysPlayed >= 6)
			{
				this.AddNew(AchievementManager.AchiementsType.Days7);
			}
			else if (this.daysPlayed >= 4)
			{
				this.AddNew(AchievementManager.AchiementsType.Days5);
			}
			else if (this.daysPlayed >= 2)
			{
				this.AddNew(AchievementManager.AchiementsType.Days3);
			}
			else if (this.daysPlayed >= 1)
			{
				this.AddNew(AchievementManager.AchiementsType.Days2);
			}
		}

		/// <summary>
		/// Thresholds 1 and 5, same pattern as AddPhoto.
		/// </summary>
		public void AddTraces()
		{
			this.tracesPased++;
			if (this.tracesPased >= 5)
			{
				this.AddNew(AchievementManager.AchiementsType.Traces5);
			}
			else if (this.tracesPased >= 1)
			{
				this.AddNew(AchievementManager.AchiementsType.Traces1);
			}
		}

		/// <summary>
		/// Thresholds 1 and 5, same pattern as AddPhoto.
		/// </summary>
		public void AddTree()
		{
			this.treeGathered++;
			if (this.treeGathered >= 5)
			{
				this.AddNew(AchievementManager.AchiementsType.Tree5);
			}
			else if (this.treeGathered >= 1)
			{
				this.AddNew(AchievementManager.AchiementsType.Tree1);
			}
		}

		/// <summary>
		/// These three award their flag directly; the bool fields backsackOpened, albumOpened and
		/// albumBeforeZooCollected are not touched here.
		/// </summary>
		public void AddBacksack()
		{
			this.AddNew(AchievementManager.AchiementsType.Backsack);
		}

		public void AddAlbum()
		{
			this.AddNew(AchievementManager.AchiementsType.Album);
		}

		public void AddAlbumBeforeZoo()
		{
			this.AddNew(AchievementManager.AchiementsType.AlbumBeforeZoo);
		}
	}

	/// <summary>
	/// Values double as indexes into gotAchievements.
	/// </summary>
	public enum AchiementsType
	{
		Photo1,
		Answer1,
		Win1,
		Backsack,
		Album,
		Days2,
		Photo15,
		Answer10,
		Win3,
		Traces1,
		Tree1,
		Days3,
		Photo30,
		Answer30,
		Win5,
		Traces5,
		Tree5,
		Days5,
		Photo50,
		Answer50,
		Win10,
		Days7,
		Photo100,
		Answer100,
		Win20,
		AlbumBeforeZoo,
		Days10
	}

	/// <summary>
	/// Ordered so CheckLevel's thresholds step up one member at a time; None is the default for a
	/// new record.
	/// </summary>
	public enum LevelType
	{
		None,
		Newbie,
		Junior,
		Senior,
		Master,
		Expert
	}
}
