/*
 * Covers the crash, continue and result flow, the chase camera, checkpoints and several small
 * scene behaviours. BuildCar places a PlayerController at (100,0,0) facing +x, with a PlayerCamera
 * targeting it. BuildGame adds the managers, two empty registered scenes, a continue point and a
 * countdown text, and wires them into a ContinueManager through private fields. After each
 * GameplayManager call the tests read GameManager.CurrentState and the scene load state. Tests
 * that change shared statics such as the game mode restore them at the end.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class GameplayTests : EngineTest
    {
        PlayerController car;
        PlayerCamera cam;
        Text countText;

        /// <summary>
        /// Compares by distance so small float drift still passes, and the failure message shows
        /// both vectors.
        /// </summary>
        static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f)
        {
            Assert.True((expected - actual).magnitude < tolerance, expected + " != " + actual);
        }

        static GameManager.GameState State
        {
            get { return GameManager.Instance.CurrentState; }
        }

        static bool Loaded(string scene)
        {
            return SceneManager.GetSceneByName("Scenes/" + scene).isLoaded;
        }

        // The player's car at (100, 0, 0) heading +x, and the chase camera at the origin.
        void BuildCar()
        {
            // These statics outlive a single test, so the platform flag and game mode are reset
            // before the car is built.
            PlatformRecognition.IsTV = false;
            GameplayManager.CurrentGameMode = null;
            car = Make<PlayerController>("Player");
            car.transform.position = new Vector3(100, 0, 0);
            // A yaw of 90 degrees turns the car's forward to +x.
            car.transform.rotation = Quaternion.Euler(0, 90, 0);
            // The camera stays inactive until its target and shake settings are written.
            cam = Make<PlayerCamera>("Camera", active: false);
            Set(cam, "target", car.transform);
            Set(cam, "radius", 2f);
            Set(cam, "duration", 0.5f);
            Set(cam, "shakesTimeSpan", 0.1f);
            // A flat curve at 1 keeps the shake at the full radius for the whole duration, so its
            // magnitude stays 2.
            Set(cam, "radiusOverTime", new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 1)));
            cam.gameObject.SetActive(true);
        }

        PrefabReferences Refs()
        {
            Make<GameManager>();
            var refs = Make<PrefabReferences>();
            // Two car entries with start worlds 2 and 4. The checkpoint tests expect SUV to select
            // the second entry.
            refs.CarStatsDB = Set(Make<CarStatsDB>(), "carStats", new[]
            {
                new CarStatsDB.CarStats { startWorld = 2 }, new CarStatsDB.CarStats { startWorld = 4 }
            });
            return refs;
        }

        ContinueManager BuildGame()
        {
            BuildCar();
            Refs().Player = car.transform;
            Make<SceneLoader>();
            Make<ScoreCounter>();
            Make<CashPerMinuteAnalyticsReporter>();
            // The empty loaders let scene loads succeed so that Loaded can report them.
            EngineHost.RegisterScene("Scenes/ContinueScene", () => { });
            EngineHost.RegisterScene("Scenes/ResultScene", () => { });
            var point = new GameObject("ContinuePoint").transform;
            point.position = new Vector3(0, 0, 500);
            point.rotation = Quaternion.Euler(0, 90, 0);
            countText = Make<Text>();
            var continues = Make<ContinueManager>();
            Set(continues, "gameSceneManager", Set(Make<GameSceneManager>(), "hud", new GameObject("HUD")));
            Set(continues, "playerController", car);
            Set(continues, "playerCamera", cam);
            Set(continues, "cityCreator", Set(Make<CityCreator>(), "continuePoint", point));
            Set(continues, "countingDown", Set(Make<CountingDown>(), "numberText", countText));
            // One frame lets the built components run their startup before any test step.
            Frames(1);
            return continues;
        }

        [Fact]
        public void FirstCrashOffersContinueThatPutsCarBackAndCountsDownBeforeDriving()
        {
            var continues = BuildGame();
            // A continue is offered only within a started session.
            GameplayManager.OnSessionStarted();
            var truck = new GameObject("Truck") { tag = "PlayerKiller" };
            // A collision with an object tagged PlayerKiller counts as a crash.
            EngineHost.Collide(car.gameObject, truck, Vector3.zero);
            Assert.Equal(GameManager.GameState.Continue, State);
            Assert.True(Loaded("ContinueScene"));

            // Continue moves the car to the continue point and puts the camera 10 behind and 50
            // above it along the car's heading.
            continues.OnContinue();
            Assert.Equal(new Vector3(0, 0, 500), car.transform.position);
            Near(new Vector3(-10, 50, 500), cam.transform.position);
            continues.OnFadeEnd();
            Assert.Equal("3", countText.text);
            // After 1.5 s the countdown has gone from 3 to 2, and the car has not moved.
            EngineHost.Advance(1.5f);
            Assert.Equal("2", countText.text);
            Assert.Equal(new Vector3(0, 0, 500), car.transform.position);
            // After 3.1 s in all the text is empty, the state is back to Gameplay and the car has
            // driven forward.
            EngineHost.Advance(1.6f);
            Assert.Equal("", countText.text);
            Assert.Equal(GameManager.GameState.Gameplay, State);
            Assert.True(car.transform.position.x > 1);

            // A second crash in the same session goes straight to Result.
            EngineHost.Collide(car.gameObject, truck, Vector3.zero);
            Assert.Equal(GameManager.GameState.Result, State);
            Assert.True(Loaded("ResultScene"));
            Assert.DoesNotContain("[Error]", Log);
        }

        [Fact]
        public void ContinueOncePerSessionOnlyInGameplayAndNeverInLevelMode()
        {
            BuildGame();
            // Without a started session, a crash keeps the Menu state and loads no scene.
            GameplayManager.OnPlayerCrash();
            Assert.Equal(GameManager.GameState.Menu, State);
            Assert.False(Loaded("ContinueScene") || Loaded("ResultScene"));

            GameplayManager.OnSessionStarted();
            GameplayManager.OnPlayerCrash();
            Assert.Equal(GameManager.GameState.Continue, State);
            // After OnContinueCountingDown, the next crash in this session goes to Result.
            car.OnContinueCountingDown();
            GameplayManager.OnPlayerCrash();
            Assert.Equal(GameManager.GameState.Result, State);

            // A new session offers the continue again.
            GameplayManager.OnSessionStarted();
            GameplayManager.OnPlayerCrash();
            Assert.Equal(GameManager.GameState.Continue, State);

            // In level mode a crash always goes to Result.
            GameplayManager.CurrentGameMode = new GameModeInfo(GameMode.Level);
            GameplayManager.OnSessionStarted();
            GameplayManager.OnPlayerCrash();
            Assert.Equal(GameManager.GameState.Result, State);

            GameplayManager.CurrentGameMode = null;
        }

        [Fact]
        public void CameraFollowsCarsNextDirectionWithOffset()
        {
            BuildCar();
            // After 5 s the camera has settled 10 behind (x 90) and 50 above the car, with a yaw
            // of 90 degrees to match the car.
            EngineHost.Advance(5);
            Near(new Vector3(90, 50, 0), cam.transform.position, 0.05f);
            Assert.Equal(90f, cam.transform.rotation.eulerAngles.y, 1);
        }

        [Fact]
        public void CrashShakesCameraWithinRadiusForDurationAndRestartSnapsBack()
        {
            BuildCar();
            EngineHost.Advance(5);
            GameplayManager.OnPlayerCrash();
            // At 0.25 s into the 0.5 s shake, the offset sits on the radius of 2. After 0.95 s in
            // all the shake is over and the offset is zero.
            EngineHost.Advance(0.25f);
            Assert.Equal(2f, cam.ShakeValue.magnitude, 2);
            EngineHost.Advance(0.7f);
            Assert.Equal(Vector3.zero, cam.ShakeValue);

            car.transform.position = new Vector3(300, 0, 0);
            // Ending the session snaps the camera to the car's new place within one frame and
            // clears movingHistory.
            GameplayManager.OnSessionEnded();
            Frames(1);
            Near(new Vector3(290, 50, 0), cam.transform.position);
            Assert.Empty(cam.movingHistory);
        }

        CheckpointsManager Checkpoints()
        {
            GameplayManager.CurrentGameMode = null;
            Refs();
            // The checkpoint is read for the car stored under SelectedCar.
            PlayerPrefs.SetInt("SelectedCar", (int)CarDefinitions.CarEnum.SUV);
            return Make<CheckpointsManager>();
        }

        [Fact]
        public void CheckpointStartsSelectedCarInItsWorldWhileActivatedWithTimeLeft()
        {
            var checkpoints = Checkpoints();
            // With the SUV flag set and a time stamp of now, the start world comes from the second
            // car entry, which is 4.
            checkpoints.SetIsCheckpointActivated(CarDefinitions.CarEnum.SUV, true);
            checkpoints.SetCheckpointActivatedTimeNow();
            Frames(1);
            Assert.Equal(4, checkpoints.GetStartWorldIDForSelectedCar());
        }

        [Fact]
        public void CheckpointNeedsCarFlagAndTimeLeftOrVipAndIsZeroInLevelMode()
        {
            var checkpoints = Checkpoints();
            // Recalculating before each read makes every assertion see the current flags, time
            // stamp, VIP and mode.
            Func<int> startWorld = () =>
            {
                checkpoints.RecalculateIsCheckpointActive();
                return checkpoints.GetStartWorldIDForSelectedCar();
            };
            checkpoints.SetCheckpointActivatedTimeNow();
            // A flag for another car leaves the SUV at 0.
            checkpoints.SetIsCheckpointActivated(CarDefinitions.CarEnum.Jeep, true);
            Assert.Equal(0, startWorld());

            checkpoints.SetIsCheckpointActivated(CarDefinitions.CarEnum.SUV, true);
            // A time stamp 29 minutes old still counts and one 31 minutes old does not. VIP
            // restores the start world despite the old time stamp.
            PlayerPrefsAdapter.CheckpointEnabledDateTime = DateTime.Now.AddMinutes(-29);
            Assert.Equal(4, startWorld());
            PlayerPrefsAdapter.CheckpointEnabledDateTime = DateTime.Now.AddMinutes(-31);
            Assert.Equal(0, startWorld());
            VIP.SetAccountAsVIP();
            Assert.Equal(4, startWorld());

            // Level mode forces 0 regardless of the flag. Clearing the SUV flag also gives 0
            // outside level mode.
            GameplayManager.CurrentGameMode = new GameModeInfo(GameMode.Level);
            Assert.Equal(0, startWorld());
            checkpoints.SetIsCheckpointActivated(CarDefinitions.CarEnum.SUV, false);
            GameplayManager.CurrentGameMode = null;
            Assert.Equal(0, startWorld());
        }

        [Fact]
        public void DangerArrowRedOnlyForTrafficFacingBackWhilePlayerHeadsElsewhere()
        {
            var player = Make<PlayerController>("Player");
            Make<PrefabReferences>().Player = player.transform;
            var marker = Make<DangerMarker>(active: false);
            var arrow = Make<MeshRenderer>("Arrow", parent: marker.transform);
            marker.gameObject.SetActive(true);
            EngineHost.SetVisible(arrow, true);
            var traffic = Make<Collider>("Traffic");
            // Layer 8 is the layer the marker checks. The traffic at (-20,1,0) faces +x while the
            // player at the origin faces +z.
            traffic.gameObject.layer = 8;
            traffic.transform.position = new Vector3(-20, 1, 0);
            traffic.transform.rotation = Quaternion.Euler(0, 90, 0);
            marker.enabled = true;
            Frames(2);
            // A green channel of 100/255 is the red state, and 1 is the normal colour.
            Assert.Equal(100 / 255f, arrow.material.color.g, 3);

            // While the arrow is unseen its colour is left as it was, even though the player now
            // heads +x.
            EngineHost.SetVisible(arrow, false);
            player.transform.rotation = Quaternion.Euler(0, 90, 0);
            Frames(1);
            Assert.Equal(100 / 255f, arrow.material.color.g, 3);
            // Once seen again, the colour updates to normal because the player now heads the same
            // way as the traffic.
            EngineHost.SetVisible(arrow, true);
            Frames(1);
            Assert.Equal(1f, arrow.material.color.g);

            // With both facing +z the arrow stays normal.
            player.transform.rotation = Quaternion.identity;
            traffic.transform.rotation = Quaternion.identity;
            Frames(1);
            Assert.Equal(1f, arrow.material.color.g);
        }

        [Fact]
        public void CrossroadGoesBackToContainerAtOnceIfUnseenElseWhenNoLongerSeen()
        {
            var container = Make<ObjectsContainer>();
            var road = Make<Crossroad>();
            var mesh = Make<MeshRenderer>("Mesh", parent: road.transform);
            Set(road, "mesh", mesh);
            EngineHost.SetVisible(mesh, true);
            // While the mesh is visible, the crossroad is moved under the container but stays
            // active until a later frame finds it unseen.
            road.ReturnIfIsNotVisible(container);
            Frames(2);
            Assert.True(road.gameObject.activeInHierarchy);
            Assert.Same(container.transform, road.transform.parent);
            EngineHost.SetVisible(mesh, false);
            Frames(1);
            Assert.False(road.gameObject.activeInHierarchy);

            var unseen = Make<Crossroad>();
            Set(unseen, "mesh", Make<MeshRenderer>(parent: unseen.transform));
            // A crossroad whose mesh is not visible is parented and deactivated within the call
            // itself.
            unseen.ReturnIfIsNotVisible(container);
            Assert.False(unseen.gameObject.activeInHierarchy);
            Assert.Same(container.transform, unseen.transform.parent);
        }

        [Fact]
        public void TriggerZoneShowsChildrenOnlyWhilePlayerIsInside()
        {
            var zone = Make<ColliderAndTriggerHolder>(active: false);
            var trigger = zone.gameObject.AddComponent<Collider>();
            var sign = new GameObject("Sign");
            sign.transform.SetParent(zone.transform, false);
            zone.gameObject.SetActive(true);
            var player = Make<Collider>("Player");
            player.gameObject.tag = "Player";
            var other = Make<Collider>("Traffic");

            // The zone hides its children at start, and only colliders tagged Player show or hide
            // them; other colliders entering or leaving change nothing.
            Assert.False(sign.activeInHierarchy);
            EngineHost.Trigger(trigger, other, true);
            Assert.False(sign.activeInHierarchy);
            EngineHost.Trigger(trigger, player, true);
            Assert.True(sign.activeInHierarchy);
            EngineHost.Trigger(trigger, other, false);
            Assert.True(sign.activeInHierarchy);
            EngineHost.Trigger(trigger, player, false);
            Assert.False(sign.activeInHierarchy);
        }

        [Fact]
        public void CollisionEmitterDoesNothingAndDestroyerRemovesObjectAfterThreeGameSeconds()
        {
            var emitter = Make<CollisionParticleEmitter>();
            EngineHost.Collide(emitter.gameObject, new GameObject("Truck") { tag = "PlayerKiller" }, Vector3.zero);
            // A collision with a PlayerKiller object leaves the log empty.
            Assert.Equal("", Log);

            var particles = Make<CollisionParticleSystemDestroyer>();
            // At a timeScale of 0.5, an advance of 5.9 s is 2.95 game seconds, so the object still
            // exists. A further 0.2 s passes three, and Unity's == then reports it destroyed.
            Time.timeScale = 0.5f;
            EngineHost.Advance(5.9f);
            Assert.True(particles != null);
            EngineHost.Advance(0.2f);
            Assert.True(particles == null);
        }

        [Fact]
        public void WheelRollsByDistanceHolderTiltsBySidewaysSpeedAndUprightHoldRemovesRoll()
        {
            var body = Make<Rigidbody>("Car");
            var holder = new GameObject("Holder").transform;
            holder.SetParent(body.transform, false);
            var wheel = Make<DonutRotateAndTilt>("Wheel", active: false, parent: holder);
            Set(wheel, "holder", holder);
            wheel.gameObject.SetActive(true);
            var upright = Make<FreezeUpwardVector>();
            upright.transform.rotation = Quaternion.Euler(10, 30, 40);
            var forward = upright.transform.forward;

            // The first step records the body's starting place, which the next step measures from.
            EngineHost.Step(0.02f);
            // The body moves one eighth of 2π × 5.5 forward, and the wheel is expected to roll 360
            // / 8 = 45 degrees.
            body.transform.position = new Vector3(0, 0, 2 * Mathf.PI * 5.5f / 8);
            EngineHost.Step(0.02f);
            Assert.Equal(45f, wheel.transform.localRotation.eulerAngles.x, 1);
            // A move of 0.01 sideways in one step tilts the holder by 1 degree about z and leaves
            // the wheel's roll unchanged.
            body.transform.position += new Vector3(0.01f, 0, 0);
            EngineHost.Step(0.02f);
            Assert.Equal(1f, holder.localRotation.eulerAngles.z, 2);
            Assert.Equal(45f, wheel.transform.localRotation.eulerAngles.x, 1);

            // FreezeUpwardVector keeps the forward direction and removes roll, so its right vector
            // has no vertical part.
            Near(forward, upright.transform.forward, 0.001f);
            Assert.Equal(0f, (upright.transform.rotation * Vector3.right).y, 3);
        }

        [Fact]
        public void SideTrafficSpawnerSpawnsNothing()
        {
            var spawner = Make<FromTheSideTrafficSpawner>();
            var taxi = Make<CarValues>("Taxi", active: false).gameObject;
            // Call invokes the non-public SpawnTraffic by reflection, and the result must be null.
            Assert.Null(Call(spawner, "SpawnTraffic", new[] { taxi }, Make<PlayerController>()));
        }
    }
}
