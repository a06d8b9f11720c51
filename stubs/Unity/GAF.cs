// Stand-in for GAF, the Flash animation player: a clip that counts its frames at 30 a second in
// Update, loops after frameCount and calls back the triggers set on a frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GAFInternal.Core
{
    public class GAFBaseClip : MonoBehaviour
    {
        const float FrameTime = 1f / 30f;

        public uint frameCount = 1;
        public uint currentFrame = 1;
        float sinceFrame;
        readonly List<KeyValuePair<uint, Action<GAFBaseClip>>> triggers = new List<KeyValuePair<uint, Action<GAFBaseClip>>>();

        public void addTrigger(Action<GAFBaseClip> callback, uint frameNumber)
        {
            triggers.Add(new KeyValuePair<uint, Action<GAFBaseClip>>(frameNumber, callback));
        }

        public void gotoAndPlay(uint frameNumber)
        {
            currentFrame = frameNumber;
            sinceFrame = 0;
        }

        void Update()
        {
            sinceFrame += Time.deltaTime;
            while (sinceFrame >= FrameTime - 1e-5f)
            {
                sinceFrame -= FrameTime;
                currentFrame = currentFrame >= frameCount ? 1 : currentFrame + 1;
                foreach (var trigger in triggers.ToArray())
                    if (trigger.Key == currentFrame) trigger.Value(this);
            }
        }
    }
}

namespace GAF.Core
{
    public class GAFMovieClip : GAFInternal.Core.GAFBaseClip { }
}
