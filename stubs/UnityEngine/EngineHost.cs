// Host's part of the engine stand-in: what Unity itself would do (frames, input, physics contacts, visibility,
// prefabs, scenes, the data folder), called by the start program and the tests.
using System;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        static double fixedLeft;
        static string dataPath;

        // Destroys every object at once, with OnDisable and OnDestroy as on quitting, and clears scenes, resources,
        // input, invokes and time.
        public static void Reset()
        {
            foreach (var go in World.objects.ToArray())
            {
                if (go.transform.parent == null)
                {
                    World.DestroyNow(go);
                }
            }
            foreach (var go in World.objects.ToArray())
            {
                World.Forget(go);
            }
            World.objects.Clear();
            World.pendingDestroy.Clear();
            Coroutine.StopAll(null);
            MonoBehaviour.CancelInvokes(null);
            Resources.registered.Clear();
            SceneManager.registered.Clear();
            SceneManager.loaded.Clear();
            SceneManager.building = null;
            Input.axes.Clear();
            Input.buttons.Clear();
            Input.pressed.Clear();
            Input.down.Clear();
            Input.joystickNames = new string[0];
            Time.now = Time.unscaledNow = 0;
            Time.frameDelta = Time.unscaledFrameDelta = 0;
            Time.inFixedStep = false;
            Time.frame = 0;
            Time.timeScale = 1;
            fixedLeft = 0;
            Application.ResetForHost();
            PlayerPrefs.ResetForHost();
            Social.ResetForHost();
        }

        // One frame: Start, FixedUpdate steps (0.02 s of scaled time each), Start, Update, due coroutines and
        // Invokes, then the end-of-frame destroys.
        public static void Step(float dt = 1 / 60f)
        {
            Time.frame++;
            Input.down.Clear();
            Input.down.UnionWith(Input.pressed);
            Input.pressed.Clear();
            Time.unscaledFrameDelta = dt;
            Time.unscaledNow += dt;
            Time.frameDelta = dt * Time.timeScale;
            Time.now += Time.frameDelta;
            RunStarts();
            fixedLeft += Time.frameDelta;
            while (fixedLeft >= Time.fixedDeltaTime - Time.Epsilon)
            {
                fixedLeft -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                try
                {
                    SendToStarted("FixedUpdate");
                }
                finally
                {
                    Time.inFixedStep = false;
                }
            }
            RunStarts();
            SendToStarted("Update");
            Coroutine.RunDue();
            MonoBehaviour.RunDueInvokes();
            World.DestroyPending();
            Input.down.Clear();
        }

        // Steps frames until that much unscaled time has passed.
        public static void Advance(float seconds, float dt = 1 / 60f)
        {
            double left = seconds;
            while (left > Time.Epsilon)
            {
                float step = (float)Math.Min(dt, left);
                Step(step);
                left -= step;
            }
        }

        // GetKeyDown is true during the next frame only.
        public static void PressKey(KeyCode key)
        {
            Input.pressed.Add(key);
        }

        public static void SetButton(string name, bool down)
        {
            if (down)
            {
                Input.buttons.Add(name);
            }
            else
            {
                Input.buttons.Remove(name);
            }
        }

        public static void SetAxis(string name, float value)
        {
            Input.axes[name] = value;
        }

        public static void SetJoystickNames(params string[] names)
        {
            Input.joystickNames = names;
        }

        // OnCollisionEnter(Collision) to target's behaviours (disabled ones too, as the engine does).
        public static void Collide(GameObject target, GameObject other, Vector3 point)
        {
            SendTo(target, "OnCollisionEnter", new Collision(other, point));
        }

        public static void Trigger(Collider trigger, Collider other, bool enter)
        {
            SendTo(trigger.gameObject, enter ? "OnTriggerEnter" : "OnTriggerExit", other);
        }

        // OnApplicationPause(paused) to the behaviours of every active object.
        public static void Pause(bool paused)
        {
            foreach (var go in World.objects.ToArray())
            {
                SendTo(go, "OnApplicationPause", paused);
            }
        }

        public static void SetVisible(Renderer r, bool visible)
        {
            r.isVisible = visible;
        }

        // Resources.Load(path) returns the prefab. It becomes an asset: it leaves the world (no messages, not
        // found), and its root counts as active for its clones, so build it inactive to keep its Awake from running.
        public static void RegisterResource(string path, Object prefab)
        {
            Resources.registered[path] = prefab;
            var go = prefab is Component c ? c.gameObject : prefab as GameObject;
            if (go != null)
            {
                bool was = go.activeInHierarchy;
                go.isAsset = true;
                go.active = true;
                World.ActivityChanged(go, was);
            }
        }

        // SceneManager.LoadScene(name, ...) runs build; root objects created during it belong to that scene.
        public static void RegisterScene(string name, Action build)
        {
            SceneManager.registered[name] = build;
        }

        // Application.persistentDataPath: env var GAME_DATA_PATH, else ./PersistentData; PlayerPrefs live there.
        public static string PersistentDataPath
        {
            get
            {
                if (dataPath == null)
                {
                    string fromEnv = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                    dataPath = Path.GetFullPath(string.IsNullOrEmpty(fromEnv) ? "PersistentData" : fromEnv);
                    Directory.CreateDirectory(dataPath);
                }
                return dataPath;
            }
            set
            {
                dataPath = Path.GetFullPath(value);
                Directory.CreateDirectory(dataPath);
                PlayerPrefs.ResetForHost();
            }
        }

        static void RunStarts()
        {
            foreach (var mb in World.ActiveBehaviours())
            {
                if (!mb.started && mb.awoken && IsRunning(mb))
                {
                    mb.started = true;
                    MonoBehaviour.Send(mb, "Start");
                }
            }
        }

        static void SendToStarted(string message)
        {
            foreach (var mb in World.ActiveBehaviours())
            {
                if (mb.started && IsRunning(mb))
                {
                    MonoBehaviour.Send(mb, message);
                }
            }
        }

        static bool IsRunning(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.enabledSelf && mb.gameObject.activeInHierarchy;
        }

        static void SendTo(GameObject go, string message, object arg)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            foreach (var c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.destroyed)
                {
                    MonoBehaviour.Send(mb, message, arg);
                }
            }
        }
    }
}
