// Headless Unity engine stand-in: Animator (states played by name or hash, normalizedTime growing over
// stand-in time; every state lasts DefaultStateLength seconds as no clips are loaded; a trigger plays the
// state of that name; the clips' animation events, named on the prefab, call the object's scripts when the
// playing state's time passes them), AnimatorStateInfo, AnimationCurve and Keyframe.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        internal const float DefaultStateLength = 1f;
        const string BaseLayer = "Base Layer.";

        [SerializeField] string m_State = "";
        [SerializeField] int m_StateHash;
        float m_StartTime;
        float m_StartNormalized;

        // The controller: a text asset (Resources path) whose lines "<state> <normalizedTime> <method> [<int>]" are its
        // clips' animation events (with the event's int parameter). The method is called on the object's scripts (as SendMessage) once the playing state's
        // time passes that point; "^<method>" goes up to the parents' scripts too (an event-forwarding script's work);
        // "-active" is the clip's curve turning the object off there.
        [SerializeField] string m_Controller = "";
        List<(int hash, float time, string method, object arg)> m_EventList;
        float m_EventsFrom;
        static readonly List<Animator> s_WithEvents = new List<Animator>();

        // Unity hashes names with CRC32; any stable string hash does here.
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name ?? ""))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            return (int)~crc;
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            string full = stateName.StartsWith(BaseLayer, StringComparison.Ordinal) ? stateName : BaseLayer + stateName;
            Enter(stateName.StartsWith(BaseLayer, StringComparison.Ordinal) ? stateName.Substring(BaseLayer.Length) : stateName, StringToHash(full), normalizedTime);
        }

        public void Play(int stateNameHash, int layer, float normalizedTime) => Enter(null, stateNameHash, normalizedTime);

        void Enter(string name, int hash, float normalizedTime)
        {
            m_State = name;
            m_StateHash = hash;
            m_StartNormalized = normalizedTime;
            m_StartTime = Time.time;
            m_EventsFrom = normalizedTime;
        }

        // After the scripts' Update (as Unity evaluates animators): the events the playing states passed.
        internal static void StepEvents()
        {
            s_WithEvents.RemoveAll(a => !IsAlive(a));
            foreach (Animator a in s_WithEvents.ToArray())
            {
                if (!a.isActiveAndEnabled) continue;
                float now = a.Normalized();
                float from = a.m_EventsFrom;
                a.m_EventsFrom = now;
                int hash = a.m_StateHash;
                foreach (var e in a.m_EventList)
                {
                    if (e.hash != hash || e.time < from || e.time >= now) continue;
                    if (e.method == "-active")
                    {
                        a.gameObject.SetActive(false);
                        break;
                    }
                    bool up = e.method[0] == '^';
                    string method = up ? e.method.Substring(1) : e.method;
                    bool received = false;
                    for (Transform t = a.transform; t != null && !received; t = up ? t.parent : null)
                        received = Messages.Send(t.gameObject, method, e.arg);
                    if (!received)
                        Debug.LogError("'" + a.name + "' AnimationEvent '" + method + "' has no receiver!");
                    if (a.m_StateHash != hash) break;   // the event played another state
                }
            }
        }

        public void SetTrigger(string name) => Play(name, 0, 0f);

        float Normalized() => m_StartNormalized + (Time.time - m_StartTime) / DefaultStateLength;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
            => new AnimatorStateInfo(m_State, m_StateHash, Normalized(), DefaultStateLength);

        internal override void EngineAwake()
        {
            m_StartTime = Time.time;
            if (m_StateHash == 0) m_StateHash = StringToHash(BaseLayer);
            if (string.IsNullOrEmpty(m_Controller)) return;
            var controller = Resources.Load<TextAsset>(m_Controller);
            if (controller == null)
            {
                Debug.LogError("Animator on '" + name + "': no controller " + m_Controller);
                return;
            }
            m_EventList = new List<(int, float, string, object)>();
            foreach (string e in controller.text.Split('\n'))
            {
                string[] p = e.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if ((p.Length == 3 || p.Length == 4) && p[0][0] != '#')
                    m_EventList.Add((StringToHash(BaseLayer + p[0]), float.Parse(p[1], System.Globalization.CultureInfo.InvariantCulture), p[2],
                        p.Length == 4 ? (object)int.Parse(p[3]) : null));
            }
            s_WithEvents.Add(this);
        }
    }

    public struct AnimatorStateInfo
    {
        readonly string m_Name;
        readonly int m_FullPathHash;
        readonly float m_NormalizedTime;
        readonly float m_Length;

        internal AnimatorStateInfo(string name, int fullPathHash, float normalizedTime, float length)
        {
            m_Name = name;
            m_FullPathHash = fullPathHash;
            m_NormalizedTime = normalizedTime;
            m_Length = length;
        }

        public float normalizedTime => m_NormalizedTime;
        public float length => m_Length;
        public int fullPathHash => m_FullPathHash;

        public bool IsName(string name)
        {
            int h = Animator.StringToHash(name);
            return h == m_FullPathHash || (m_Name != null && name == m_Name) || Animator.StringToHash("Base Layer." + name) == m_FullPathHash;
        }
    }

    [Serializable]
    public struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;
    }

    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys = new Keyframe[0];

        // Cubic Hermite between the surrounding keys; clamped outside them.
        public float Evaluate(float time)
        {
            if (keys.Length == 0) return 0f;
            if (time <= keys[0].time) return keys[0].value;
            if (time >= keys[keys.Length - 1].time) return keys[keys.Length - 1].value;
            int i = 1;
            while (keys[i].time < time) i++;
            Keyframe a = keys[i - 1], b = keys[i];
            float dt = b.time - a.time;
            float t = (time - a.time) / dt, t2 = t * t, t3 = t2 * t;
            return (2 * t3 - 3 * t2 + 1) * a.value + (t3 - 2 * t2 + t) * dt * a.outTangent
                 + (-2 * t3 + 3 * t2) * b.value + (t3 - t2) * dt * b.inTangent;
        }
    }
}
