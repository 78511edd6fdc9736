// Stands in for the part of Unity's UnityEngine and UnityEngine.UI that the game's scripts use.
// Unity is the host and is not rebuilt: there is no renderer, no sound and no animation here.
// The host (example/) builds the scene objects and calls Awake, Start, Update and clicks by SendMessage.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public class Component
    {
        public GameObject gameObject;

        public string name
        {
            get { return gameObject.name; }
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        // Runs the routine through at once: no frame waits for WaitForSeconds.
        public void StartCoroutine(IEnumerator routine)
        {
            while (routine.MoveNext())
            {
            }
        }
    }

    public class GameObject
    {
        // The live objects of the loaded scene.
        public static List<GameObject> scene = new List<GameObject>();

        public string name;
        public Transform transform;
        private bool active = true;
        private List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            // Every object gets a RectTransform in this stub, unlike Unity, where a new GameObject
            // gets a plain Transform.
            transform = AddComponent<RectTransform>();
            scene.Add(this);
        }

        public static GameObject Find(string name)
        {
            return scene.Find(go => go.active && go.name == name);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // Awake is not called here, unlike Unity, which calls it when a MonoBehaviour is added
            // to an active object.
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component component in components)
            {
                if (component is T)
                {
                    return (T)component;
                }
            }
            return null;
        }

        public void SetActive(bool value)
        {
            // Only the flag changes here: no OnEnable or OnDisable runs and children stay
            // findable, unlike Unity.
            active = value;
        }

        // Calls the method of that name, private ones too, on every MonoBehaviour of this object.
        public void SendMessage(string methodName)
        {
            foreach (Component component in components.ToArray())
            {
                MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
                if (component is MonoBehaviour && method != null)
                {
                    method.Invoke(component, null);
                }
            }
        }
    }

    public class Transform : Component
    {
        public Transform parent;
        private List<Transform> children = new List<Transform>();

        public void SetParent(Transform newParent)
        {
            // The old parent keeps this child and a null parent throws, unlike Unity's SetParent.
            parent = newParent;
            newParent.children.Add(this);
        }

        public Transform FindChild(string path)
        {
            Transform found = this;
            foreach (string childName in path.Split('/'))
            {
                found = found.children.Find(child => child.name == childName);
                if (found == null)
                {
                    return null;
                }
            }
            return found;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;

        public Vector3 position
        {
            get
            {
                // Anchors, pivot, size and scale are ignored here, unlike Unity.
                Vector3 parentPosition = parent is RectTransform ? ((RectTransform)parent).position : new Vector3(0, 0, 0);
                return new Vector3(parentPosition.x + anchoredPosition.x, parentPosition.y + anchoredPosition.y, parentPosition.z);
            }
        }
    }

    public struct Vector2
    {
        public static readonly Vector2 zero = new Vector2(0, 0);

        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public struct Color
    {
        public static readonly Color white = new Color(1, 1, 1, 1);

        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    // Art is not loaded: a sprite is a blank placeholder with a name.
    public class Sprite
    {
        public string name;
    }

    public class Animator : Component
    {
        // No animation runs here: the panels are shown and hidden by their positions.
        public void SetBool(string name, bool value)
        {
        }
    }

    // No sound is made: a source that plays unmuted prints its object's name.
    public class AudioSource : Component
    {
        public bool mute;

        public void Play()
        {
            if (!mute)
            {
                Debug.Log("Sound: " + name);
            }
        }
    }

    public class WaitForSeconds
    {
        public WaitForSeconds(float seconds)
        {
        }
    }

    public static class Mathf
    {
        public static float Abs(float f)
        {
            return Math.Abs(f);
        }

        public static float Min(params float[] values)
        {
            // An empty list throws here, while Unity returns 0.
            float min = values[0];
            foreach (float value in values)
            {
                min = Math.Min(min, value);
            }
            return min;
        }

        public static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * Math.Clamp(t, 0f, 1f);
        }
    }

    public static class Time
    {
        // Every frame lasts the same: 50 frames a second.
        public static readonly float deltaTime = 0.02f;
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Input
    {
        // The key the host holds down for the frame that runs now.
        public static KeyCode? keyDown;

        public static bool GetKeyDown(KeyCode key)
        {
            return keyDown == key;
        }
    }

    // Kept as JSON in Application.dataPath, outside the checkout, so values last from one start to the next.
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> prefs;

        private static string file
        {
            get { return Path.Combine(Application.dataPath, "PlayerPrefs.json"); }
        }

        private static Dictionary<string, string> Prefs
        {
            get
            {
                if (prefs == null)
                {
                    prefs = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
                }
                return prefs;
            }
        }

        public static bool HasKey(string key)
        {
            return Prefs.ContainsKey(key);
        }

        public static int GetInt(string key)
        {
            return HasKey(key) ? int.Parse(Prefs[key]) : 0;
        }

        public static void SetInt(string key, int value)
        {
            Prefs[key] = value.ToString();
        }

        public static string GetString(string key)
        {
            return HasKey(key) ? Prefs[key] : string.Empty;
        }

        public static void SetString(string key, string value)
        {
            Prefs[key] = value;
        }

        public static void DeleteAll()
        {
            Prefs.Clear();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Application.dataPath);
            File.WriteAllText(file, JsonSerializer.Serialize(Prefs));
        }
    }

    public static class Application
    {
        public static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DollHouse");

        // The host reads it and builds that level's scene.
        public static string loadedLevelName = string.Empty;

        // The scene's objects are destroyed; the host builds the new level's scene.
        public static void LoadLevel(string name)
        {
            foreach (GameObject go in GameObject.scene.ToArray())
            {
                go.SendMessage("OnDestroy");
            }
            GameObject.scene.Clear();
            loadedLevelName = name;
        }

        // There is no browser: the address is printed.
        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL: " + url);
        }

        // There is no renderer: the screenshot is a blank placeholder file.
        public static void CaptureScreenshot(string filename)
        {
            File.WriteAllBytes(filename, new byte[0]);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
        public Color color;
    }

    public class Text : Component
    {
        public string text;
    }
}
