/*
 * Plain data types shared by the game: a serializable room record, actor and weapon stats that
 * format their values as localized text, a label and callback pair, saved settings, and an
 * end-of-match summary. EndText is the only one with behaviour over time: its constructor keeps
 * the match scores, builds the story-mode lines, starts a counting coroutine on the given
 * CanvasManager and, in blind mode, speaks the summary at once. Settings relies on BinaryFormatter
 * attributes so that saves written before a field existed still load.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.Linq;

public class Classes{
	[System.Serializable]
	public class RoomClass{
		public Vector3 center = new Vector3();
		public RoomDir direction;
		public CardDir cardDir;
		public int roomNumber;
		/// <summary>
		/// The four-argument constructor never sets this array, so it stays null until assigned
		/// elsewhere.
		/// </summary>
		public RoomDir[] skipThis;

		public RoomClass(Vector3 cent, RoomDir dir, CardDir card, int num){
			center = cent;
			direction = dir;
			cardDir = card;
			roomNumber = num;
		}

		/// <summary>
		/// Parameterless constructor lets the serializer and callers build an empty room; center
		/// keeps its initializer (zero vector).
		/// </summary>
		public RoomClass (){
		}
	}


	public class ActorStats{
		public int Health;									//How much damage the actor can take before dying
		public readonly int MaxHealth;
		public int Damage;
		public float AttackSpeed;
		public float WalkSpeed;                             //Used in animations for walk-speed
		public ActorStats(){}
		public ActorStats(int health, int damage, float attackSpeed, float walkSpeed){ //Create actor with given stats
			Health = health; 
			MaxHealth = health;
			Damage = damage; 
			AttackSpeed = attackSpeed;
			WalkSpeed = walkSpeed;
		}

		/// <summary>
		/// MaxHealth takes the source's current Health, not its MaxHealth, so copying an actor at
		/// 30 of 50 health gives a copy with Health 30 and MaxHealth 30.
		/// </summary>
		public ActorStats(ActorStats source){ //Used to copy stats from a source
			Health = source.Health;
			MaxHealth = source.Health;
			Damage = source.Damage;
			AttackSpeed = source.AttackSpeed;
			WalkSpeed = source.WalkSpeed;
		}

		public string StatsText(){
			// Shows MaxHealth rather than the current Health, so the text does not change as the
			// actor takes damage.
			string text = MyStrings.UIStrings.Health					+ MaxHealth + "\n" + 
						  MyStrings.UIStrings.Damage				+ Damage + "\n" +
						  MyStrings.UIStrings.AttackSpeed			+ AttackSpeed + "\n" +
						  MyStrings.UIStrings.WalkSpeed				+ WalkSpeed;

			return text;
		}
	}


	/// <summary>
	/// Pairs a spoken or shown label with the callback to run when that entry is chosen.
	/// </summary>
	public struct BlindCanvasElement{
		public string Name;
		public Action Action;
		public BlindCanvasElement(string name, Action action){
			Name = name;
			Action = action;
		}
	}


	public class EndText{
		public TMPro.TextMeshProUGUI endText;
		public Scores.MatchResult matchScores;
		public bool isHighscore;
		public int pastXp;
		public int pastcoins;
		string LastTempleString = string.Empty;
		string TemplesLeftString = string.Empty;

		public EndText(CanvasManager canvasManager, TMPro.TextMeshProUGUI endText, Scores.MatchResult matchScores, bool isHighscore, int pastXp, int pastcoins, int TemplesLeft = 0){
			this.endText = endText;
			this.matchScores = matchScores.Clone();
			this.isHighscore = isHighscore;
			this.pastXp = pastXp;
			this.pastcoins = pastcoins;

			if(matchScores.playMode == PlayMode.Story){
				LastTempleString = MyStrings.UIStrings.LastTemple + matchScores.lastTemple + "\n\n";
				// The temples-left line is only added in story mode and only when the count is
				// above zero; otherwise both strings stay empty and drop out of every text below.
				if(TemplesLeft > 0) TemplesLeftString = "\n\n" + MyStrings.UIStrings.TemplesLeft + TemplesLeft;
			}

			// The coroutine runs on the CanvasManager because this class is not a MonoBehaviour
			// and cannot start coroutines itself.
			canvasManager.StartCoroutine(LoseTextCoroutine());

			if(CanvasManager.UseBlindMode){
				// The spoken version gives only the amounts gained this match, without the earlier
				// coin and XP totals shown on screen.
				string textToSpeak = MyStrings.UIStrings.Time + string.Format ("{0:0.00}s", matchScores.time) + "\n\n" +
							MyStrings.UIStrings.LastRoom + matchScores.lastBuildingLevel + " - " + matchScores.lastRoomNumber + "\n\n" +
							LastTempleString +
							MyStrings.UIStrings.EnemiesKilled + matchScores.enemiesKilled + "\n\n" +
							MyStrings.UIStrings.Coins + matchScores.coinsCollected + "\n\n" +
							MyStrings.UIStrings.XP + matchScores.xpGained + "\n\n" +
							MyStrings.UIStrings.Score + matchScores.scorePoints + " + " + matchScores.ExtraPoints() + TemplesLeftString;
				
				TextSpeech.TextToSpeech.instance.StartSpeak(textToSpeak);
			}
		}

		void UpdateLoseText(){
			endText.text = MyStrings.UIStrings.Time + string.Format ("{0:0.00}s", matchScores.time) + "\n\n" +
						MyStrings.UIStrings.LastRoom + matchScores.lastBuildingLevel + " - " + matchScores.lastRoomNumber + "\n\n" +
						LastTempleString +
						MyStrings.UIStrings.EnemiesKilled + matchScores.enemiesKilled + "\n\n" +
						MyStrings.UIStrings.Coins + pastcoins + " + " + matchScores.coinsCollected + "\n\n" +
						MyStrings.UIStrings.XP + (pastXp) + " + " + matchScores.xpGained + "\n\n" +
						MyStrings.UIStrings.Score + matchScores.scorePoints + " + " + matchScores.ExtraPoints() + TemplesLeftString;
		}

		/// <summary>
		/// Called by the coroutine with already formatted counter strings, so each step only swaps
		/// the three animated values.
		/// </summary>
		void UpdateLoseText(string score, string coins, string xp){
			endText.text = MyStrings.UIStrings.Time + string.Format ("{0:0.00}s", matchScores.time) + "\n\n" +
						MyStrings.UIStrings.LastRoom + matchScores.lastBuildingLevel + " - " + matchScores.lastRoomNumber + "\n\n" +
						LastTempleString +
						MyStrings.UIStrings.EnemiesKilled + matchScores.enemiesKilled + "\n\n" +
						MyStrings.UIStrings.Coins + coins + "\n\n" +
						MyStrings.UIStrings.XP + xp + "\n\n" + 
						MyStrings.UIStrings.Score + score + TemplesLeftString;
		}
		
		void UpdateTextWithHighscore(){
			if(isHighscore) endText.text += "\n\n" + MyStrings.UIStrings.Highscore;
		}

		public IEnumerator LoseTextCoroutine(){
			int initialScore = matchScores.scorePoints;
			// The loop length follows the largest of the three gains so every counter finishes; a
			// counter whose gain is smaller just shows its final total for the remaining steps.
			int count = Mathg.Max3(matchScores.ExtraPoints(), matchScores.xpGained, matchScores.coinsCollected);

			int iscore = 0, icoins = 0, ixp = 0;

			string coinsString;
			string scoreSrting;
			string xpString;

			UpdateLoseText();
			yield return new WaitForSeconds(1);

			// Runs count + 2 steps, and the index and each counter rise together, so each gain
			// moves one unit per step into the total. Example with 10 past coins and 2 collected:
			// "10 + 2", "11 + 1", "12 + 0", then "12".
			for (int i = 0; i <= count + 1; i++){
				if(icoins <= matchScores.coinsCollected){
					coinsString = (pastcoins + i) + " + " + (matchScores.coinsCollected - i);
					icoins ++;
				}
				else
					coinsString = (pastcoins + matchScores.coinsCollected).ToString();

				if(iscore <= matchScores.ExtraPoints()){
					scoreSrting = (initialScore + i) + " + " + (matchScores.ExtraPoints() - i);
					iscore ++;
				}
				else
					scoreSrting = (initialScore + matchScores.ExtraPoints()).ToString();
				
				if(ixp <= matchScores.xpGained){
					xpString = (pastXp + i) + " + " + (matchScores.xpGained - i);
					ixp ++;
				}
				else
					xpString = (pastXp + matchScores.xpGained).ToString();

				UpdateLoseText(scoreSrting, coinsString, xpString);
				// Three frame waits per step set the counting pace at about one unit every three
				// frames.
				yield return new WaitForEndOfFrame();
				yield return new WaitForEndOfFrame();
				yield return new WaitForEndOfFrame();
			}
			// The highscore line is added only after the counting ends, because each step replaces
			// the whole text.
			UpdateTextWithHighscore();
		}
	}


	[System.Serializable]
	public class Settings{
		public Settings(){
			FirstTime = true;
			UseBlindMode = false;
			debug = true;
			roomSize = 20;
			Volume = 1;
			MusicVolume = 1;
			language = Language.English;
			useDyslexicFont = false;
			HasPlayedTutorial = false;
			Vibration = true;
		}
		
		/// <summary>
		/// BinaryFormatter does not run the constructor or field initializers, so a save without an
		/// optional field loads it as false or null; an older save without Vibration therefore
		/// loads it as false, not true.
		/// </summary>
		[OptionalField(VersionAdded = 2)]
		public bool FirstTime = true;
		[OptionalField(VersionAdded = 6)]
		public bool HasPlayedTutorial;
		[OptionalField(VersionAdded = 4)]
		public bool UseBlindMode;

		public bool debug;
		public int roomSize = 20;
		public float Volume = 1;
		public float MusicVolume = 1;
		public Language language;
		public bool useDyslexicFont;

		[OptionalField(VersionAdded = 3)]
		public Version version;				//Stores the game's version in a permanent version (unlike static variables)
		[OptionalField(VersionAdded = 3)]
		public bool firstBootSinceUpdate;	//Check for the game to know if it's the first boot since the game's been updated
		[OptionalField(VersionAdded = 5)]
		public bool ShowExtraText;

		[OptionalField(VersionAdded = 7)]
		public bool Vibration = true;

		/// <summary>
		/// Runs after every load. A save without a version leaves firstBootSinceUpdate as it was
		/// loaded; otherwise the flag is true whenever the stored version differs from
		/// MyStrings.Version.
		/// </summary>
		[OnDeserialized]
		void OnDeserialize(StreamingContext sc){
			//This function is called after loading. It checks if the game has been updated since last time it was booted, and sets firstBootSinceUpdate accordingly

			if(version != null) firstBootSinceUpdate = version != MyStrings.Version;
		}
	}


	//~ Weapons ~//
	public abstract class WeaponStats{
		public int damage;
		public float AttackSpeed;       //From one attack to the other

		public int magazineSize;        //How many shots per reload
		public int maxAmmo;             //maximum amount of ammo the character can have (magazine size and reserve ammo)
		public float reloadTime;        //Time it takes to reload, how many seconds the gun will be out of action after starting a reload.

		/// <summary>
		/// Only the melee stats text shows this value; the gun and bow texts leave it out.
		/// </summary>
		public int range;				//Only for melee

		public int AmmoPackIncrease;

		public abstract string StatsString();
	}

	public class GunStats : WeaponStats{
		public override string StatsString(){
			string text = MyStrings.UIStrings.Damage + damage + "\n" + 
						  MyStrings.UIStrings.AttackSpeed + AttackSpeed + "s\n" +
						  MyStrings.UIStrings.MagazineSize + magazineSize + "\n" +
						  MyStrings.UIStrings.ReloadTime + reloadTime;
			return text;
		}
	}

	public class MeleeStats : WeaponStats{
		public override string StatsString(){
			string text = MyStrings.UIStrings.Damage + damage + "\n" + 
						  MyStrings.UIStrings.AttackSpeed + AttackSpeed + "s\n" +
						  MyStrings.UIStrings.Range + range;
			return text;
		}
	}

	public class BowStats : WeaponStats{
		public override string StatsString(){
			// For bows, AttackSpeed is shown as the charge time.
			string text = MyStrings.UIStrings.Damage + damage + "\n" + MyStrings.UIStrings.ChargeTime + AttackSpeed + "s";
			return text;
		}
	}
}
