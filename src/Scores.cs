/*
 * Holds score data in two serializable classes. GeneralScore keeps lifetime totals and answers
 * per-type kill counts. MatchResult records one match. It can compute bonus points from time,
 * health and ammo, make an independent copy, and be added field by field with another MatchResult
 * to form totals. Kill counts exist as separate fields for each enemy and boss kind, so the
 * KillScore switches, Clone and operator + have to be extended together when a kind is added.
 */
using System;
using System.Collections.Generic;

public class Scores {

    [Serializable]
    public class GeneralScore {
        public int enemiesKilled;
        public int corpsesKilled;
        public int skeletonsKilled;
        public int spidersKilled;
        public int vampiresKilled;
        public int necromancersKilled;
        public int stoneGolemsKilled;
        public int impsKilled;
        public int bossesKilled;
        public int cerberusKilled;
        public int basiliskKilled;
        public int deaths;
        public float timePlayed;
        public int recordScorePoints;
        public int allCoins;

        public GeneralScore () {
            enemiesKilled = 0;
            corpsesKilled = 0;
            skeletonsKilled= 0;
            spidersKilled = 0;
            vampiresKilled = 0;
            necromancersKilled = 0;
            stoneGolemsKilled = 0;
            impsKilled = 0;
            bossesKilled = 0;
            deaths = 0;
            timePlayed = 0;
            // A new record starts at 100 score points instead of 0.
            recordScorePoints = 100;
            allCoins = 0;
        }

        /// <summary>
        /// Returns the stored count for each listed enemy type and throws for any type not listed,
        /// so a new EnemyType needs a case here.
        /// </summary>
        public int KillScore(EnemyType enemyType) {
            switch (enemyType) {
                case EnemyType.Corpse:
                    return corpsesKilled;
                case EnemyType.Spider:
                    return spidersKilled;
                case EnemyType.Vampire:
                    return vampiresKilled;
                case EnemyType.Skeleton:
                    return skeletonsKilled;
                case EnemyType.Necromancer:
                    return necromancersKilled;
                case EnemyType.StoneGolem:
                    return stoneGolemsKilled;
                case EnemyType.Imp:
                    return impsKilled;
                default:
                    throw new Exception("EnemyType not dealt with on KillScoreEnemies/GeneralScore");
            }
        }
        /// <summary>
        /// Only Cerberus and Basilisk have counters. Any other boss type throws.
        /// </summary>
        public int KillScore(BossType bossType) {
            switch (bossType) {
                case BossType.Cerberus:
                    return cerberusKilled;
                case BossType.Basilisk:
                    return basiliskKilled;
                default:
                    throw new Exception("BossType not dealt with on KillScoreEnemies/GeneralScore");
            }
        }
    }

    [Serializable]
    public class MatchResult {
        public PlayMode playMode;
        public int xpGained;
        public int coinsCollected;
        //3 Measures of Win:
        public float time;
        public int enemiesKilled;
        public int corpsesKilled;
        public int skeletonsKilled;
        public int spidersKilled;
        public int vampiresKilled;
        public int necromancersKilled;
        public int stoneGolemsKilled;
        public int impsKilled;
        public int bossesKilled;
        public int cerberusKilled;
        public int basiliskKilled;
        public int lastTemple;
        public int lastBuildingLevel;
        public int lastRoomNumber;
        public int scorePoints;
        public int roomsCompleted;
        public List<BossItem> bossItemsGotten = new List<BossItem>();
        /// <summary>
        /// healthpacksLeft, HealthLeft and AmmoLeft are read by Player.Start to continue a run, as
        /// well as by ExtraPoints.
        /// </summary>
        public int healthpacksLeft;
        public int HealthLeft;
        public int AmmoLeft;

        public MatchResult() {
        }

