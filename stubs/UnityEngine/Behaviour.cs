// Engine stand-in (Unity): Behaviour, a component that can be enabled and disabled.
using System;

namespace UnityEngine
{
    public class Behaviour : Component
    {
        [NonSerialized] internal bool enabledSelf = true;

        // Toggling a MonoBehaviour on an active object sends OnEnable / OnDisable.
        public bool enabled
        {
            get { return enabledSelf; }
            set
            {
                if (enabledSelf == value)
                {
                    return;
                }
                enabledSelf = value;
                if (this is MonoBehaviour mb)
                {
                    if (value)
                    {
                        mb.EnableIfActive();
                    }
                    else
                    {
                        mb.DisableIfEnabled();
                    }
                }
            }
        }
    }
}
