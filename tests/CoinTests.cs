/*
 * Checks how CoinSpawner places, counts, moves and pools CoinBag objects. Build resets shared
 * statics and makes a Player-tagged collider, a score, an inactive CoinBag prefab and
 * CoinsSpawningSettings. It then makes a spawner whose rectangle runs between vertex Transforms at
 * (10,0,20) and (0,0,0), and runs one frame so startup completes. Each test then calls
 * SpawnNormalCoins or SpawnGift, reads GetCoinBags, advances frames, and collects bags by raising
 * trigger events with the player collider.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class CoinTests : EngineTest
    {
        Collider player;

        CoinSpawner Build(int score, float maxAmount = 3, float spawnFactor = 1, int pools = 1)
        {
            // These statics outlive a single test, so the game mode and the car cash multiplier
            // are reset before anything reads them.
            GameplayManager.CurrentGameMode = null;
            CoinSpawner.playerCarCashMultiplier = 1;
            player = Make<Collider>("Player");
            player.gameObject.tag = "Player";
            Make<PrefabReferences>().Player = player.transform;
            Make<ScoreCounter>().CurrentScore = score;
            var prefab = new GameObject("CoinBag");
            // An inactive GameObject runs none of its component callbacks, so the prefab only
            // serves as a template for pooled copies.
            prefab.SetActive(false);
            prefab.AddComponent<CoinBag>();
            prefab.AddComponent<Collider>().isTrigger = true;
            // The settings are activated only after spawnFactor and the pool list are set, so
            // their startup sees the final values.
            var settings = Make<CoinsSpawningSettings>(active: false);
            settings.spawnFactor = spawnFactor;
            // One CoinSpawnInfo is made per pool, and all of them share the same prefab and max
            // amount.
            settings.coinSpawnInfos = Enumerable.Range(0, pools)
                .Select(i => new CoinSpawnInfo { prefab = prefab, spawnMaxAmmount = maxAmount }).ToList();
            settings.gameObject.SetActive(true);
            var spawner = Make<CoinSpawner>();
            Set(spawner, "vertex1", Corner(10, 20));
            Set(spawner, "vertex2", Corner(0, 0));
            Frames(1);
            return spawner;
        }

        static Transform Corner(float x, float z)
        {
            var t = new GameObject("Vertex").transform;
            t.position = new Vector3(x, 0, z);
            return t;
        }

        void Collect(CoinBag bag)
        {
            EngineHost.Trigger(bag.GetComponent<Collider>(), player, true);
        }

        /// <summary>
        /// Height is ignored because bags spawn at y 1 while the player stays at y 0.
        /// </summary>
        static float FlatDistance(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, 0, a.z - b.z).magnitude;
        }

        [Fact]
        public void CoinBagsPlacedInRectangleMoveToPlayerAndGoBackToPoolWhenCollected()
        {
            var spawner = Build(300);
            player.transform.position = new Vector3(5, 0, 10);
            // A score of 300 with a max of 3 yields three bags. Each must lie inside the vertex
            // rectangle at height 1.
            spawner.SpawnNormalCoins();
            List<CoinBag> bags = spawner.GetCoinBags();
            Assert.Equal(3, bags.Count);
            foreach (var p in bags.Select(b => b.transform.position))
            {
                Assert.True(p.x >= 0 && p.x <= 10 && p.z >= 0 && p.z <= 20 && p.y == 1, p.ToString());
            }
            var before = bags.Select(b => FlatDistance(b.transform.position, player.transform.position)).ToList();
            // With the player at the rectangle's centre, three frames must bring every bag closer
            // horizontally.
            Frames(3);
            for (int i = 0; i < 3; i++)
            {
                Assert.True(FlatDistance(bags[i].transform.position, player.transform.position) < before[i]);
            }

            // Collecting pays 10 cash and deactivates the bag. It also parents the bag back under
            // the settings object, which holds the pool, leaving two active bags.
            Collect(bags[0]);
            Assert.Equal(10, ScoreCounter.Instance.SessionCash);
            Assert.False(bags[0].gameObject.activeInHierarchy);
            Assert.Same(CoinsSpawningSettings.Instance.transform, bags[0].transform.parent);
            Assert.Equal(2, spawner.GetCoinBags().Count);

            // handed out again as a gift bag with the player off the road, the collected bag starts still
            player.transform.position = new Vector3(50, 0, 10);
            PrefabReferences.Instance.CarStatsDB = Set(Make<CarStatsDB>(), "carStats", new[] { new CarStatsDB.CarStats() });
            spawner.SpawnGift();
            // The gift reuses the pooled bag collected above instead of making a new one.
            Assert.Contains(bags[0], spawner.GetCoinBags());
            Vector3 placed = bags[0].transform.position;
            Frames(2);
            Assert.Equal(placed, bags[0].transform.position);
            Assert.DoesNotContain("[Error]", Log);
        }

        // count = curve(score / 300) × max × spawnFactor × car multiplier; its fraction is one more coin by chance
        [Fact]
        public void EndlessCoinCountComesFromScoreAndFactorsWithFractionByChance()
        {
            // Score 150 is half of 300, and the expected 6 bags fix the curve value at 0.5: 0.5 ×
            // 4 × 2 × 1.5 = 6.
            var spawner = Build(150, maxAmount: 4, spawnFactor: 2);
            CoinSpawner.playerCarCashMultiplier = 1.5f;
            spawner.SpawnNormalCoins();
            Assert.Equal(6, spawner.GetCoinBags().Count);

            // A multiplier of 0.625 gives 0.5 × 4 × 2 × 0.625 = 2.5. Over 60 calls the counts must
            // be exactly 2 and 3, and each call replaces the previous bags.
            CoinSpawner.playerCarCashMultiplier = 0.625f;
            var counts = new HashSet<int>();
            for (int i = 0; i < 60; i++)
            {
                spawner.SpawnNormalCoins();
                counts.Add(spawner.GetCoinBags().Count);
            }
            Assert.Equal(new[] { 2, 3 }, counts.OrderBy(c => c));

            ScoreCounter.Instance.CurrentScore = 0;
            spawner.SpawnNormalCoins();
            Assert.Empty(spawner.GetCoinBags());
        }

        [Fact]
        public void LevelCoinCountBlendsMinMaxByProgressFromStoredProgressUntilCompleted()
        {
            // Level 1 uses index 1 of the min and max arrays (10 and 30). With score 49, stored
            // progress 0.5, factor 2 and multiplier 0.5, exactly 10 bags are expected.
            var spawner = Build(49, spawnFactor: 2);
            CoinSpawner.playerCarCashMultiplier = 0.5f;
            Set(player.gameObject.AddComponent<PlayerSpeedManager>(), "worldLengths", new[] { 60, 40 });
            var levels = Make<LevelModeController>();
            Set(levels, "minCoinsAmounts", new[] { 0, 10 });
            Set(levels, "maxCoinsAmounts", new[] { 0, 30 });
            PrefabReferences.Instance.LevelModeController = levels;
            GameplayManager.CurrentGameMode = new GameModeInfo(GameMode.Level);
            GameplayManager.CurrentLevel = 1;
            PlayerPrefs.SetFloat("LevelProgress1", 0.5f);

            spawner.SpawnNormalCoins();
            Assert.Equal(10, spawner.GetCoinBags().Count);

            // One point less of score yields no bags at all.
            ScoreCounter.Instance.CurrentScore = 48;
            spawner.SpawnNormalCoins();
            Assert.Empty(spawner.GetCoinBags());

            ScoreCounter.Instance.CurrentScore = 99;
            // A stored progress of 1 marks the level as completed, so no coins spawn even at a
            // higher score.
            PlayerPrefs.SetFloat("LevelProgress1", 1f);
            spawner.SpawnNormalCoins();
            Assert.Empty(spawner.GetCoinBags());
            // The level mode is a shared static, so it is cleared for the tests that follow.
            GameplayManager.CurrentGameMode = null;
        }

        // 119 / 20 = 5 per coin, 20 coins per pool; gift coins never start moving, later normal ones do
        [Fact]
        public void GiftSplitsBestOwnedCarValueOverTwentyCoinsPerPool()
        {
            // Two pools give 40 gift bags. CarOwned1 makes car 1 owned, and its freeGiftValue of
            // 119 is the value that gets split.
            var spawner = Build(0, pools: 2);
            PrefabReferences.Instance.CarStatsDB = Set(Make<CarStatsDB>(), "carStats", new[]
            {
                new CarStatsDB.CarStats { freeGiftValue = 40 }, new CarStatsDB.CarStats { freeGiftValue = 119 }
            });
            PlayerPrefs.SetInt("CarOwned1", 1);
            player.transform.position = new Vector3(5, 0, 10);

            spawner.SpawnGift();
            var bags = spawner.GetCoinBags();
            Assert.Equal(40, bags.Count);
            Frames(2);
            // Gift bags stay still even though the player stands inside the rectangle.
            Assert.All(bags, b => Assert.False(b.canMove));
            Collect(bags[39]);
            Assert.Equal(5, ScoreCounter.Instance.SessionCash);

            // normal coins after a gift move again by the player's position
            ScoreCounter.Instance.CurrentScore = 300;
            // Score 300 gives three coins per pool, six in all, and these move toward the player
            // again.
            spawner.SpawnNormalCoins();
            Frames(1);
            Assert.Equal(6, spawner.GetCoinBags().Count(b => b.canMove));
        }

        [Fact]
        public void CoinsMoveOnlyWhilePlayerIsStrictlyInsideRectangle()
        {
            var spawner = Build(300);
            spawner.SpawnNormalCoins();
            var bag = spawner.GetCoinBags()[0];
            // The rectangle spans x 0..10 and z 0..20, and its edges count as outside. Points on x
            // 0, x 10, z 0 or z 20 stop movement, while (9.9, 19.9) still moves.
            var cases = new[]
            {
                (5f, 10f, true), (0f, 10f, false), (10f, 10f, false), (5f, 0f, false), (5f, 20f, false),
                (9.9f, 19.9f, true), (-1f, 10f, false), (5f, 25f, false)
            };
            foreach (var (x, z, inside) in cases)
            {
                player.transform.position = new Vector3(x, 0, z);
                Frames(1);
                Assert.True(inside == bag.canMove, x + "," + z);
            }
        }
    }
}