        /// <summary>
        /// Every completed room allows 30 seconds, and the time bonus is whatever remains, never
        /// below 0. Health and ammo left are each multiplied by roomsCompleted. For example, 3
        /// rooms in 70 s with 50 health and 10 ammo gives 20 + 150 + 30 = 200.
        /// </summary>
        public int ExtraPoints() {
            int timePoint = roomsCompleted * 30 - (int)time;
            timePoint = timePoint < 0 ? 0 : timePoint;
            int healthPoint = roomsCompleted * (HealthLeft);
            int ammoPoint = AmmoLeft * roomsCompleted;

            int extraPoints = timePoint + healthPoint + ammoPoint;
            return extraPoints;
        }

        /// <summary>
        /// The boss-item list is copied into a new list, so changing the clone's list leaves this
        /// result unchanged.
        /// </summary>
        public MatchResult Clone() => new MatchResult {
            playMode = playMode,
            xpGained = xpGained,
            coinsCollected = coinsCollected,
            time = time,
            enemiesKilled = enemiesKilled,
            corpsesKilled = corpsesKilled,
            skeletonsKilled = skeletonsKilled,
            spidersKilled = spidersKilled,
            vampiresKilled = vampiresKilled,
            necromancersKilled = necromancersKilled,
            stoneGolemsKilled = stoneGolemsKilled,
            impsKilled = impsKilled,
            bossesKilled = bossesKilled,
            cerberusKilled = cerberusKilled,
            basiliskKilled = basiliskKilled,
            lastTemple = lastTemple,
            lastBuildingLevel = lastBuildingLevel,
            lastRoomNumber = lastRoomNumber,
            scorePoints = scorePoints,
            roomsCompleted = roomsCompleted,
            bossItemsGotten = new List<BossItem>(bossItemsGotten),
            healthpacksLeft = healthpacksLeft,
            HealthLeft = HealthLeft,
            AmmoLeft = AmmoLeft,
        };

        /// <summary>
        /// Every numeric field, including lastTemple, lastBuildingLevel and lastRoomNumber, is
        /// summed. The boss items of both operands are joined in order into a new list, and neither
        /// operand is modified.
        /// </summary>
        public static MatchResult operator +(MatchResult b, MatchResult c) {
            MatchResult a = new MatchResult();
            a.xpGained = b.xpGained + c.xpGained;
            a.coinsCollected = b.coinsCollected + c.coinsCollected;
            a.time = b.time + c.time;
            a.enemiesKilled = b.enemiesKilled + c.enemiesKilled;
            a.corpsesKilled = b.corpsesKilled +c.corpsesKilled;
            a.skeletonsKilled = b.skeletonsKilled + c.skeletonsKilled;
            a.spidersKilled = b.spidersKilled + c.spidersKilled;
            a.vampiresKilled = b.vampiresKilled + c.vampiresKilled;
            a.necromancersKilled = b.necromancersKilled + c.necromancersKilled;
            a.stoneGolemsKilled = b.stoneGolemsKilled + c.stoneGolemsKilled;
            a.impsKilled = b.impsKilled + c.impsKilled;
            a.bossesKilled = b.bossesKilled + c.bossesKilled;
            a.cerberusKilled = b.cerberusKilled + c.cerberusKilled;
            a.basiliskKilled = b.basiliskKilled + c.basiliskKilled;
            a.lastTemple = b.lastTemple + c.lastTemple;
            a.lastBuildingLevel = b.lastBuildingLevel + c.lastBuildingLevel;
            a.lastRoomNumber = b.lastRoomNumber + c.lastRoomNumber;
            a.scorePoints = b.scorePoints + c.scorePoints;
            a.roomsCompleted = b.roomsCompleted + c.roomsCompleted;
            // The capacity is preset to the combined count, so the two AddRange calls don't resize
            // the list.
            a.bossItemsGotten = new List<BossItem>(b.bossItemsGotten.Count + c.bossItemsGotten.Count);
            a.bossItemsGotten.AddRange(b.bossItemsGotten);
            a.bossItemsGotten.AddRange(c.bossItemsGotten);
            a.healthpacksLeft = b.healthpacksLeft + c.healthpacksLeft;
            a.HealthLeft = b.HealthLeft + c.HealthLeft;
            a.AmmoLeft = b.AmmoLeft + c.AmmoLeft;
            return a;
        }

    }
}
