// Stand-in for the Unity engine (UnityEngine): Animator with its parameters, and the animation assets
// that the host builds: RuntimeAnimatorController (a clip played on enable, a clip per trigger),
// AnimationClip (length, events sent by SendMessage at their time, deactivateAtEnd) and AnimationEvent.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        RuntimeAnimatorController controller;
        public AnimatorUpdateMode updateMode;

        [NonSerialized] Dictionary<string, bool> bools = new Dictionary<string, bool>();
        [NonSerialized] AnimationClip clip;
        [NonSerialized] AnimationEvent[] clipEvents;
        [NonSerialized] int nextEvent;
        [NonSerialized] float clipTime;

        // Setting a controller while playing starts over with its enable clip.
        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return controller; }
            set
            {
                controller = value;
                if (enableDelivered)
                {
                    EngineEnable();
                }
            }
        }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            return bools.TryGetValue(name, out bool v) && v;
        }

        // Plays the controller's clip for the trigger, if it has one and the animator is playing.
        public void SetTrigger(string name)
        {
            if (enableDelivered && controller != null && controller.triggerClips != null && controller.triggerClips.TryGetValue(name, out AnimationClip c) && c != null)
            {
                Play(c);
            }
        }

        // The state is the clip that plays; else a true bool holds the animator in the state named
        // after it (as "IsOpen" keeps a menu open); else the default state "Idle".
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            if (clip != null)
            {
                return new AnimatorStateInfo(clip.name);
            }
            foreach (KeyValuePair<string, bool> p in bools)
            {
                if (p.Value)
                {
                    return new AnimatorStateInfo(p.Key);
                }
            }
            return new AnimatorStateInfo("Idle");
        }

        void Play(AnimationClip c)
        {
            clip = c;
            clipEvents = c.events != null ? c.events.OrderBy(e => e.time).ToArray() : new AnimationEvent[0];
            nextEvent = 0;
            clipTime = 0f;
        }

        internal override void EngineEnable()
        {
            clip = null;
            if (controller != null && controller.enableClip != null)
            {
                Play(controller.enableClip);
            }
        }

        // As the engine, a disabled animator forgets its state and parameters.
        internal override void EngineDisable()
        {
            clip = null;
            bools.Clear();
        }

        // Advances the clip by the frame's time, sends the events it passes and ends it.
        internal void Step()
        {
            if (clip == null || !enabled || !gameObject.activeInHierarchy)
            {
                return;
            }
            AnimationClip playing = clip;
            clipTime += updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
            while (nextEvent < clipEvents.Length && clipEvents[nextEvent].time <= clipTime)
            {
                AnimationEvent e = clipEvents[nextEvent++];
                if (!PlayerLoop.SendMessage(gameObject, e.functionName))
                {
                    Debug.LogError("AnimationEvent '" + e.functionName + "' on animation '" + playing.name + "' has no receiver! Are you missing a component?");
                }
                if (clip != playing || isDestroyed || !enabled || !gameObject.activeInHierarchy)
                {
                    return;
                }
            }
            if (clipTime >= playing.length)
            {
                clip = null;
                if (playing.deactivateAtEnd)
                {
                    gameObject.SetActive(false);
                }
            }
        }
    }

    public enum AnimatorUpdateMode
    {
        Normal,
        UnscaledTime
    }

    public struct AnimatorStateInfo
    {
        readonly string state;

        internal AnimatorStateInfo(string state)
        {
            this.state = state;
        }

        public bool IsName(string name)
        {
            return name == state || name == "Base Layer." + state;
        }
    }

    public class RuntimeAnimatorController : Object
    {
        // Played each time the animator's object is enabled (not Unity API).
        public AnimationClip enableClip;
        // Played on SetTrigger(name) (not Unity API).
        public Dictionary<string, AnimationClip> triggerClips = new Dictionary<string, AnimationClip>();
    }

    public class AnimatorOverrideController : RuntimeAnimatorController
    {
    }

    public class AnimationClip : Object
    {
        public float length;
        // Deactivates the animator's object when length has passed, as a clip's active key does.
        public bool deactivateAtEnd;
        public List<AnimationEvent> events = new List<AnimationEvent>();
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }
}
