// Stand-in for Doozy UI Manager: signals, popups, a slider and an animator. Not Doozy's code.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Doozy.Runtime.Signals
{
    public static class Signal
    {
        // The scene's listeners, given each signal's category and name.
        public static Action<string, string> Received;

        public static void Send(string category, string name)
        {
            Received?.Invoke(category, name);
        }
    }
}

namespace Doozy.Runtime.UIManager.Components
{
    public class UISlider : Component
    {
        float current;

        public float value
        {
            get { return current; }
            set { current = Math.Clamp(value, 0f, 1f); }
        }
    }
}

namespace Doozy.Runtime.UIManager.Containers
{
    public class UIPopup
    {
        // The names of the popups the scene holds, and the popup on screen.
        public static List<string> registered = new List<string>();
        public static UIPopup shown;

        public string[] texts;
        public Sprite[] sprites;
        public UnityEvent[] events;

        public static UIPopup Get(string popupName)
        {
            return registered.Contains(popupName) ? new UIPopup() : null;
        }

        public UIPopup SetTexts(params string[] texts)
        {
            this.texts = texts;
            return this;
        }

        public UIPopup SetSprites(params Sprite[] sprites)
        {
            this.sprites = sprites;
            return this;
        }

        public UIPopup SetEvents(params UnityEvent[] events)
        {
            this.events = events;
            return this;
        }

        public void Show()
        {
            shown = this;
        }

        public void Hide()
        {
            shown = null;
        }

        // Pressing button i invokes event i and hides the popup.
        public void Click(int button)
        {
            events[button].Invoke();
            Hide();
        }
    }
}

namespace Doozy.Runtime.Reactor.Animators
{
    // Plays an animation: nothing to compute here.
    public class UIAnimator : Component
    {
        public void Play()
        {
        }
    }
}
