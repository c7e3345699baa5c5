// Stand-in for the Unity engine (UnityEngine): objects, scenes, the frame loop, plain physics, input and saves.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool m_blnDestroyed;

        public virtual string name { get; set; }

        /// <summary>
        /// False for a missing object and for one that has been destroyed.
        /// </summary>
        public static implicit operator bool(Object objObject)
        {
            return objObject != null && !objObject.m_blnDestroyed;
        }

        /// <summary>
        /// Clones a GameObject with its children into the scene, named "NAME(Clone)".
        /// </summary>
        public static Object Instantiate(Object objOriginal, Vector3 objPosition, Quaternion objRotation)
        {
            // Only a GameObject can be cloned here; a component passed in throws
            // InvalidCastException, whereas Unity clones that component's object and returns the
            // copied component.
            GameObject objClone = ((GameObject)objOriginal).Clone(null);
            objClone.name = objOriginal.name + "(Clone)";
            objClone.transform.position = objPosition;
            objClone.transform.rotation = objRotation;
            Engine.Enter(objClone.Tree());
            return objClone;
        }

        public static void Destroy(Object objObject)
        {
            // Only a GameObject is removed, and at once; a component passed in is left as it is,
            // whereas Unity also removes components and does either at the end of the frame.
            GameObject objGameObject = objObject as GameObject;

            if (objGameObject)
            {
                foreach (GameObject objPart in objGameObject.Tree())
                {
                    objPart.m_blnDestroyed = true;
                    Engine.Objects.Remove(objPart);
                }

                objGameObject.transform.parent = null;
            }
        }

        public static void DontDestroyOnLoad(Object objObject)
        {
            GameObject objGameObject = objObject as GameObject ?? ((Component)objObject).gameObject;
            // Marking the root keeps the whole tree even when a child is passed in, whereas Unity
            // keeps only root objects and warns for a child.
            objGameObject.Root().m_blnKept = true;
        }

        public static T[] FindObjectsOfType<T>()
        {
            return Engine.Objects.Where(objObject => objObject.activeInHierarchy).SelectMany(objObject => objObject.m_lstComponents).OfType<T>().ToArray();
        }
    }

    public class GameObject : Object
    {
        internal List<Component> m_lstComponents = new List<Component>();
        internal bool m_blnKept;
        bool m_blnActive = true;

        public string tag = "Untagged";

        /// <summary>
        /// A new object enters the scene being built; Engine.Prefab keeps one out of it.
        /// </summary>
        public GameObject(string strName)
        {
            name = strName;
            AddComponent<Transform>();
            Engine.Objects.Add(this);
        }

        public Transform transform
        {
            get { return (Transform)m_lstComponents[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return m_blnActive; }
        }

        /// <summary>
        /// A child of a hidden object is hidden too.
        /// </summary>
        public bool activeInHierarchy
        {
            get { return m_blnActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool blnActive)
        {
            // No OnEnable or OnDisable is sent, unlike Unity.
            m_blnActive = blnActive;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // No Awake or OnEnable is sent here, unlike Unity, which sends them at once to a
            // script added to an active object; here they come only from Enter, on a scene load or
            // Instantiate.
            T objComponent = new T();
            objComponent.gameObject = this;
            m_lstComponents.Add(objComponent);
            return objComponent;
        }

        public T GetComponent<T>()
        {
            return m_lstComponents.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return m_lstComponents.OfType<T>().ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            // Inactive children are searched too, unlike Unity's default, which skips them.
            return Tree().SelectMany(objObject => objObject.m_lstComponents).OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Finds a visible object in the scene by name.
        /// </summary>
        public static GameObject Find(string strName)
        {
            // The name must match exactly; a name with '/' is not taken as a path, as it is in
            // Unity.
            return Engine.Objects.FirstOrDefault(objObject => objObject.name == strName && objObject.activeInHierarchy);
        }

        internal IEnumerable<GameObject> Tree()
        {
            return new[] { this }.Concat(transform.m_lstChildren.SelectMany(objChild => objChild.gameObject.Tree()));
        }

        internal GameObject Root()
        {
            return transform.parent == null ? this : transform.parent.gameObject.Root();
        }

        internal GameObject Clone(Transform objParent)
        {
            GameObject objClone = new GameObject(name) { tag = tag, m_blnActive = m_blnActive };
            objClone.transform.parent = objParent;
            objClone.transform.localPosition = transform.localPosition;
            objClone.transform.localRotation = transform.localRotation;

            foreach (Component objComponent in m_lstComponents.Skip(1))
            {
                // References are copied as they stand, so a field pointing into the original's
                // tree still points there, whereas Unity redirects such references to the matching
                // clones and resets fields it does not serialize.
                objClone.m_lstComponents.Add(objComponent.Copy(objClone));
            }

            foreach (Transform objChild in transform.m_lstChildren)
            {
                objChild.gameObject.Clone(objClone.transform);
            }

            return objClone;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return gameObject.GetComponents<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        internal virtual Component Copy(GameObject objOwner)
        {
            Component objCopy = (Component)MemberwiseClone();
            objCopy.gameObject = objOwner;
            return objCopy;
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal List<Transform> m_lstChildren = new List<Transform>();
        Transform m_objParent;

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        /// <summary>
        /// A new parent keeps the world position and rotation.
        /// </summary>
        public Transform parent
        {
            get { return m_objParent; }
            set
            {
                Vector3 objPosition = position;
                Quaternion objRotation = rotation;

                if (m_objParent != null) m_objParent.m_lstChildren.Remove(this);
                m_objParent = value;
                if (value != null) value.m_lstChildren.Add(this);

                position = objPosition;
                rotation = objRotation;
            }
        }

        public Vector3 position
        {
            get { return m_objParent == null ? localPosition : m_objParent.position + m_objParent.rotation * localPosition; }
            set { localPosition = m_objParent == null ? value : Quaternion.Inverse(m_objParent.rotation) * (value - m_objParent.position); }
        }

        public Quaternion rotation
        {
            get { return m_objParent == null ? localRotation : m_objParent.rotation * localRotation; }
            set { localRotation = m_objParent == null ? value : Quaternion.Inverse(m_objParent.rotation) * value; }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        public Vector3 right
        {
            get { return rotation * Vector3.right; }
        }

        /// <summary>
        /// Moves along the object's own axes.
        /// </summary>
        public void Translate(Vector3 objTranslation)
        {
            position = position + rotation * objTranslation;
        }

        /// <summary>
        /// Turns about the object's own axes by Euler angles in degrees.
        /// </summary>
        public void Rotate(Vector3 objEulerAngles)
        {
            localRotation = localRotation * Quaternion.Euler(objEulerAngles.x, objEulerAngles.y, objEulerAngles.z);
        }

        public IEnumerator GetEnumerator()
        {
            return m_lstChildren.ToList().GetEnumerator();
        }

        internal override Component Copy(GameObject objOwner)
        {
            throw new InvalidOperationException("A clone gets its own Transform.");
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// It is a plain field: switching it sends no OnEnable or OnDisable, unlike Unity.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        static Dictionary<string, MethodInfo> m_dicMessages = new Dictionary<string, MethodInfo>();

        internal bool m_blnStarted;

        public void StartCoroutine(IEnumerator objRoutine)
        {
            Engine.Run(this, objRoutine);
        }

        public void StopCoroutine(IEnumerator objRoutine)
        {
            Engine.Stop(objRoutine, null);
        }

        public void StopAllCoroutines()
        {
            Engine.Stop(null, this);
        }

        /// <summary>
        /// Calls the script's message of that name, whatever its access, if it has one. An error in
        /// it is logged and play goes on, as in the engine.
        /// </summary>
        internal void Send(string strMessage, params object[] arrArguments)
        {
            string strKey = GetType().FullName + "." + strMessage;

            if (!m_dicMessages.TryGetValue(strKey, out MethodInfo objMethod))
            {
                objMethod = GetType().GetMethod(strMessage, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                m_dicMessages[strKey] = objMethod;
            }

            try
            {
                objMethod?.Invoke(this, arrArguments);
            }
            catch (TargetInvocationException objException)
            {
                Debug.Log("error in " + strKey + ": " + objException.InnerException);
            }
        }
    }

    public class WaitForSeconds
    {
        internal float m_sngSeconds;

        public WaitForSeconds(float sngSeconds)
        {
            m_sngSeconds = sngSeconds;
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// The visible camera tagged MainCamera.
        /// </summary>
        public static Camera main
        {
            get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(objCamera => objCamera.tag == "MainCamera"); }
        }
    }

    public class Light : Behaviour
    {
        public float range;
    }

    public class AudioClip : Object
    {
        public AudioClip(string strName)
        {
            name = strName;
        }

        // Blank placeholder sound: no samples, so no length.
        public float length
        {
            get { return 0; }
        }
    }

    /// <summary>
    /// Nothing is heard: a source only knows whether it plays, and a one-shot prints its clip.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            // isPlaying stays true until Stop, because no clip ever ends; Unity clears it when a
            // clip that does not loop finishes.
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip objClip)
        {
            Debug.Log("sound " + objClip.name);
        }
    }

    public enum ForceMode
    {
        Acceleration
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionY = 4,
        FreezeRotation = 112
    }

    public class Rigidbody : Component
    {
        internal Vector3 m_objPushed;

        public Vector3 velocity;
        public float drag;
        public bool isKinematic;
        public RigidbodyConstraints constraints;

        /// <summary>
        /// Adds force × deltaTime to the velocity at the next physics step, as the engine does.
        /// </summary>
        public void AddForce(Vector3 objForce, ForceMode enmMode)
        {
            m_objPushed = m_objPushed + objForce * Time.deltaTime;
        }
    }

    /// <summary>
    /// Every collider is a box around its object's position, of half its size each way.
    /// </summary>
    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal abstract Vector3 HalfSize { get; }

        internal Vector3 Minimum
        {
            get { return transform.position - HalfSize; }
        }

        internal Vector3 Maximum
        {
            get { return transform.position + HalfSize; }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);

        internal override Vector3 HalfSize
        {
            get { return size * 0.5f; }
        }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal override Vector3 HalfSize
        {
            get { return new Vector3(radius, radius, radius); }
        }
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f;
        public float height = 2;

        internal override Vector3 HalfSize
        {
            get { return new Vector3(radius, height / 2, radius); }
        }
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    public class Collision
    {
        public Transform transform;
        public ContactPoint[] contacts;
    }

    public static class Physics
    {
        /// <summary>
        /// The colliders whose boxes come within the radius of the point.
        /// </summary>
        public static Collider[] OverlapSphere(Vector3 objPosition, float sngRadius)
        {
            return Engine.Colliders().Where(objCollider => Vector3.Distance(objPosition, Vector3.Max(objCollider.Minimum, Vector3.Min(objPosition, objCollider.Maximum))) <= sngRadius).ToArray();
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float sngX, float sngY, float sngZ)
        {
            x = sngX;
            y = sngY;
            z = sngZ;
        }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }
        public static Vector3 right { get { return new Vector3(1, 0, 0); } }

        public float magnitude
        {
            get { return (float)Math.Sqrt(x * x + y * y + z * z); }
        }

        public static Vector3 operator +(Vector3 objA, Vector3 objB) { return new Vector3(objA.x + objB.x, objA.y + objB.y, objA.z + objB.z); }
        public static Vector3 operator -(Vector3 objA, Vector3 objB) { return new Vector3(objA.x - objB.x, objA.y - objB.y, objA.z - objB.z); }
        public static Vector3 operator -(Vector3 objA) { return new Vector3(-objA.x, -objA.y, -objA.z); }
        public static Vector3 operator *(Vector3 objA, float sngFactor) { return new Vector3(objA.x * sngFactor, objA.y * sngFactor, objA.z * sngFactor); }

        public static float Distance(Vector3 objA, Vector3 objB)
        {
            return (objA - objB).magnitude;
        }

        public static Vector3 MoveTowards(Vector3 objCurrent, Vector3 objTarget, float sngMaximumDistance)
        {
            Vector3 objWay = objTarget - objCurrent;
            float sngDistance = objWay.magnitude;

            return sngDistance <= sngMaximumDistance ? objTarget : objCurrent + objWay * (sngMaximumDistance / sngDistance);
        }

        public static Vector3 Min(Vector3 objA, Vector3 objB) { return new Vector3(Math.Min(objA.x, objB.x), Math.Min(objA.y, objB.y), Math.Min(objA.z, objB.z)); }
        public static Vector3 Max(Vector3 objA, Vector3 objB) { return new Vector3(Math.Max(objA.x, objB.x), Math.Max(objA.y, objB.y), Math.Max(objA.z, objB.z)); }
    }

    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float sngX, float sngY, float sngZ, float sngW)
        {
            x = sngX;
            y = sngY;
            z = sngZ;
            w = sngW;
        }

        public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

        /// <summary>
        /// Turns about z, then x, then y, as the engine does.
        /// </summary>
        public static Quaternion Euler(float sngX, float sngY, float sngZ)
        {
            return Turn(Vector3.up, sngY) * Turn(Vector3.right, sngX) * Turn(Vector3.forward, sngZ);
        }

        public static Quaternion Inverse(Quaternion objA)
        {
            return new Quaternion(-objA.x, -objA.y, -objA.z, objA.w);
        }

        public static Quaternion operator *(Quaternion objA, Quaternion objB)
        {
            return new Quaternion(
                objA.w * objB.x + objA.x * objB.w + objA.y * objB.z - objA.z * objB.y,
                objA.w * objB.y - objA.x * objB.z + objA.y * objB.w + objA.z * objB.x,
                objA.w * objB.z + objA.x * objB.y - objA.y * objB.x + objA.z * objB.w,
                objA.w * objB.w - objA.x * objB.x - objA.y * objB.y - objA.z * objB.z);
        }

        public static Vector3 operator *(Quaternion objA, Vector3 objPoint)
        {
            Quaternion objTurned = objA * new Quaternion(objPoint.x, objPoint.y, objPoint.z, 0) * Inverse(objA);
            return new Vector3(objTurned.x, objTurned.y, objTurned.z);
        }

        static Quaternion Turn(Vector3 objAxis, float sngDegrees)
        {
            double dblHalf = sngDegrees * Math.PI / 360;
            float sngSine = (float)Math.Sin(dblHalf);
            return new Quaternion(objAxis.x * sngSine, objAxis.y * sngSine, objAxis.z * sngSine, (float)Math.Cos(dblHalf));
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float sngR, float sngG, float sngB, float sngA)
        {
            r = sngR;
            g = sngG;
            b = sngB;
            a = sngA;
        }
    }

    public struct Color32
    {
        public byte r;
        public byte g;
        public byte b;
        public byte a;

        public Color32(byte bytR, byte bytG, byte bytB, byte bytA)
        {
            r = bytR;
            g = bytG;
            b = bytB;
            a = bytA;
        }

        public static implicit operator Color(Color32 objColor)
        {
            return new Color(objColor.r / 255f, objColor.g / 255f, objColor.b / 255f, objColor.a / 255f);
        }
    }

    public static class Mathf
    {
        public static float Clamp(float sngValue, float sngMinimum, float sngMaximum)
        {
            return Math.Min(Math.Max(sngValue, sngMinimum), sngMaximum);
        }

        public static float Max(float sngA, float sngB)
        {
            return Math.Max(sngA, sngB);
        }
    }

    public static class Random
    {
        internal static System.Random m_objRandom = new System.Random();

        public static float Range(float sngMinimum, float sngMaximum)
        {
            // The maximum is never returned, whereas Unity's float Range can return it.
            return sngMinimum + (float)m_objRandom.NextDouble() * (sngMaximum - sngMinimum);
        }

        /// <summary>
        /// The maximum is left out.
        /// </summary>
        public static int Range(int intMinimum, int intMaximum)
        {
            return m_objRandom.Next(intMinimum, intMaximum);
        }
    }

    /// <summary>
    /// A frame is 1/60 s of game time.
    /// </summary>
    public static class Time
    {
        /// <summary>
        /// Nothing here reads this: time, deltaTime and WaitForSeconds ignore it, and zero does not
        /// stop physics, unlike Unity.
        /// </summary>
        public static float timeScale = 1;

        public static float deltaTime
        {
            get { return 1f / 60; }
        }

        public static float time
        {
            get { return Engine.m_intFrame / 60f; }
        }

        public static float timeSinceLevelLoad
        {
            get { return (Engine.m_intFrame - Engine.m_intLevelFrame) / 60f; }
        }
    }

    public static class Debug
    {
        public static void Log(object objMessage)
        {
            // Repeats in a row print once and are counted, and the count appears only when a
            // different line follows, whereas Unity records every call.
            Engine.Print(Convert.ToString(objMessage));
        }
    }

    public static class Application
    {
        public static int targetFrameRate;

        public static bool isMobilePlatform
        {
            get { return false; }
        }

        public static int loadedLevel { get; internal set; }

        public static string loadedLevelName { get; internal set; }

        /// <summary>
        /// The scene loads at the end of the frame.
        /// </summary>
        public static void LoadLevel(int intIndex)
        {
            Engine.m_intPendingLevel = intIndex;
        }

        public static void LoadLevel(string strName)
        {
            // An unknown name gives index -1, which asks for no load and prints nothing, whereas
            // Unity logs an error.
            LoadLevel(Array.FindIndex(Engine.Scenes, objScene => objScene.Name == strName));
        }
    }

    public static class QualitySettings
    {
        public static int vSyncCount;
    }

    /// <summary>
    /// Int values, kept in memory, or in a file of key=value lines where the host names one.
    /// </summary>
    public static class PlayerPrefs
    {
        internal static Dictionary<string, int> m_dicValues = new Dictionary<string, int>();
        internal static string m_strPath;

        public static bool HasKey(string strKey)
        {
            return m_dicValues.ContainsKey(strKey);
        }

        public static int GetInt(string strKey)
        {
            return m_dicValues.TryGetValue(strKey, out int intValue) ? intValue : 0;
        }

        public static void SetInt(string strKey, int intValue)
        {
            m_dicValues[strKey] = intValue;

            if (m_strPath != null)
            {
                // Each SetInt rewrites the whole file at once, whereas Unity writes prefs on Save
                // or on quitting.
                File.WriteAllLines(m_strPath, m_dicValues.Select(objPair => objPair.Key + "=" + objPair.Value));
            }
        }
    }

    public enum KeyCode
    {
        Escape
    }

    /// <summary>
    /// Input as the host feeds it: a steer held until changed, a tap or back seen in the next frame.
    /// </summary>
    public static class Input
    {
        public static Vector3 acceleration
        {
            get { return Vector3.zero; }
        }

        public static float GetAxisRaw(string strAxis)
        {
            return strAxis == "Horizontal" ? Engine.m_sngSteer : 0;
        }

        public static bool GetMouseButtonDown(int intButton)
        {
            return intButton == 0 && Engine.m_blnTapped;
        }

        public static bool GetKeyUp(KeyCode enmKey)
        {
            return enmKey == KeyCode.Escape && Engine.m_blnBacked;
        }
    }

    public static class Social
    {
        public static SocialPlatforms.ISocialPlatform Active { get; set; }
    }

    /// <summary>
    /// The engine's own part, driven by the host: the scenes in build order, the frame loop with
    /// its physics step and coroutines, the player's input and where the saves are kept.
    /// </summary>
    public static class Engine
    {
        class Routine
        {
            public MonoBehaviour Owner;
            public IEnumerator Steps;
            public int ResumeFrame;
        }

        const float GRAVITY = 9.81f;

        public static (string Name, Action Build)[] Scenes;

        internal static List<GameObject> Objects = new List<GameObject>();
        internal static int m_intFrame;
        internal static int m_intLevelFrame;
        internal static int m_intPendingLevel = -1;
        internal static float m_sngSteer;
        internal static bool m_blnTapped;
        internal static bool m_blnBacked;

        static bool m_blnTap;
        static bool m_blnBack;
        static List<Routine> m_lstRoutines = new List<Routine>();
        static HashSet<(Collider, Collider)> m_setTouching = new HashSet<(Collider, Collider)>();
        static string m_strLastLine;
        static int m_intRepeats;

        /// <summary>
        /// Keeps the saves in a file of key=value lines, reading what it already holds.
        /// </summary>
        public static void KeepPrefsIn(string strPath)
        {
            PlayerPrefs.m_strPath = strPath;

            if (File.Exists(strPath))
            {
                foreach (string strLine in File.ReadAllLines(strPath))
                {
                    string[] arrPair = strLine.Split('=');
                    PlayerPrefs.m_dicValues[arrPair[0]] = int.Parse(arrPair[1]);
                }
            }
        }

        /// <summary>
        /// Takes the scenes in build order and loads the first.
        /// </summary>
        public static void Start((string Name, Action Build)[] arrScenes)
        {
            Scenes = arrScenes;
            Load(0);
        }

        /// <summary>
        /// Forgets every object, save, input and service state, as a new process would.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject objObject in Objects.ToList())
            {
                Object.Destroy(objObject);
            }

            m_lstRoutines.Clear();
            m_setTouching.Clear();
            PlayerPrefs.m_dicValues.Clear();
            PlayerPrefs.m_strPath = null;
            m_intFrame = m_intLevelFrame = 0;
            m_intPendingLevel = -1;
            m_sngSteer = 0;
            m_blnTap = m_blnTapped = m_blnBack = m_blnBacked = false;
            m_strLastLine = null;
            m_intRepeats = 0;
            Social.Active = null;
            Random.m_objRandom = new System.Random(0);
            Unibill.Unibiller.Reset();
            GooglePlayGames.PlayGamesPlatform.Reset();
            Advertisements.Advertisement.Reset();
            Everyplay.Reset();
        }

        /// <summary>
        /// Keeps an object and its children out of the scene, to be cloned by Instantiate.
        /// </summary>
        public static GameObject Prefab(GameObject objObject)
        {
            foreach (GameObject objPart in objObject.Tree())
            {
                Objects.Remove(objPart);
            }

            return objObject;
        }

        public static void Tap()
        {
            m_blnTap = true;
        }

        public static void Back()
        {
            m_blnBack = true;
        }

        /// <summary>
        /// -1 left, 1 right, 0 straight, held until changed.
        /// </summary>
        public static void Steer(float sngAxis)
        {
            m_sngSteer = sngAxis;
        }

        public static void Wait(float sngSeconds)
        {
            for (int intFrame = (int)Math.Round(sngSeconds * 60); intFrame > 0; intFrame--)
            {
                Frame();
            }
        }

        /// <summary>
        /// One frame: the physics step, Start and Update, coroutines, then a scene load asked for.
        /// </summary>
        public static void Frame()
        {
            m_intFrame++;
            m_blnTapped = m_blnTap;
            m_blnBacked = m_blnBack;
            m_blnTap = m_blnBack = false;

            StepPhysics();

            List<MonoBehaviour> lstScripts = Object.FindObjectsOfType<MonoBehaviour>().ToList();

            foreach (MonoBehaviour objScript in lstScripts.Where(objScript => !objScript.m_blnStarted).ToList())
            {
                if (objScript && objScript.enabled && objScript.gameObject.activeInHierarchy)
                {
                    objScript.m_blnStarted = true;
                    objScript.Send("Start");
                }
            }

            foreach (MonoBehaviour objScript in lstScripts)
            {
                if (objScript && objScript.enabled && objScript.m_blnStarted && objScript.gameObject.activeInHierarchy)
                {
                    objScript.Send("Update");
                }
            }

            foreach (Routine objRoutine in m_lstRoutines.ToList())
            {
                // A routine goes on while its owner's object is inactive, whereas Unity stops an
                // object's coroutines when it is deactivated.
                if (!objRoutine.Owner.gameObject)
                {
                    m_lstRoutines.Remove(objRoutine);
                }
                else if (objRoutine.ResumeFrame <= m_intFrame && m_lstRoutines.Contains(objRoutine))
                {
                    Step(objRoutine);
                }
            }

            if (m_intPendingLevel >= 0)
            {
                int intLevel = m_intPendingLevel;
                m_intPendingLevel = -1;
                Load(intLevel);
            }
        }

        internal static void Print(string strLine)
        {
            if (strLine == m_strLastLine)
            {
                m_intRepeats++;
                return;
            }

            if (m_intRepeats > 0)
            {
                Console.WriteLine("  (" + m_intRepeats + " more times)");
            }

            m_strLastLine = strLine;
            m_intRepeats = 0;
            Console.WriteLine(strLine);
        }

        /// <summary>
        /// Awake and OnEnable for objects entering the scene.
        /// </summary>
        internal static void Enter(IEnumerable<GameObject> lstObjects)
        {
            foreach (MonoBehaviour objScript in lstObjects.ToList().SelectMany(objObject => objObject.GetComponents<MonoBehaviour>()))
            {
                // Awake and OnEnable also reach scripts on inactive objects, whereas Unity holds
                // them back until the object first becomes active.
                objScript.Send("Awake");

                if (objScript.enabled)
                {
                    objScript.Send("OnEnable");
                }
            }
        }

        internal static void Run(MonoBehaviour objOwner, IEnumerator objSteps)
        {
            Routine objRoutine = new Routine { Owner = objOwner, Steps = objSteps };
            m_lstRoutines.Add(objRoutine);
            Step(objRoutine);
        }

        internal static void Stop(IEnumerator objSteps, MonoBehaviour objOwner)
        {
            m_lstRoutines.RemoveAll(objRoutine => objRoutine.Steps == objSteps || objRoutine.Owner == objOwner);
        }

        internal static IEnumerable<Collider> Colliders()
        {
            return Object.FindObjectsOfType<Collider>().Where(objCollider => objCollider.enabled);
        }

        static void Step(Routine objRoutine)
        {
            if (!objRoutine.Steps.MoveNext())
            {
                m_lstRoutines.Remove(objRoutine);
                return;
            }

            WaitForSeconds objWait = objRoutine.Steps.Current as WaitForSeconds;
            // A wait of 0.5 s resumes 30 frames on. Any other yield, including a nested
            // IEnumerator, waits exactly one frame, whereas Unity runs a yielded IEnumerator to
            // its end first.
            objRoutine.ResumeFrame = m_intFrame + Math.Max(1, objWait == null ? 1 : (int)Math.Ceiling(objWait.m_sngSeconds * 60 - 0.001));
        }

        /// <summary>
        /// Destroys what is not kept, builds the scene and sends the load's messages.
        /// </summary>
        static void Load(int intLevel)
        {
            foreach (GameObject objObject in Objects.Where(objObject => !objObject.Root().m_blnKept).ToList())
            {
                Object.Destroy(objObject);
            }

            HashSet<GameObject> setKept = new HashSet<GameObject>(Objects);
            m_intLevelFrame = m_intFrame;
            Application.loadedLevel = intLevel;
            Application.loadedLevelName = Scenes[intLevel].Name;
            Print("scene " + intLevel + " " + Scenes[intLevel].Name);

            Scenes[intLevel].Build();
            Enter(Objects.Where(objObject => !setKept.Contains(objObject)));

            foreach (MonoBehaviour objScript in Object.FindObjectsOfType<MonoBehaviour>())
            {
                objScript.Send("OnLevelWasLoaded", intLevel);
            }
        }

        /// <summary>
        /// Moves the bodies, rests them on what they stand on, then sends the touches that began or
        /// go on.
        /// </summary>
        static void StepPhysics()
        {
            List<Collider> lstColliders = Colliders().ToList();

            foreach (Rigidbody objBody in Object.FindObjectsOfType<Rigidbody>().Where(objBody => !objBody.isKinematic))
            {
                Transform objTransform = objBody.transform;
                Vector3 objVelocity = objBody.velocity + objBody.m_objPushed;
                objBody.m_objPushed = Vector3.zero;
                objVelocity.y -= GRAVITY * Time.deltaTime;
                objVelocity = objVelocity * Math.Max(0, 1 - objBody.drag * Time.deltaTime);

                if ((objBody.constraints & RigidbodyConstraints.FreezePositionY) != 0)
                {
                    objVelocity.y = 0;
                }

                objTransform.position = objTransform.position + objVelocity * Time.deltaTime;

                Collider objOwn = objBody.GetComponent<Collider>();

                if (objOwn && objOwn.enabled)
                {
                    foreach (Collider objGround in lstColliders.Where(objOther => objOther != objOwn && !objOther.isTrigger && Touch(objOwn, objOther)))
                    {
                        Vector3 objPosition = objTransform.position;

                        // Only a body above the other's top is lifted onto it; one that meets a
                        // solid from the side or from below passes through, unlike Unity, which
                        // pushes colliders apart.
                        if (objPosition.y > objGround.Maximum.y)
                        {
                            objPosition.y = objGround.Maximum.y + objOwn.HalfSize.y;
                            objTransform.position = objPosition;
                            objVelocity.y = Math.Max(objVelocity.y, 0);
                        }
                    }
                }

                objBody.velocity = objVelocity;
            }

            HashSet<(Collider, Collider)> setTouching = new HashSet<(Collider, Collider)>();
            List<bool> lstHasBody = lstColliders.Select(objCollider => objCollider.GetComponent<Rigidbody>() != null).ToList();

            for (int intA = 0; intA < lstColliders.Count; intA++)
            {
                for (int intB = intA + 1; intB < lstColliders.Count; intB++)
                {
                    Collider objA = lstColliders[intA];
                    Collider objB = lstColliders[intB];

                    if ((!lstHasBody[intA] && !lstHasBody[intB]) || !objA.gameObject || !objB.gameObject || !Touch(objA, objB))
                    {
                        continue;
                    }

                    bool blnWasTouching = m_setTouching.Contains((objA, objB));
                    setTouching.Add((objA, objB));

                    // No Exit message and no OnCollisionStay is ever sent, unlike Unity.
                    if (objA.isTrigger || objB.isTrigger)
                    {
                        string strMessage = blnWasTouching ? "OnTriggerStay" : "OnTriggerEnter";
                        Tell(objA, strMessage, objB);
                        Tell(objB, strMessage, objA);
                    }
                    else if (!blnWasTouching)
                    {
                        ContactPoint[] arrContacts = { new ContactPoint { point = (Vector3.Max(objA.Minimum, objB.Minimum) + Vector3.Min(objA.Maximum, objB.Maximum)) * 0.5f } };
                        Tell(objA, "OnCollisionEnter", new Collision { transform = objB.transform, contacts = arrContacts });
                        Tell(objB, "OnCollisionEnter", new Collision { transform = objA.transform, contacts = arrContacts });
                    }
                }
            }

            m_setTouching = setTouching;
        }

        static bool Touch(Collider objA, Collider objB)
        {
            Vector3 objGap = objA.transform.position - objB.transform.position;
            Vector3 objReach = objA.HalfSize + objB.HalfSize;

            return Math.Abs(objGap.x) <= objReach.x + 0.0001f && Math.Abs(objGap.y) <= objReach.y + 0.0001f && Math.Abs(objGap.z) <= objReach.z + 0.0001f;
        }

        static void Tell(Collider objCollider, string strMessage, object objArgument)
        {
            foreach (MonoBehaviour objScript in objCollider.GetComponents<MonoBehaviour>())
            {
                objScript.Send(strMessage, objArgument);
            }
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform
    {
    }
}
