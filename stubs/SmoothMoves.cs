// Stand-in for the SmoothMoves bone-animation plug-in. Clips are named, have a length and may loop;
// user triggers (a tag at a time in a clip) call the registered delegates. Bones are child transforms
// found by name. Clip lengths and triggers are the scene's data: the host adds them with AddClip and
// AddUserTrigger. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

namespace SmoothMoves
{
    public class UserTriggerEvent
    {
        public string animationName;
        public string tag;
    }

    public delegate void UserTriggerDelegate(UserTriggerEvent triggerEvent);

    public class BoneAnimation : MonoBehaviour
    {
        class Clip { public float length; public bool loop; public List<KeyValuePair<float, string>> triggers = new List<KeyValuePair<float, string>>(); }
        Dictionary<string, Clip> clips = new Dictionary<string, Clip>();
        List<UserTriggerDelegate> listeners = new List<UserTriggerDelegate>();
        /// <summary>Bones hidden by HideBone, and bones flashing a colour.</summary>
        public HashSet<string> hiddenBones = new HashSet<string>(), flashingBones = new HashSet<string>();
        public string clipName;
        float clipTime;
        bool playing;

        public void AddClip(string name, float length, bool loop = false) { clips[name] = new Clip { length = length, loop = loop }; }
        public void AddUserTrigger(string clip, float time, string tag) { clips[clip].triggers.Add(new KeyValuePair<float, string>(time, tag)); }

        // As the engine's legacy animation: a clip already playing runs on, not rewound.
        public void Play(string name) { if (IsPlaying(name)) return; clipName = name; clipTime = 0; playing = true; }
        public void CrossFade(string name) { if (!IsPlaying(name)) Play(name); }
        public void Stop() { playing = false; }
        public bool isPlaying { get { return playing; } }
        public bool IsPlaying(string name) { return playing && clipName == name; }

        public Transform GetBoneTransform(string name) { return Find(transform, name); }
        static Transform Find(Transform t, string name)
        {
            foreach (Transform c in t) { if (c.name == name) return c; Transform f = Find(c, name); if (f) return f; }
            return null;
        }
        public void HideBone(string name, bool hide) { if (hide) hiddenBones.Add(name); else hiddenBones.Remove(name); }
        public void FlashBoneColor(string bone, Color offColor, float offWeight, Color onColor, float onWeight, float interval, int count, bool reset) { flashingBones.Add(bone); }
        public void StopAllFlashingBoneColors() { flashingBones.Clear(); }
        public void RegisterUserTriggerDelegate(UserTriggerDelegate d) { listeners.Add(d); }

        // A clip runs on game time; a clip that isn't in the data ends at once.
        void Update()
        {
            if (!playing) return;
            Clip clip;
            if (!clips.TryGetValue(clipName, out clip)) { playing = false; return; }
            float from = clipTime;
            clipTime += Time.deltaTime;
            foreach (KeyValuePair<float, string> t in clip.triggers.ToArray())
                if (t.Key > from && t.Key <= clipTime || from == 0 && t.Key == 0) Fire(t.Value);
            if (clipTime < clip.length) return;
            if (clip.loop) clipTime -= clip.length; else playing = false;
        }
        void Fire(string tag)
        {
            UserTriggerEvent e = new UserTriggerEvent { animationName = clipName, tag = tag };
            foreach (UserTriggerDelegate d in listeners.ToArray()) d(e);
        }
    }
}
