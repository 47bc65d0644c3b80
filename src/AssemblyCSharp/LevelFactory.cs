/*
 * Keeps game-wide progress, chapter sizes, store flags, audio levels and currency as static fields
 * of a partial class, so every caller shares one copy for the process lifetime. A small mutable
 * record type holds one level result: level number, stars earned and time spent, stored in a
 * static history list.
 */
using UnityEngine;
using System.Collections.Generic;

namespace AssemblyCSharp
{
	public class LevelHistoryEntry
	{
		int levelNumber;
		int stars;
		float timeSpent;

		public LevelHistoryEntry(int _levelNumber, int _stars, float _timeSpent)
		{
			this.levelNumber = _levelNumber;
			this.stars = _stars;
			this.timeSpent = _timeSpent;
		}

		public int LevelNumber
		{
			get { return levelNumber; }
			set { levelNumber = value; }
		}

		public int Stars
		{
			get { return stars; }
			set { stars = value; }
		}

		public float TimeSpent
		{
			get { return timeSpent; }
			set { timeSpent = value; }
		}


	}
}

public partial class LevelFactory
{


	public static int version = 1287;
	public static int CurrentChapter = 1;
	public static int CurrentLevel = 1;
    public static bool IsGhostTownLocked =  true;
    public static bool IsBlueOceanLocked = true;
    public static int UnlockEffectLevel = -1;

	public static int lastUnlockedLevel = 1;
    /// <summary>
    /// The three chapter counts below sum to this value (160 + 240 + 220 = 620); nothing here links
    /// them, so changing one leaves the others unchanged.
    /// </summary>
    public static int MaxLevels = 620;

    public static int Ch1Levels = 160;

    public static int Ch2Levels = 240;

    public static int Ch3Levels= 220;



    public static int lives = 5;





    public static bool IsForAmazon = false;

	public static bool IsForSamsung = false;

	public static bool IsForNokia = false;



    /// <summary>
    /// Starts empty and, being static, is one list shared process-wide.
    /// </summary>
    static List<AssemblyCSharp.LevelHistoryEntry> LevelHistory = new List<AssemblyCSharp.LevelHistoryEntry>(); // all result
	public static int SoundVolume = 100;
	public static int MusicVolume = 100;

	public static int RubyCount = 0;

	public static float RubyCountDown = 0.0f;

    public static bool NoAdsActive = false;

	public static float TotalPurchases = 0.00f;

	public static bool AllowRemoveAds = true;

}
