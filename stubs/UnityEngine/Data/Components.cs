// Stand-in for Unity's AudioSource, Animator, Camera, Screen and Gizmos (nothing is heard or drawn).
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip lastClip;
        /// <summary>
        /// Only records the clip; nothing is played, unlike Unity.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale = 1) { lastClip = clip; }
    }

    public class Animator : Behaviour
    {
        [System.NonSerialized] Dictionary<string, bool> bools;
        [System.NonSerialized] Dictionary<string, float> floats;
        Dictionary<string, bool> B => bools ??= new Dictionary<string, bool>();
        Dictionary<string, float> F => floats ??= new Dictionary<string, float>();
        public void SetBool(string name, bool value) { B[name] = value; }
        public bool GetBool(string name) => B.TryGetValue(name, out var v) && v;
        public void SetTrigger(string name) { B[name] = true; }
        public void SetFloat(string name, float value) { F[name] = value; }
        public float GetFloat(string name) => F.TryGetValue(name, out var v) ? v : 0;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public static Camera main
        {
            get
            {
                var go = GameObject.FindWithTag("MainCamera");
                var c = go != null ? go.GetComponent<Camera>() : null;
                return c != null && c.enabled ? c : null;
            }
        }
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float f = Screen.height * 0.5f / Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector3(Screen.width * 0.5f + p.x * f / p.z, Screen.height * 0.5f + p.y * f / p.z, p.z);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed size here, unlike Unity, which reports the real window or display size.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
