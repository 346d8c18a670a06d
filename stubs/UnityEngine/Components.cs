// Stands in for the engine: physics, rendering, audio and animation components that hold their
// values. There is no physics world, renderer or audio device here.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        public bool useGravity = true;
        public bool isKinematic;
        public bool freezeRotation;

        /// <summary>Applies the force as an impulse over one physics step, in local space.</summary>
        public void AddRelativeForce(Vector3 force)
        {
            // Velocity changes at once by force / mass * FrameTime, so (0,0,50) on mass 1 adds 1
            // along local z; Unity applies a force during the next physics step.
            velocity += transform.TransformDirection(force) / mass * Engine.FrameTime;
        }

        public void MoveRotation(Quaternion rot) { transform.rotation = rot; }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
    }

    public class SphereCollider : Collider
    {
    }

    public class CapsuleCollider : Collider
    {
    }

    /// <summary>What OnCollisionEnter receives.</summary>
    public class Collision
    {
        public Collider collider;

        public Collision(Collider collider) { this.collider = collider; }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Transform transform;
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }

    /// <summary>There is no physics world: rays hit nothing.</summary>
    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            hit = new RaycastHit();
            return false;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = new RaycastHit();
            return false;
        }
    }

    public struct Bounds
    {
        public Vector3 center;
        public Vector3 extents;
    }

    public class Texture : Object
    {
    }

    public enum RenderTextureFormat
    {
        ARGB32
    }

    public class RenderTexture : Texture
    {
        public int width;
        public int height;

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Material : Object
    {
        public Vector2 mainTextureOffset;
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        public void SetTexture(string propertyName, Texture value) { textures[propertyName] = value; }
    }

    /// <summary>
    /// Holds what a renderer would draw. Nothing is drawn here, so isVisible stays false unless a
    /// test or the example sets it; its bounds are a unit box scaled by the transform.
    /// </summary>
    public class Renderer : Component
    {
        public bool enabled = true;
        public bool isVisible;
        Material instanceMaterial;

        public Material material
        {
            get { return instanceMaterial ?? (instanceMaterial = new Material()); }
            set { instanceMaterial = value; }
        }

        public Bounds bounds
        {
            get { return new Bounds { center = transform.position, extents = transform.lossyScale * 0.5f }; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class Camera : Behaviour
    {
        public Rect rect = new Rect(0, 0, 1, 1);
        public float fieldOfView = 60;
        public float[] layerCullDistances = new float[32];
        public RenderTexture targetTexture;

        public float aspect { get { return rect.width * Screen.width / (rect.height * Screen.height); } }

        public static Camera main
        {
            get
            {
                GameObject g = GameObject.FindGameObjectWithTag("MainCamera");
                return g == null ? null : g.GetComponent<Camera>();
            }
        }
    }

    public class AudioClip : Object
    {
        public float length = 1;
    }

    /// <summary>Keeps what it was told to play.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float time;
        public float pitch = 1;
        public float volume = 1;
        /// <summary>
        /// No time passes for a clip here, so isPlaying stays true until Stop, unlike Unity's
        /// non-looping clips; PlayOneShot ignores volumeScale.
        /// </summary>
        public bool isPlaying;
        public readonly List<AudioClip> played = new List<AudioClip>();

        public void Play()
        {
            isPlaying = true;
            played.Add(clip);
        }

        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip shot) { played.Add(shot); }
        public void PlayOneShot(AudioClip shot, float volumeScale) { played.Add(shot); }
    }

    /// <summary>Plays from its creation, as the engine's play-on-awake default does.</summary>
    public class ParticleSystem : Component
    {
        public bool isPlaying;
        public float duration = 1;
        float stopTime = -1;

        void Awake() { Play(); }

        public void Play()
        {
            isPlaying = true;
            stopTime = Time.time + duration;
        }

        /// <summary>Alive while playing and its duration has not passed, children included.</summary>
        public bool IsAlive()
        {
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>())
            {
                // Only the duration counts here; Unity also reports a looping system, or one with
                // particles still alive, as alive.
                if (p.isPlaying && Time.time < p.stopTime)
                {
                    return true;
                }
            }
            return false;
        }
    }

    public enum AvatarIKGoal
    {
        LeftHand,
        RightHand
    }

    public struct AnimatorStateInfo
    {
        public int shortNameHash;
    }

    /// <summary>
    /// Keeps its parameters. States are entered by name with Play; the behaviours added to a
    /// state get OnStateEnter, then OnStateUpdate, OnStateMove and OnStateIK each frame, and
    /// OnStateExit when another state is played.
    /// </summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<int, object> parameters = new Dictionary<int, object>();
        readonly Dictionary<int, List<StateMachineBehaviour>> states = new Dictionary<int, List<StateMachineBehaviour>>();
        AnimatorStateInfo current;
        public bool inTransition;

        /// <summary>
        /// This is not Unity's hash, so values differ from Unity's and may change between runs;
        /// take ids only from this method.
        /// </summary>
        public static int StringToHash(string name) { return name.GetHashCode(); }

        public void SetBool(string name, bool value) { parameters[StringToHash(name)] = value; }
        public void SetBool(int id, bool value) { parameters[id] = value; }
        public bool GetBool(string name) { return GetBool(StringToHash(name)); }
        /// <summary>
        /// A missing parameter gives false or 0 without Unity's warning; one stored as another type
        /// throws InvalidCastException here.
        /// </summary>
        public bool GetBool(int id) { object v; return parameters.TryGetValue(id, out v) && (bool)v; }
        public void SetFloat(string name, float value) { parameters[StringToHash(name)] = value; }
        public void SetFloat(int id, float value) { parameters[id] = value; }

        /// <summary>Moves toward the value as a damper with the given time constant.</summary>
        public void SetFloat(int id, float value, float dampTime, float deltaTime)
        {
            float now = GetFloat(id);
            parameters[id] = dampTime <= 0 ? value : now + (value - now) * Mathf.Clamp01(deltaTime / dampTime);
        }

        public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
        public float GetFloat(int id) { object v; return parameters.TryGetValue(id, out v) ? (float)v : 0; }
        public void SetInteger(int id, int value) { parameters[id] = value; }
        public int GetInteger(int id) { object v; return parameters.TryGetValue(id, out v) ? (int)v : 0; }
        /// <summary>
        /// One flag answers for every layer.
        /// </summary>
        public bool IsInTransition(int layerIndex) { return inTransition; }

        /// <summary>
        /// IK goals are ignored here; Unity moves the limbs toward them in the IK pass.
        /// </summary>
        public void SetIKPositionWeight(AvatarIKGoal goal, float value) { }
        public void SetIKRotationWeight(AvatarIKGoal goal, float value) { }
        public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) { }
        public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation) { }

        /// <summary>Puts a behaviour on a state, as the animator controller asset would.</summary>
        public void AddBehaviour(string stateName, StateMachineBehaviour behaviour)
        {
            int hash = StringToHash(stateName);
            if (!states.ContainsKey(hash))
            {
                states[hash] = new List<StateMachineBehaviour>();
            }
            states[hash].Add(behaviour);
        }

        public T[] GetBehaviours<T>() where T : StateMachineBehaviour
        {
            return states.Values.SelectMany(l => l).OfType<T>().Distinct().ToArray();
        }

        public void Play(string stateName)
        {
            // Exit and enter callbacks run at once inside Play; Unity changes state, and calls
            // them, on its next update.
            foreach (StateMachineBehaviour b in Current())
            {
                b.OnStateExit(this, current, 0);
            }
            current = new AnimatorStateInfo { shortNameHash = StringToHash(stateName) };
            foreach (StateMachineBehaviour b in Current())
            {
                b.OnStateEnter(this, current, 0);
            }
        }

        List<StateMachineBehaviour> Current()
        {
            List<StateMachineBehaviour> list;
            return states.TryGetValue(current.shortNameHash, out list) ? list.ToList() : new List<StateMachineBehaviour>();
        }

        internal void Tick()
        {
            // All three run every frame; Unity calls OnStateIK only on layers with IK pass
            // enabled.
            foreach (StateMachineBehaviour b in Current())
            {
                b.OnStateUpdate(this, current, 0);
                b.OnStateMove(this, current, 0);
                b.OnStateIK(this, current, 0);
            }
        }
    }

    /// <summary>No navigation mesh here: the agent keeps the destination it is given.</summary>
    public class NavMeshAgent : Behaviour
    {
        public Vector3 velocity;
        public Vector3 destination;

        /// <summary>
        /// Always true, and the agent never moves or gains velocity, unlike Unity's agent.
        /// </summary>
        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }
    }

    public class StateMachineBehaviour
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateIK(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    /// <summary>Editor drawing; draws nothing here.</summary>
    public static class Gizmos
    {
        public static Color color;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
    }

    public enum TextAnchor
    {
        UpperLeft
    }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    /// <summary>Immediate-mode GUI: keeps the last label it was given.</summary>
    public static class GUI
    {
        public static string lastLabel;

        public static void Label(Rect position, string text, GUIStyle style) { lastLabel = text; }
    }

    public static class WWW
    {
        public static string EscapeURL(string s) { return Uri.EscapeDataString(s).Replace("%20", "+"); }
    }

    public class AnimationCurve
    {
        public Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        }

        /// <summary>Linear between keys, held flat beyond the ends.</summary>
        public float Evaluate(float time)
        {
            // Keys must already be in ascending time order; Unity sorts them and interpolates with
            // their tangents, so between keys only curves built like Linear's match.
            if (keys == null || keys.Length == 0)
            {
                return 0;
            }
            if (time <= keys[0].time)
            {
                return keys[0].value;
            }
            for (int i = 1; i < keys.Length; i++)
            {
                if (time <= keys[i].time)
                {
                    float t = (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time);
                    return Mathf.Lerp(keys[i - 1].value, keys[i].value, t);
                }
            }
            return keys[keys.Length - 1].value;
        }
    }

    public struct Keyframe
    {
        public float time;
        public float value;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }

    public class RectTransform : Component
    {
        public Vector2 anchoredPosition;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public float fillAmount = 1;
    }

    public class RawImage : Graphic
    {
        public Texture texture;
        public Rect uvRect = new Rect(0, 0, 1, 1);
    }

    public class Scrollbar : Behaviour
    {
        public float value;
    }

    public class GraphicRaycaster : Behaviour
    {
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}
